/*
 * Holds the grid radius, 1 by default, that Line.isValid uses as the reach between points.
 */
namespace Hexagon
{
    public class HexagonGrid
    {
        public float radius = 1;
    }
}
