/*
 * Resolves UI strings from per-language JSON dictionaries. A lookup tries the current language
 * first, then English, and otherwise returns the key itself. Each file is read at most once and
 * cached by case-insensitive language code; missing or unreadable files are cached as empty
 * dictionaries. Switching language raises change notifications, so bindings on CurrentLanguage and
 * on the indexer refresh.
 */
using System.ComponentModel;
using System.Text.Json;

namespace Kulicky.Core.Localization;

/// <summary>
/// Loads JSON language files from disk and falls back to English, then to the requested key.
/// </summary>
public sealed class JsonLocalizationService : ILocalizationService, INotifyPropertyChanged
{
    private readonly string _directory;
    /// <summary>
    /// Entries are never evicted, so a file edited on disk is not reread by this instance.
    /// </summary>
    private readonly Dictionary<string, Dictionary<string, string>> _cache = new(StringComparer.OrdinalIgnoreCase);
    private Dictionary<string, string> _current = new();
    private Dictionary<string, string> _fallback = new();

    public JsonLocalizationService(string? directory = null, string initialLanguage = "cs")
    {
        _directory = directory ?? AppPaths.LanguagesDirectory;
        AvailableLanguages = DiscoverLanguages();
        // English goes through the same cache, so choosing "en" later reuses this dictionary.
        _fallback = LoadLanguage("en");
        SetLanguage(initialLanguage);
    }

    public event PropertyChangedEventHandler? PropertyChanged;
    public string CurrentLanguage { get; private set; } = "cs";
    public IReadOnlyList<string> AvailableLanguages { get; }
    public string this[string key] => _current.TryGetValue(key, out var value) ? value
        : _fallback.TryGetValue(key, out var fallback) ? fallback : key;
    /// <summary>
    /// Reads the language's own languageName entry, which also loads and caches that file; a blank
    /// or absent entry falls back to the code itself.
    /// </summary>
    public string GetLanguageName(string language) => LoadLanguage(language).TryGetValue("languageName", out var name)
        && !string.IsNullOrWhiteSpace(name) ? name : language;

    public void SetLanguage(string language)
    {
        if (string.IsNullOrWhiteSpace(language)) language = "en";
        _current = LoadLanguage(language);
        CurrentLanguage = language;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentLanguage)));
        // "Item[]" is the property name that data bindings watch for indexer changes, so every
        // bound translated string re-evaluates.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
    }

    private IReadOnlyList<string> DiscoverLanguages()
    {
        // With no directory, or no JSON files in it, these three codes are offered, and their
        // lookups fall back to the keys.
        if (!Directory.Exists(_directory)) return ["cs", "en", "de"];
        var discovered = Directory.EnumerateFiles(_directory, "*.json")
            .Select(Path.GetFileNameWithoutExtension)
            .Where(n => !string.IsNullOrWhiteSpace(n))
            .Select(n => n!)
            .OrderBy(n => n, StringComparer.Ordinal)
            .ToList();
        return discovered.Count > 0 ? discovered : ["cs", "en", "de"];
    }

    private Dictionary<string, string> LoadLanguage(string language)
    {
        if (_cache.TryGetValue(language, out var loaded)) return loaded;
        var path = Path.Combine(_directory, language + ".json");
        try {
            var values = File.Exists(path)
                ? JsonSerializer.Deserialize(File.ReadAllText(path), KulickyJsonContext.Default.DictionaryStringString)
                    ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
            _cache[language] = values;
            return values;
        } catch (Exception) {
            var values = new Dictionary<string, string>();
            _cache[language] = values;
            return values;
        }
    }
}
