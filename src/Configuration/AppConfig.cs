/*
 * Holds user preferences with their defaults and turns the ones that affect play into
 * GameSettings.
 */
namespace Kulicky.Core.Configuration;

/// <summary>
/// Persistent user preferences.
/// </summary>
public sealed class AppConfig
{
    public string PlayerName { get; set; } = "Jára Cimrman";
    public string Language { get; set; } = "cs";
    public int ColorCount { get; set; } = 7;
    public bool SoundEnabled { get; set; } = true;
    public bool MusicEnabled { get; set; } = true;
    public double SoundVolume { get; set; } = 0.8;
    public double MusicVolume { get; set; } = 0.5;
    public double AnimationSpeed { get; set; } = 1.0;
    public string MusicTrack { get; set; } = "Ska.ogg";
    public bool HideNextPreview { get; set; }

    /// <summary>
    /// The colour count is clamped to between 3 and the number of defined colours, so a stored 1 or
    /// 20 still gives a playable 3 or 7.
    /// </summary>
    public GameSettings ToGameSettings() => new() {
        ColorCount = Math.Clamp(ColorCount, 3, Balls.BallColors.Count),
        HideNextPreview = HideNextPreview
    };
}
