/*
 * Runs a console game of moving coloured balls on a square board. It loads the saved config, turns
 * it into game settings and localized text, and starts music through an audio service that plays
 * nothing. Each input line is split into words and matched as a command or as a move between two
 * cells. A move goes to the Game, and its result drives the sounds, the redrawn board and, once
 * the game is over, a new entry in the score table. The settings are derived once at start, so
 * "new" starts a game with the same settings.
 */
using Kulicky.Core;
using Kulicky.Core.Audio;
using Kulicky.Core.Configuration;
using Kulicky.Core.Localization;
using Kulicky.Core.Scores;

var configStore = new ConfigStore();
var config = configStore.Load();
var settings = config.ToGameSettings();
var text = new JsonLocalizationService(initialLanguage: config.Language);
// On a first run, tells the player the path of the config file so they know where the settings
// live.
if (configStore.FirstRun) Console.WriteLine(string.Format(text["firstRun"], AppPaths.ConfigFile));

// No sound device here: NullAudioService takes every event and plays nothing.
using IAudioService audio = new NullAudioService
{
    SoundEnabled = config.SoundEnabled,
    MusicEnabled = config.MusicEnabled,
    SoundVolume = config.SoundVolume,
    MusicVolume = config.MusicVolume
};
audio.PlayMusic(config.MusicTrack);

var scores = new ScoreStore();
var game = new Game(settings);
Show();
Console.WriteLine(text["help"]);

// The loop ends on end of input, where ReadLine returns null, or on a line that trims to "quit".
while (Console.ReadLine() is { } line && line.Trim() != "quit")
{
    // RemoveEmptyEntries lets extra spaces between words still match the list patterns below.
    switch (line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        case ["new"]:
            game = new Game(settings);
            Show();
            break;
        case ["scores"]:
            ShowScores();
            break;
        case ["lang"]:
            foreach (var code in text.AvailableLanguages) Console.WriteLine($"{code}  {text.GetLanguageName(code)}");
            break;
        // This case comes before the two-word move case, so "lang de" changes the language rather
        // than being read as a move. The new code is saved to the config at once.
        case ["lang", var code]:
            text.SetLanguage(code);
            config.Language = code;
            configStore.Save(config);
            Console.WriteLine(string.Format(text["language"], text.GetLanguageName(code)));
            break;
        // Both words must parse as cells, or the line falls through to help. For example, "a1 c5"
        // moves from (0,0) to (2,4).
        case [var from, var to] when ParseCell(from) is { } source && ParseCell(to) is { } target:
            Play(source, target);
            break;
        default:
            Console.WriteLine(text["help"]);
            break;
    }
}
audio.StopMusic();

void Play(Position from, Position to)
{
    audio.PlaySound(GameSound.Select);
    // A null result means the move was refused. The failure value names the text key, for example
    // "failure.NoPath".
    var failure = game.Move(from, to, out var result);
    if (result == null)
    {
        audio.PlaySound(GameSound.Blocked);
        Console.WriteLine(text["failure." + failure]);
        return;
    }

    // One hop sound plays for each step after the start cell, so a three-cell path gives two hops
    // and then the landing.
    foreach (var _ in result.Path.Skip(1)) audio.PlaySound(GameSound.Hop);
    audio.PlaySound(GameSound.Land);
    if (result.Spawned.Count > 0) audio.PlaySound(GameSound.Spawn);
    if (result.ClearedLines.Count > 0)
    {
        audio.PlaySound(GameSound.LineCleared);
        Console.WriteLine(string.Format(text["cleared"], result.ClearedLines.Count, result.Points));
    }
    Show();
    if (!game.IsOver) return;

    audio.PlaySound(GameSound.GameOver);
    Console.WriteLine(string.Format(text["gameOver"], game.Score));
    // The entry records whether the preview was hidden, which keeps the two modes apart in the
    // score table. Only a positive rank is printed.
    var rank = scores.Add(new ScoreEntry(config.PlayerName, game.Score, DateTimeOffset.Now, settings.HideNextPreview));
    if (rank > 0) Console.WriteLine(string.Format(text["rank"], rank));
}

void Show()
{
    // The same range serves for rows and columns because the board is square.
    var columns = Enumerable.Range(0, game.Board.Size);
    Console.WriteLine("   " + string.Join(" ", columns.Select(x => (char)('a' + x))));
    foreach (var y in columns)
    {
        // The row number is right-aligned to width 2, so rows 1 to 9 line up under the letter
        // header.
        Console.WriteLine($"{y + 1,2} " + string.Join(" ", columns.Select(x => Ball(game.Board[new Position(x, y)]))));
    }
    Console.WriteLine(string.Format(text["score"], game.Score));
    Console.WriteLine(settings.HideNextPreview
        ? text["nextHidden"]
        : text["next"] + " " + string.Join(" ", game.NextBalls.Select(Ball)));
}

// A ball is its type's digit in its palette colour (ANSI 24-bit).
string Ball(int type)
{
    if (type == Board.Empty) return ".";
    // Drops the colour string's first character and hex-decodes the rest. The first three bytes
    // are used as red, green and blue.
    var rgb = Convert.FromHexString(game.Palette[type].Color[1..]);
    return $"\e[38;2;{rgb[0]};{rgb[1]};{rgb[2]}m{type}\e[0m";
}

void ShowScores()
{
    // Only the ten best scores of the current preview mode are shown.
    var top = scores.Top(10, settings.HideNextPreview);
    Console.WriteLine(text[top.Count == 0 ? "noScores" : "scoresTitle"]);
    for (var i = 0; i < top.Count; i++)
    {
        Console.WriteLine($"{i + 1,2}. {top[i].Points,6}  {top[i].PlayerName}  {top[i].AchievedAt:g}");
    }
    if (scores.RejectedEntries > 0) Console.WriteLine(string.Format(text["rejected"], scores.RejectedEntries));
}

// "c5" is column c, row 5; rows are numbered from 1 at the top.
static Position? ParseCell(string cell) =>
    cell.Length >= 2 && char.IsAsciiLetter(cell[0]) && int.TryParse(cell[1..], out var row)
        ? new Position(char.ToLowerInvariant(cell[0]) - 'a', row - 1)
        : null;
