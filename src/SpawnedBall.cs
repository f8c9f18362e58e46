/*
 * Immutable value type pairing a Position with an integer ball type, compared by value.
 */
namespace Kulicky.Core;

public readonly record struct SpawnedBall (
    Position Position,
    int BallType
);
