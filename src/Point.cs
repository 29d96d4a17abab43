/*
 * Runs one point's collect-and-regrow cycle. Collect flags the point, remembers its scale, raises
 * Begin_Collecting and shrinks the point to zero over its kind's collectDelay, then raises
 * End_Collecting. On Stop_Collecting_Points, each collected point returns its PointData to the
 * pool and takes a pooled copy of a random kind from the current level. It then grows back to the
 * remembered scale and raises End_Creating.
 */
using UnityEngine;

namespace Hexagon
{
    /// <summary>
    /// A point on layer "Points" with a CircleCollider2D. A collected point shrinks away, and when the
    /// collect cycle stops collecting it is created again with new data from the level's points.
    /// </summary>
    public class Point : MonoBehaviour
    {
        public PointData pointData;
        public Line line;

        private bool _isCollected = false;
        private Vector3 _initialScale;

        private void Start()
        {
            // Points subscribe only in play mode, so instances outside play never hear the level
            // events.
            if (Application.isPlaying)
            {
                MonoSingleton<EventManager>.Instance.OnLevel_Stop_Collecting_Points += EventManager_OnLevel_Stop_Collecting_Points;
            }
        }

        public void MarkForCollection()
        {
            // This tag is cleared back to Untagged when the point regrows.
            gameObject.tag = "RemovingPoint";
        }

        public void Collect()
        {
            EventManager eventManager = MonoSingleton<EventManager>.Instance;
            _isCollected = true;
            _initialScale = transform.localScale;
            eventManager.InvokePointEvent(PointEventType.Begin_Collecting, this);
            LeanTween.scale(gameObject, Vector3.zero, pointData.collectDelay).setOnComplete(() =>
            {
                eventManager.InvokePointEvent(PointEventType.End_Collecting, this);
            });
        }

        private void EventManager_OnLevel_Stop_Collecting_Points()
        {
            // Points that were not collected in this cycle ignore the event.
            if (!_isCollected)
            {
                return;
            }

            _isCollected = false;
            gameObject.tag = "Untagged";
            pointData.isActive = false;
            PointData[] points = MonoSingleton<LevelManager>.Instance.currentLevelConfig.points;
            // Random.Range with ints excludes the top value. With three kinds the index is 0, 1 or
            // 2, each equally likely.
            pointData = (PointData)MonoSingleton<ObjectPoolManager>.Instance.GetPooledScriptableObject(points[Random.Range(0, points.Length)]);
            pointData.isActive = true;
            // The regrow tween uses the new kind's collectDelay, not the old one's.
            LeanTween.scale(gameObject, _initialScale, pointData.collectDelay).setOnComplete(() =>
            {
                MonoSingleton<EventManager>.Instance.InvokePointEvent(PointEventType.End_Creating, this);
            });
        }
    }
}
