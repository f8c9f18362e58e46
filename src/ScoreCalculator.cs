/*
 * Turns detected lines into points. Each line's score grows with the square of its excess length;
 * several lines cleared at once earn a bonus, and hidden preview scales the total.
 */
namespace Kulicky.Core;

/// <summary>
/// Converts the results of clearing into game score points.
/// </summary>
public sealed class ScoreCalculator(GameSettings settings)
{
    private readonly GameSettings _settings = settings;

    public static int LinePoints(int length, int minimumLength)
    {
        if (length < minimumLength) return 0;
        var excess = length - minimumLength;
        return 10 + 5 * excess * excess;
    }

    public int ScoreFor(IReadOnlyList<DetectedLine> lines)
    {
        if (lines.Count == 0) return 0;
        var raw = 0.0;
        foreach (var line in lines) raw += LinePoints(line.Cells.Count, _settings.MinLineLength);
        // With a minimum of 5, lines of 5 and 6 give 10 and 15; two lines multiply 25 by 1.25 to
        // get 31.25, which rounds to 31.
        if (lines.Count > 1) raw *= 1 + 0.25 * (lines.Count - 1);
        if (_settings.HideNextPreview) raw *= _settings.HiddenPreviewMultiplier;
        return (int)Math.Round(raw, MidpointRounding.AwayFromZero);
    }
}
