/*
 * Defines the fixed set of ball colours and draws a random subset of them for one game.
 * BallPalette.Draw copies BallColors.All and removes each pick from the copy, so no colour is
 * drawn twice, and the palette indexer wraps an index around the drawn count.
 */
namespace Kulicky.Core.Balls;

/// <summary>
/// Stable colour IDs with their hexadecimal colour values.
/// </summary>
public static class BallColors
{
    public static int Count => All.Count;

    public static readonly IReadOnlyList<BallDefinition> All =
    [
        new("c0", "#E23B3B"),
        new("c1", "#3B6FE2"),
        new("c2", "#35B14B"),
        new("c3", "#E8C22E"),
        new("c4", "#9B4BD6"),
        new("c5", "#2FB8C4"),
        new("c6", "#A9663B")
    ];
}

public sealed class BallDefinition(string id, string color)
{
    private readonly string _id = id;

    public string Color { get; } = color;
}

/// <summary>
/// Generates a distinct set of balls for the current game and supplies deterministic assignments.
/// </summary>
public sealed class BallPalette
{
    private BallPalette(IReadOnlyList<BallDefinition> balls) => Balls = balls;

    public IReadOnlyList<BallDefinition> Balls { get; }
    /// <summary>
    /// The index wraps with modulo, so with 3 drawn colours index 4 returns Balls[1].
    /// </summary>
    public BallDefinition this[int index] => Balls[index % Balls.Count];

    public static BallPalette Draw(int colorCount, Random random)
    {
        // Clamping keeps the loop finite: asking for 9 of 7 colours draws all 7, and asking for 0
        // draws one.
        colorCount = Math.Clamp(colorCount, 1, BallColors.Count);
        var remaining = new List<BallDefinition>(BallColors.All);
        var drawn = new List<BallDefinition>(colorCount);
        while (drawn.Count < colorCount) {
            var index = random.Next(remaining.Count);
            drawn.Add(remaining[index]);
            remaining.RemoveAt(index);
        }
        return new BallPalette(drawn);
    }
}
