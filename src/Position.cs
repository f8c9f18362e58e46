namespace Kulicky.Core;

/// <summary>
/// Represents a two-dimensional position with integer x and y coordinates.
/// </summary>
/// <param name="x">x-value</param>
/// <param name="y">y-value</param>
public readonly struct Position(int x, int y) : IEquatable<Position>
{
    public int X => x;
    public int Y => y;

    public override string ToString() => $"({X},{Y})";

    public static bool operator !=(Position a, Position b) => !(a == b);

    public static bool operator ==(Position a, Position b) => a.Equals(b);

    /// <summary>
    /// Multiplying x by a large odd constant before adding y keeps (1,2) and (2,1) from sharing a
    /// hash; overflow wraps silently in unchecked context.
    /// </summary>
    public override int GetHashCode() => x * -1521134295 + y;

    public override bool Equals(object? obj) => obj is Position position && Equals(position);

    /// <summary>
    /// Compares the primary-constructor fields directly, so equality matches GetHashCode field for
    /// field.
    /// </summary>
    public bool Equals(Position other) => x == other.X && y == other.Y;
}
