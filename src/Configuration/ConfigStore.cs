/*
 * Reads and writes AppConfig as JSON at a given or default path. When the file is missing, Load
 * writes the defaults and sets FirstRun. Read and write errors are swallowed, so callers still get
 * a config back.
 */
using System.Text.Json;

namespace Kulicky.Core.Configuration;

/// <summary>
/// Stores user defaults in a portable JSON file and creates it automatically on first launch.
/// </summary>
public sealed class ConfigStore
{
    private readonly string _path;

    public ConfigStore(string? path = null) => _path = path ?? AppPaths.ConfigFile;

    public bool FirstRun { get; private set; }

    public AppConfig Load()
    {
        try {
            if (!File.Exists(_path)) {
                var config = new AppConfig();
                FirstRun = true;
                Save(config);
                return config;
            }
            return JsonSerializer.Deserialize(File.ReadAllText(_path), KulickyJsonContext.Default.AppConfig) ?? new AppConfig();
        } catch (Exception) {
            return new AppConfig();
        }
    }

    public void Save(AppConfig config)
    {
        try {
            AppPaths.EnsureDataDirectory();
            File.WriteAllText(_path, JsonSerializer.Serialize(config, KulickyJsonContext.Default.AppConfig));
        } catch (Exception) { }
    }
}
