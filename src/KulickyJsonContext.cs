namespace Kulicky.Core
{
    using global::System.Collections.Generic;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;

    [JsonSourceGenerationOptions(WriteIndented = true, PropertyNameCaseInsensitive = true, AllowTrailingCommas = true, ReadCommentHandling = JsonCommentHandling.Skip)]
    [JsonSerializable(typeof(global::Kulicky.Core.Configuration.AppConfig))]
    [JsonSerializable(typeof(global::Kulicky.Core.Scores.ScoreFile))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::Kulicky.Core.Scores.ScoreEntry>))]
    [JsonSerializable(typeof(global::System.Collections.Generic.Dictionary<string, string>))]
    internal partial class KulickyJsonContext : JsonSerializerContext
    {
    }
}
