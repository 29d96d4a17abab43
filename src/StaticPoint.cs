namespace Hexagon
{
    /// <summary>
    /// A point fixed to the board rather than to a tile. ScoreManager scores it a flat 25.
    /// </summary>
    public class StaticPoint : Point
    {
    }
}
