/*
 * Tests Game.Move against hand-built boards: refused moves, a move that clears a line, a move that
 * spawns the next balls, and a spawn that fills the board. Each test runs on a fresh game with
 * seed 42 and the default settings. Its randomly placed starting balls are wiped first, so only
 * the balls a test sets are on the board.
 */
namespace Kulicky.Core.Tests;

public class GameTests
{
    private readonly Game _game = new(new GameSettings(), new Random(42));

    public GameTests()
    {
        foreach (var cell in AllCells()) _game.Board[cell] = Board.Empty;
    }

    /// <summary>
    /// Covers the 9 by 9 board the default settings give, as the cells up to (8,8) used below show.
    /// </summary>
    private static IEnumerable<Position> AllCells() =>
        Enumerable.Range(0, 81).Select(i => new Position(i % 9, i / 9));

    [Fact]
    public void Move_NamesWhyItIsRefused()
    {
        _game.Board[new Position(0, 0)] = 0;
        _game.Board[new Position(1, 1)] = 1;
        _game.Board[new Position(7, 8)] = 1;
        _game.Board[new Position(8, 7)] = 1;

        Assert.Equal(MoveFailure.NoBallAtSource, _game.Move(new(5, 5), new(6, 6), out _));
        // A source off the board is reported as NoBallAtSource, not as an error.
        Assert.Equal(MoveFailure.NoBallAtSource, _game.Move(new(-1, 0), new(6, 6), out _));
        Assert.Equal(MoveFailure.TargetOccupied, _game.Move(new(0, 0), new(1, 1), out _));
        // The balls at (7,8) and (8,7) wall off the corner (8,8), so there is no path to it.
        Assert.Equal(MoveFailure.NoPath, _game.Move(new(0, 0), new(8, 8), out var result));
        Assert.Null(result);
        // A refused move leaves the ball where it was.
        Assert.Equal(0, _game.Board[new Position(0, 0)]);
    }

    [Fact]
    public void MoveCompletingFive_ClearsThem_ScoresTen_AndSpawnsNothing()
    {
        // Four balls of type 2 in row 0, plus (4,1) moved to (4,0), make a five. It scores 10 and
        // clears the whole board.
        for (var x = 0; x < 4; x++) _game.Board[new Position(x, 0)] = 2;
        _game.Board[new Position(4, 1)] = 2;
        var next = _game.NextBalls;

        Assert.Equal(MoveFailure.None, _game.Move(new(4, 1), new(4, 0), out var result));

        Assert.Equal(10, result!.Points);
        Assert.Equal(10, _game.Score);
        Assert.Empty(result.Spawned);
        // NextBalls stays the same list instance, so a clearing move draws no new balls.
        Assert.Same(next, _game.NextBalls);
        Assert.All(AllCells(), cell => Assert.True(_game.Board.IsEmpty(cell)));
    }

    [Fact]
    public void MoveCompletingNothing_SpawnsTheNextBalls_AndDrawsNewOnes()
    {
        _game.Board[new Position(0, 0)] = 1;
        var next = _game.NextBalls;

        Assert.Equal(MoveFailure.None, _game.Move(new(0, 0), new(0, 2), out var result));

        // The path lists every cell from start to target, here straight down column 0.
        Assert.Equal([new(0, 0), new(0, 1), new(0, 2)], result!.Path);
        Assert.Equal(next, result.Spawned.Select(ball => ball.BallType));
        Assert.All(result.Spawned, ball => Assert.Equal(ball.BallType, _game.Board[ball.Position]));
        Assert.NotSame(next, _game.NextBalls);
        Assert.Equal(3, _game.NextBalls.Count);
        Assert.Equal(0, _game.Score);
    }

    [Fact]
    public void FillingTheBoardBySpawning_EndsTheGame()
    {
        // Distinct values outside the palette, so no spawned ball can complete a line.
        foreach (var cell in AllCells()) _game.Board[cell] = 100 + cell.Y * 9 + cell.X;
        // Three cells are left empty. Moving (7,8) to (8,8) leaves (8,6), (8,7) and (7,8) empty,
        // and the three spawned balls fill them, so the board is full.
        _game.Board[new Position(8, 6)] = Board.Empty;
        _game.Board[new Position(8, 7)] = Board.Empty;
        _game.Board[new Position(8, 8)] = Board.Empty;

        Assert.Equal(MoveFailure.None, _game.Move(new(7, 8), new(8, 8), out var result));

        Assert.Equal(3, result!.Spawned.Count);
        Assert.True(_game.IsOver);
        // Once the game is over, every move is refused with GameIsOver.
        Assert.Equal(MoveFailure.GameIsOver, _game.Move(new(8, 8), new(7, 8), out _));
    }
}
