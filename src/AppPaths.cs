namespace Kulicky.Core;

/// <summary>
/// Portable layout: every file the program reads or writes lives beside the program itself.
/// </summary>
public static class AppPaths
{
    private static readonly string DataDirectory = Path.Combine(AppContext.BaseDirectory, "data");

    public static string ConfigFile => Path.Combine(DataDirectory, "config.json");
    public static string ScoresFile => Path.Combine(DataDirectory, "scores.json");
    public static string LanguagesDirectory => Path.Combine(AppContext.BaseDirectory, "Languages");
    public static string SfxDirectory => Path.Combine(AppContext.BaseDirectory, "Sounds");
    public static string MusicDirectory => Path.Combine(AppContext.BaseDirectory, "Music");

    public static void EnsureDataDirectory() => Directory.CreateDirectory(DataDirectory);
}
