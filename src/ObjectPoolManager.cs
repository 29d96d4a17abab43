/*
 * Pools game objects by Resources path and scriptable objects by the instance ID of their source
 * asset, handing back an idle pooled instance or creating and registering a new one. A game object
 * counts as idle when it is inactive in the hierarchy, a scriptable object when isActive is false.
 * Nothing here marks a returned object as in use, so it is handed out again until the caller
 * activates it. Outside play mode both getters instantiate without pooling, and the dictionaries
 * exist only after Awake.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hexagon
{
    public class ObjectPoolManager : BaseManager<ObjectPoolManager>
    {
        Dictionary<string, List<GameObject>> _gameObjectPool;
        Dictionary<string, List<BaseScriptableObject>> _scriptableObjectPool;


        public ObjectPoolManager()
        {
        }

        public void Awake()
        {
            _gameObjectPool = new Dictionary<string, List<GameObject>>();
            _scriptableObjectPool = new Dictionary<string, List<BaseScriptableObject>>();
        }

        /// <summary>
        /// Returns false before Awake, for a path never requested, or when obj is not in that
        /// path's list.
        /// </summary>
        public bool IsGameObjectPooled(string path, GameObject obj)
        {
            if (_gameObjectPool == null)
            {
                return false;
            }

            if (_gameObjectPool.ContainsKey(path))
            {
                List<GameObject> objs;
                _gameObjectPool.TryGetValue(path, out objs);
                return objs.Contains(obj);
            }
            return false;
        }

        public BaseScriptableObject GetPooledScriptableObject(BaseScriptableObject rootObject)
        {

            if (rootObject == null)
            {
                Debug.LogError("Trying to get object from type null");
                return null;
            }

            // The key is the source asset's instance ID as text, so each source asset gets its own
            // list.
            string path = rootObject.GetInstanceID().ToString();

            if (Application.isPlaying)
            {
                List<BaseScriptableObject> objs;
                if (_scriptableObjectPool.ContainsKey(path))
                {
                    _scriptableObjectPool.TryGetValue(path, out objs);
                }
                else
                {
                    objs = new List<BaseScriptableObject>();
                    _scriptableObjectPool.Add(path, objs);
                }

                // The first idle entry in insertion order is returned.
                for (int i = 0; i < objs.Count; i++)
                {
                    if (!objs[i].isActive)
                    {
                        return objs[i];
                    }
                }

                BaseScriptableObject obj = Instantiate(rootObject);
                objs.Add(obj);
                return obj;
            }
            else
            {
                BaseScriptableObject obj = Instantiate(rootObject);
                return obj;
            }
        }

        /// <summary>
        /// A path such as "Prefabs/Effects/ScoreText" gets its own list on first use; a newly
        /// instantiated object keeps whatever active state the prefab has.
        /// </summary>
        public GameObject GetPooledGameObject(string path)
        {
            //Return the first disabled object, or create new.
            if (Application.isPlaying)
            {
                List<GameObject> objs;
                if (_gameObjectPool.ContainsKey(path))
                {
                    _gameObjectPool.TryGetValue(path, out objs);
                }
                else
                {
                    objs = new List<GameObject>();
                    _gameObjectPool.Add(path, objs);
                }

                for (int i = 0; i < objs.Count; i++)
                {
                    if (!objs[i].activeInHierarchy)
                    {
                        return objs[i];
                    }
                }

                GameObject obj = Instantiate(Resources.Load<GameObject>(path));
                objs.Add(obj);
                return obj;
            }
            else
            {
                GameObject obj = Instantiate(Resources.Load<GameObject>(path));
                return obj;
            }
        }
    }
}
