// Stand-in for the Vectrosity line-drawing library, a renderer: each line is an object under the line
// canvas holding its points; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType
    {
        Continuous,
        Discrete
    }

    public class VectorLine
    {
        static Canvas _canvas;
        internal static Camera canvasCamera;
        readonly GameObject _gameObject;
        public List<Vector3> points3;

        public static Canvas canvas
        {
            get
            {
                if (_canvas == null)
                {
                    _canvas = new GameObject("VectorCanvas").AddComponent<Canvas>();
                }
                return _canvas;
            }
        }

        public static void SetCanvasCamera(Camera camera) => canvasCamera = camera;

        public VectorLine(string name, List<Vector3> points, float width, LineType lineType)
        {
            _gameObject = new GameObject(name);
            _gameObject.transform.parent = canvas.transform;
            points3 = points;
        }

        public void Draw()
        {
        }

        public static void Destroy(ref VectorLine line)
        {
            Object.Destroy(line._gameObject);
            line = null;
        }
    }
}
