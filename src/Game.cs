using Kulicky.Core.Balls;

namespace Kulicky.Core;

/// <summary>
/// What a successful move did, so a front end can show it and play its sounds.
/// </summary>
public sealed record MoveResult(
    IReadOnlyList<Position> Path,
    IReadOnlyList<DetectedLine> ClearedLines,
    int Points,
    IReadOnlyList<SpawnedBall> Spawned);

/// <summary>
/// One game: the board, its palette, the score and the balls that come next.
/// </summary>
public sealed class Game
{
    private readonly GameSettings _settings;
    private readonly Random _random;
    private readonly ScoreCalculator _calculator;

    public Game(GameSettings settings, Random? random = null)
    {
        _settings = settings;
        _random = random ?? new Random();
        _calculator = new ScoreCalculator(settings);
        Board = new Board(settings.BoardSize);
        Palette = BallPalette.Draw(settings.ColorCount, _random);
        Place(RandomTypes(settings.InitialBalls));
        NextBalls = RandomTypes(settings.SpawnCount);
    }

    public Board Board { get; }
    public BallPalette Palette { get; }
    /// <summary>
    /// Palette indices of the balls the next move without a clear will place.
    /// </summary>
    public IReadOnlyList<int> NextBalls { get; private set; }
    public int Score { get; private set; }
    public bool IsOver { get; private set; }

    /// <summary>
    /// Returns why the move was refused, or None with what it did in <paramref name="result"/>.
    /// </summary>
    public MoveFailure Move(Position from, Position to, out MoveResult? result)
    {
        result = null;
        if (IsOver) return MoveFailure.GameIsOver;
        if (!Board.Contains(from) || Board.IsEmpty(from)) return MoveFailure.NoBallAtSource;
        if (Board.Contains(to) && !Board.IsEmpty(to)) return MoveFailure.TargetOccupied;
        var path = PathFinder.FindPath(Board, from, to);
        if (path == null) return MoveFailure.NoPath;

        Board[to] = Board[from];
        Board[from] = Board.Empty;
        var lines = Clear([to]);
        List<SpawnedBall> spawned = [];
        // Only a move that clears nothing brings the next balls.
        if (lines.Count == 0)
        {
            spawned = Place(NextBalls);
            lines = Clear(spawned.Select(ball => ball.Position));
            NextBalls = RandomTypes(_settings.SpawnCount);
        }

        var points = _calculator.ScoreFor(lines);
        Score += points;
        IsOver = EmptyCells().Count == 0;
        result = new MoveResult(path, lines, points, spawned);
        return MoveFailure.None;
    }

    private IReadOnlyList<DetectedLine> Clear(IEnumerable<Position> origins)
    {
        var lines = LineDetector.FindLinesThrough(Board, origins, _settings.MinLineLength);
        foreach (var cell in lines.SelectMany(line => line.Cells)) Board[cell] = Board.Empty;
        return lines;
    }

    /// <summary>
    /// Puts each type on a random empty cell, as many as there is room for.
    /// </summary>
    private List<SpawnedBall> Place(IEnumerable<int> types)
    {
        var empty = EmptyCells();
        var placed = new List<SpawnedBall>();
        foreach (var type in types.Take(empty.Count))
        {
            var index = _random.Next(empty.Count);
            placed.Add(new SpawnedBall(empty[index], type));
            Board[empty[index]] = type;
            empty.RemoveAt(index);
        }
        return placed;
    }

    private List<Position> EmptyCells() =>
    [
        .. from y in Enumerable.Range(0, Board.Size)
           from x in Enumerable.Range(0, Board.Size)
           where Board.IsEmpty(new Position(x, y))
           select new Position(x, y)
    ];

    private List<int> RandomTypes(int count) =>
        [.. Enumerable.Range(0, count).Select(_ => _random.Next(Palette.Balls.Count))];
}
