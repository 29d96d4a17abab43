/*
 * A level's chapter, and the point kinds its regrown points are drawn from.
 */
using UnityEngine;

namespace Hexagon
{
    public class LevelConfig : ScriptableObject
    {
        public Chapter chapter;
        public PointData[] points;

        public Chapter GetChapter()
        {
            return chapter;
        }
    }
}
