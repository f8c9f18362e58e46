using System.Text.Json;

namespace Kulicky.Core.Scores;

/// <summary>
/// Maintains the high-score list with up to 200 entries, which can be filtered by preview mode.
/// </summary>
public sealed class ScoreStore
{
    private readonly string _path;
    private List<ScoreEntry> _entries = [];
    // Set while the file exists but could not be read, so that Save keeps it instead of
    // overwriting the earlier scores with a partial list.
    private bool _loadFailed;

    public ScoreStore(string? path = null) { _path = path ?? AppPaths.ScoresFile; Load(); }
    public int RejectedEntries { get; private set; }

    public void Load()
    {
        _entries = [];
        RejectedEntries = 0;
        _loadFailed = false;
        try {
            // A missing file leaves an empty list and zero rejections.
            if (!File.Exists(_path)) return;
            var text = File.ReadAllText(_path).TrimStart();
            // A bare JSON array is the unsigned format; its entries are accepted without checks.
            if (text.StartsWith('[')) {
                // Migrate unprotected score files transparently; the next save writes the protected format.
                _entries = JsonSerializer.Deserialize(text, KulickyJsonContext.Default.ListScoreEntry) ?? [];
                return;
            }
            var file = JsonSerializer.Deserialize(text, KulickyJsonContext.Default.ScoreFile);
            if (file?.Entries == null) return;
            foreach (var token in file.Entries) {
                var entry = ScoreProtector.Unprotect(token);
                if (entry == null) RejectedEntries++;
                else _entries.Add(entry);
            }
        } catch (Exception) { _entries = []; _loadFailed = true; }
    }

    public void Save()
    {
        if (_loadFailed) return;
        try {
            AppPaths.EnsureDataDirectory();
            var file = new ScoreFile {
                Entries = _entries.Select(ScoreProtector.Protect).ToList()
            };
            File.WriteAllText(_path, JsonSerializer.Serialize(file, KulickyJsonContext.Default.ScoreFile));
        } catch (Exception) { }
    }

    public int Add(ScoreEntry entry, int limit = 10)
    {
        _entries.Add(entry);
        // Ties keep the earlier score ahead; only the best 200 survive, so a weak new entry may be
        // dropped at once.
        _entries = _entries.OrderByDescending(x => x.Points).ThenBy(x => x.AchievedAt).Take(200).ToList();
        Save();
        var index = _entries.IndexOf(entry);
        // Returns the 1-based rank when it is within limit, else -1, including when the entry was
        // trimmed.
        return index >= 0 && index < limit ? index + 1 : -1;
    }

    public IReadOnlyList<ScoreEntry> Top(int limit = 10, bool? hiddenPreview = null)
    {
        var items = _entries.AsEnumerable();
        // Null includes both modes; true or false keeps only that mode.
        if (hiddenPreview != null) items = items.Where(x => x.HiddenPreview == hiddenPreview.Value);
        return items.OrderByDescending(x => x.Points).ThenBy(x => x.AchievedAt).Take(limit).ToList();
    }
}
