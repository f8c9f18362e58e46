/*
 * Tests the game's rule pieces on their own: path finding, line detection, scoring, and the limits
 * on colour count in the palette and the settings.
 */
using Kulicky.Core.Balls;
using Kulicky.Core.Configuration;

namespace Kulicky.Core.Tests;

public class RulesTests
{
    private static List<Position> Cells(int count) => [.. Enumerable.Range(0, count).Select(i => new Position(i, 0))];

    [Fact]
    public void PathFinder_GoesAroundBalls_AndRefusesBlockedOrOccupiedTargets()
    {
        var board = new Board(9);
        board[new Position(1, 0)] = 0;

        var path = PathFinder.FindPath(board, new Position(0, 0), new Position(2, 0));
        // The path steps only sideways or up and down, so it goes around the ball at (1,0) through
        // row 1.
        Assert.Equal([new(0, 0), new(0, 1), new(1, 1), new(2, 1), new(2, 0)], path);

        board[new Position(7, 8)] = 1;
        board[new Position(8, 7)] = 1;
        Assert.Null(PathFinder.FindPath(board, new Position(0, 0), new Position(8, 8)));
        // An occupied target gives no path, just as an unreachable one does.
        Assert.Null(PathFinder.FindPath(board, new Position(0, 0), new Position(7, 8)));
    }

    [Fact]
    public void LineDetector_ReportsADiagonalOnce_AndIgnoresARunOfFour()
    {
        var board = new Board(9);
        var diagonal = Enumerable.Range(0, 5).Select(i => new Position(i, i)).ToList();
        foreach (var cell in diagonal) board[cell] = 2;
        var four = Enumerable.Range(0, 4).Select(i => new Position(i, 8)).ToList();
        foreach (var cell in four) board[cell] = 1;

        // Every cell of the diagonal is passed as an origin, yet the line is reported once. The
        // run of four is ignored because the minimum length is 5.
        var line = Assert.Single(LineDetector.FindLinesThrough(board, [.. diagonal, .. four], 5));
        Assert.Equal(2, line.BallType);
        Assert.Equal(diagonal, line.Cells);
    }

    [Fact]
    public void ScoreCalculator_AddsTheMultiLineBonus_AndTheHiddenPreviewMultiplierRoundedOnce()
    {
        var plain = new ScoreCalculator(new GameSettings());
        // Two lines of five give 25, more than twice the 10 a single five earns, so the extra is
        // the multi-line bonus.
        Assert.Equal(25, plain.ScoreFor([new(0, Cells(5)), new(1, Cells(5))]));

        var hidden = new ScoreCalculator(new GameSettings { HideNextPreview = true });
        // Six balls with the preview hidden give 23, rounding only the final total.
        Assert.Equal(23, hidden.ScoreFor([new(0, Cells(6))]));
    }

    [Fact]
    public void PaletteAndSettings_ClampTheColourCount()
    {
        var palette = BallPalette.Draw(5, new Random(1));
        Assert.Equal(5, palette.Balls.Select(b => b.Color).Distinct().Count());
        // Asking for more colours than BallColors holds is capped at its count, and asking for
        // zero still gives one ball type.
        Assert.Equal(BallColors.Count, BallPalette.Draw(20, new Random(1)).Balls.Count);
        Assert.Single(BallPalette.Draw(0, new Random(1)).Balls);

        Assert.Equal(3, new AppConfig { ColorCount = 1 }.ToGameSettings().ColorCount);
        // The config clamps the colour count to between 3 and 7.
        Assert.Equal(7, new AppConfig { ColorCount = 99 }.ToGameSettings().ColorCount);
    }
}
