/*
 * One point kind: its two connection bit masks, score, shrink-and-regrow time in seconds, and fill
 * colour. As a BaseScriptableObject, a pooled copy also carries isActive.
 */
using UnityEngine;

namespace Hexagon
{
    public class PointData : BaseScriptableObject
    {
        public int categoryConnectionMask;
        public int typeConnectionMask;
        public int Score;
        public float collectDelay;
        public Color fillColor;

        public int GetCategoryConnectionMask()
        {
            return categoryConnectionMask;
        }

        public int GetTypeConnectionMask()
        {
            return typeConnectionMask;
        }

        public Color GetFillColor()
        {
            return fillColor;
        }
    }
}
