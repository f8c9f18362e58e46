namespace Kulicky.Core;

/// <summary>
/// Square grid of ball types, stored row-major; a cell holds a palette index or Empty.
/// </summary>
public sealed class Board
{
    public const int Empty = -1;

    private readonly int[] _cells;

    public Board(int size)
    {
        Size = size;
        _cells = new int[size * size];
        Array.Fill(_cells, Empty);
    }

    public int Size { get; }

    public int this[Position position]
    {
        get => _cells[position.Y * Size + position.X];
        set => _cells[position.Y * Size + position.X] = value;
    }

    public bool Contains(Position position) =>
        position.X >= 0 && position.Y >= 0 && position.X < Size && position.Y < Size;

    public bool IsEmpty(Position position) => this[position] == Empty;
}
