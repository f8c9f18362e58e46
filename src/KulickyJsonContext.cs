namespace Kulicky.Core
{
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using Kulicky.Core.Configuration;
    using Kulicky.Core.Scores;

    [JsonSourceGenerationOptions(WriteIndented = true, PropertyNameCaseInsensitive = true, AllowTrailingCommas = true, ReadCommentHandling = JsonCommentHandling.Skip)]
    [JsonSerializable(typeof(AppConfig))]
    [JsonSerializable(typeof(ScoreFile))]
    [JsonSerializable(typeof(List<ScoreEntry>))]
    [JsonSerializable(typeof(Dictionary<string, string>))]
    internal partial class KulickyJsonContext : JsonSerializerContext
    {
    }
}
