/*
 * Packs each high score into a signed text token and unpacks it again, so that edits to the score
 * file can be detected. Protect joins the fields with a unit-separator character, encodes the
 * UTF-8 bytes as base64url, and appends a truncated HMAC-SHA256 of them. Unprotect rejects any
 * token whose signature does not match before it parses anything. ScoreFile is the JSON wrapper
 * that holds these tokens.
 */
using System.Text.Json.Serialization;

namespace Kulicky.Core.Scores;

/// <summary>
/// Immutable high-score entry loaded from and saved to the JSON score file.
/// </summary>
public sealed record ScoreEntry(string PlayerName, int Points, DateTimeOffset AchievedAt, bool HiddenPreview);

/// <summary>
/// Tamper-evidency wrapper for score entries. It is intentionally application-local and must not be reused
/// for credentials or remote security decisions.
/// </summary>
internal static class ScoreProtector
{
    private static readonly byte[] Key = BuildKey();

    public static string Protect(ScoreEntry entry)
    {
        // Points and time are formatted with the invariant culture so a token parses the same
        // under any culture, and the name is sanitised so it cannot add a field.
        var payload = string.Join('\u001F', [
            Sanitize(entry.PlayerName),
            entry.Points.ToString(System.Globalization.CultureInfo.InvariantCulture),
            entry.AchievedAt.ToUnixTimeMilliseconds().ToString(System.Globalization.CultureInfo.InvariantCulture),
            entry.HiddenPreview ? "1" : "0"
        ]);
        var bytes = System.Text.Encoding.UTF8.GetBytes(payload);
        return ToBase64Url(bytes) + "." + ToBase64Url(Sign(bytes));
    }

    public static ScoreEntry? Unprotect(string token)
    {
        if (string.IsNullOrWhiteSpace(token)) return null;
        var separator = token.IndexOf('.');
        // A payload and a signature must both be present, on either side of the first dot.
        if (separator <= 0 || separator == token.Length - 1) return null;
        try {
            var bytes = FromBase64Url(token[..separator]);
            var signature = FromBase64Url(token[(separator + 1)..]);
            // FixedTimeEquals also returns false when the lengths differ, so a signature that is
            // not 12 bytes long is rejected.
            if (!System.Security.Cryptography.CryptographicOperations.FixedTimeEquals(signature, Sign(bytes))) return null;
            var parts = System.Text.Encoding.UTF8.GetString(bytes).Split('\u001F');
            // Five-field tokens are also accepted, and the hidden-preview flag is read from the
            // last field.
            if (parts.Length is not (4 or 5)) return null;
            if (!int.TryParse(parts[1], System.Globalization.NumberStyles.Integer,
                System.Globalization.CultureInfo.InvariantCulture, out var points)) return null;
            if (!long.TryParse(parts[2], System.Globalization.NumberStyles.Integer,
                System.Globalization.CultureInfo.InvariantCulture, out var timestamp)) return null;
            return new ScoreEntry(parts[0], points,
                DateTimeOffset.FromUnixTimeMilliseconds(timestamp).ToLocalTime(),
                parts[^1] == "1");
        } catch (Exception) {
            return null;
        }
    }

    private static byte[] Sign(byte[] data)
    {
        using var hmac = new System.Security.Cryptography.HMACSHA256(Key);
        // Only the first 12 of the 32 hash bytes are kept, which shortens each token.
        return hmac.ComputeHash(data)[..12];
    }

    private static byte[] BuildKey()
    {
        string[] parts = ["<score-key-part-1>", "<score-key-part-2>", "<score-key-part-3>", "<score-key-part-4>"];
        var builder = new System.Text.StringBuilder();
        foreach (var part in parts) builder.Append(part).Append('|');
        // Hashing the joined parts gives a 32-byte key; each part is followed by '|', so the
        // hashed string ends with one.
        return System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(builder.ToString()));
    }

    private static string Sanitize(string? value) => string.IsNullOrEmpty(value) ? string.Empty : value.Replace('\u001F', ' ');
    private static string ToBase64Url(byte[] bytes) => Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-')
        .Replace('/', '_');
    private static byte[] FromBase64Url(string value)
    {
        var base64 = value.Replace('-', '+').Replace('_', '/');
        // Restores the padding that ToBase64Url strips: a length of 10 gets "==", 11 gets "=", and
        // 12 gets none.
        var padding = (base64.Length % 4) switch { 2 => "==", 3 => "=", _ => string.Empty };
        return Convert.FromBase64String(base64 + padding);
    }
}

internal sealed class ScoreFile
{
    public int Version { get; set; } = 2;
    public List<string> Entries { get; set; } = [];
}
