/*
 * Tests the score file. Adding an entry returns its rank, and Top filters by preview mode. Saved
 * entries load again, and a token edited in the file is dropped and counted. A plain JSON array of
 * entries is still read, and an unreadable file is not overwritten when a score is added.
 */
using System.Text.Json.Nodes;
using Kulicky.Core.Scores;

namespace Kulicky.Core.Tests;

public class ScoreStoreTests : TempDirectoryTest
{
    private string ScoresPath => Path.Combine(Dir, "scores.json");

    /// <summary>
    /// The time is derived from the points, so every test entry gets a distinct timestamp.
    /// </summary>
    private static ScoreEntry Entry(string name, int points, bool hidden) =>
        new(name, points, DateTimeOffset.FromUnixTimeMilliseconds(points * 1000L), hidden);

    [Fact]
    public void Add_RanksAndTopFiltersByPreviewMode_AndASavedListLoadsAgain()
    {
        var store = new ScoreStore(ScoresPath);
        Assert.Equal(1, store.Add(Entry("A", 50, false)));
        Assert.Equal(1, store.Add(Entry("B", 80, true)));
        // The rank counts entries of both modes. C's 60 is behind B's hidden 80 and ahead of A's
        // 50, so it ranks 2.
        Assert.Equal(2, store.Add(Entry("C", 60, false)));

        Assert.Equal(["C", "A"], store.Top(10, false).Select(e => e.PlayerName));
        Assert.Equal(["B"], store.Top(10, true).Select(e => e.PlayerName));

        var reloaded = new ScoreStore(ScoresPath);
        // Top with no arguments lists both modes together, best first.
        Assert.Equal(["B", "C", "A"], reloaded.Top().Select(e => e.PlayerName));
        Assert.Equal(0, reloaded.RejectedEntries);
    }

    [Fact]
    public void EditedToken_IsRejectedAndCounted()
    {
        var store = new ScoreStore(ScoresPath);
        store.Add(Entry("A", 50, false));
        store.Add(Entry("B", 80, false));
        var file = JsonNode.Parse(File.ReadAllText(ScoresPath))!;
        var token = file["Entries"]![0]!.GetValue<string>();
        // Swaps the first character of the first token between 'A' and 'B', so the stored token no
        // longer matches its content.
        file["Entries"]![0] = (token[0] == 'A' ? "B" : "A") + token[1..];
        File.WriteAllText(ScoresPath, file.ToJsonString());

        var reloaded = new ScoreStore(ScoresPath);

        Assert.Equal(1, reloaded.RejectedEntries);
        // The edited token was B's, since only A survives the reload.
        Assert.Equal(["A"], reloaded.Top().Select(e => e.PlayerName));
    }

    [Fact]
    public void PlainJsonArray_OfTheOlderFormat_StillLoads()
    {
        // The file is a bare array of entries rather than the object with Version and Entries.
        File.WriteAllText(ScoresPath,
            """[{"PlayerName":"Old","Points":42,"AchievedAt":"2020-01-01T00:00:00+00:00","HiddenPreview":true}]""");

        var entry = Assert.Single(new ScoreStore(ScoresPath).Top(10, true));

        Assert.Equal(("Old", 42), (entry.PlayerName, entry.Points));
    }

    [Fact]
    public void UnreadableFile_IsKeptWhenAScoreIsAdded()
    {
        const string truncated = """{"Version":2,"Entries":["SsOhcmEgQ2lt""";
        File.WriteAllText(ScoresPath, truncated);

        new ScoreStore(ScoresPath).Add(Entry("New", 10, false));

        // The file is byte-for-byte unchanged after Add, so the unread content is kept.
        Assert.Equal(truncated, File.ReadAllText(ScoresPath));
    }
}
