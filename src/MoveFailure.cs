/*
 * Gives the reasons a ball move can fail; None means it succeeded.
 */
namespace Kulicky.Core
{
    public enum MoveFailure
    {
        None,
        NoBallAtSource,
        TargetOccupied,
        NoPath,
        GameIsOver
    }
}
