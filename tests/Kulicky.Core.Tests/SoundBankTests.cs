/*
 * Tests how SoundBank picks files: a random choice among several files for one sound, and music
 * matched by exact name, then by extension preference, then listed by track name.
 */
using Kulicky.Core.Audio;

namespace Kulicky.Core.Tests;

public class SoundBankTests : TempDirectoryTest
{
    private void Touch(params string[] names)
    {
        foreach (var name in names) File.WriteAllText(Path.Combine(Dir, name), "");
    }

    [Fact]
    public void SoundWithSeveralFiles_NeverRepeatsTheSameFileTwiceInARow()
    {
        Touch("hop1.wav", "hop2.wav", "hop3.wav", "hop4.wav");
        // The same folder serves for sounds and music, and the fixed seed makes the fifty draws
        // repeatable.
        var bank = new SoundBank(Dir, Dir, seed: 7);

        var draws = Enumerable.Range(0, 50).Select(_ => bank.ResolveSound(GameSound.Hop)).ToList();

        Assert.All(draws, Assert.NotNull);
        // No two consecutive draws are the same file.
        Assert.All(draws.Zip(draws.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
    }

    [Fact]
    public void Music_PrefersTheExactNameThenOgg_AndListsATrackOnce()
    {
        Touch("theme.mp3", "theme.ogg", "Beat.flac");
        var bank = new SoundBank(Dir, Dir);

        Assert.Equal(Path.Combine(Dir, "theme.mp3"), bank.ResolveMusic("theme.mp3"));
        // A name without an extension resolves to the .ogg file ahead of the .mp3.
        Assert.Equal(Path.Combine(Dir, "theme.ogg"), bank.ResolveMusic("theme"));
        // A track with files in several formats is listed once, without its extension.
        Assert.Equal(["Beat", "theme"], bank.EnumerateMusicTracks());
    }
}
