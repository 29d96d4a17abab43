/*
 * Whether a level was completed and why it ended, as EndLevel records it.
 */
namespace Hexagon
{
    public enum EndReason
    {
        None,
        EndInsideTile
    }

    public struct LevelEndStatus
    {
        public bool Completed;
        public EndReason EndReason;
    }
}
