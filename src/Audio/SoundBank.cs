/*
 * Maps game sounds and music track ids to files on disk under two directories that are fixed at
 * construction. A sound with several variant files gets a random variant, and the variant last
 * chosen for it is remembered so that the same one is not played twice in a row. Music ids are
 * looked up first as exact file names and then by stem against a ranked list of extensions. The
 * listing methods report only files that exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Kulicky.Core.Audio
{
    public sealed class SoundBank
    {
        /// <summary>
        /// Each sound maps to file names relative to SfxDirectory; only Hop has more than one
        /// variant.
        /// </summary>
        private static readonly Dictionary<GameSound, string[]> Files = new Dictionary<GameSound, string[]>
        {
            [GameSound.Select]      = new[] { "select.wav" },
            [GameSound.Hop]         = new[] { "hop1.wav", "hop2.wav", "hop3.wav", "hop4.wav" },
            [GameSound.Land]        = new[] { "land.wav" },
            [GameSound.Blocked]     = new[] { "blocked.wav" },
            [GameSound.Spawn]       = new[] { "spawn.wav" },
            [GameSound.LineCleared] = new[] { "line.wav" },
            [GameSound.GameOver]    = new[] { "gameover.wav" },
        };

        /// <summary>
        /// The order is a preference. ResolveMusic tries these extensions first to last, and
        /// EnumerateMusicTracks ranks them by index.
        /// </summary>
        private static readonly string[] MusicExtensions = new[] { ".ogg", ".mp3", ".wav", ".flac" };

        private readonly Random _random;
        /// <summary>
        /// Holds the last index chosen per sound and is written only for sounds with more than one
        /// variant.
        /// </summary>
        private readonly Dictionary<GameSound, int> _lastVariant = new Dictionary<GameSound, int>();

        /// <summary>
        /// Null directories fall back to AppPaths; a fixed seed makes the sequence of variants
        /// repeatable.
        /// </summary>
        public SoundBank(string sfxDirectory = null, string musicDirectory = null, int? seed = null)
        {
            SfxDirectory = sfxDirectory ?? AppPaths.SfxDirectory;
            MusicDirectory = musicDirectory ?? AppPaths.MusicDirectory;
            _random = seed.HasValue ? new Random(seed.Value) : new Random();
        }

        public string SfxDirectory { get; }
        public string MusicDirectory { get; }

        public string ResolveSound(GameSound sound)
        {
            // A sound that is not mapped, or that has no files, resolves to null.
            if (!Files.TryGetValue(sound, out string[] candidates) || candidates.Length == 0)
            {
                return null;
            }

            int index = 0;
            if (candidates.Length > 1)
            {
                if (!_lastVariant.TryGetValue(sound, out int last))
                {
                    last = -1;
                }

                // Redraws until the index differs from the last one. With four Hop files and last
                // = 2, a draw of 2 repeats the loop. The first call uses last = -1, so any draw is
                // accepted. This loop ends only because more than one candidate is guaranteed
                // here.
                do
                {
                    index = _random.Next(candidates.Length);
                } while (index == last);

                // The index is recorded even when the chosen file turns out to be missing.
                _lastVariant[sound] = index;
            }

            string path = Path.Combine(SfxDirectory, candidates[index]);
            return File.Exists(path) ? path : null;
        }

        public string ResolveMusic(string trackId)
        {
            if (string.IsNullOrWhiteSpace(trackId))
            {
                return null;
            }

            // An id such as "theme.ogg" that names an existing file is returned as is.
            string absolute = Path.Combine(MusicDirectory, trackId);
            if (File.Exists(absolute))
            {
                return absolute;
            }

            // For "theme.mp3" with no such file, the stem "theme" is tried as theme.ogg, then
            // theme.mp3, and so on.
            string stem = NormalizeTrackId(trackId);
            foreach (string extension in MusicExtensions)
            {
                string candidate = Path.Combine(MusicDirectory, stem + extension);
                if (File.Exists(candidate))
                {
                    return candidate;
                }
            }

            return null;
        }

        public static string NormalizeTrackId(string trackId)
        {
            if (string.IsNullOrWhiteSpace(trackId))
            {
                return string.Empty;
            }

            string extension = Path.GetExtension(trackId);
            // The comparison ignores case. Only listed extensions are stripped, so "notes.txt"
            // stays unchanged.
            return MusicExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase)
                ? trackId.Substring(0, trackId.Length - extension.Length)
                : trackId;
        }

        public IReadOnlyList<string> EnumerateMusicTracks()
        {
            try
            {
                if (!Directory.Exists(MusicDirectory))
                {
                    return Array.Empty<string>();
                }

                // For Intro.mp3, intro.ogg and notes.txt, notes is dropped (rank -1), and Intro
                // and intro group together case-insensitively. "intro" wins because .ogg has rank
                // 0. The result lists stems, sorted.
                return Directory.EnumerateFiles(MusicDirectory)
                    .Select(file => new { Name = Path.GetFileNameWithoutExtension(file), Rank = Array.FindIndex(MusicExtensions, ext => string.Equals(ext, Path.GetExtension(file), StringComparison.OrdinalIgnoreCase)) })
                    .Where(item => item.Rank >= 0 && !string.IsNullOrWhiteSpace(item.Name))
                    .GroupBy(item => item.Name, StringComparer.OrdinalIgnoreCase)
                    .Select(group => group.OrderBy(item => item.Rank).First().Name)
                    .OrderBy(name => name, StringComparer.OrdinalIgnoreCase)
                    .ToList();
            }
            catch (Exception)
            {
                // Any failure while listing the directory gives an empty list instead of an
                // exception.
                return Array.Empty<string>();
            }
        }

        /// <summary>
        /// The method is lazy: each file is checked for existence as it is enumerated, and every
        /// existing variant is yielded.
        /// </summary>
        public IEnumerable<string> EnumerateSoundFiles()
        {
            foreach (string[] group in Files.Values)
            {
                foreach (string candidate in group)
                {
                    string absolute = Path.Combine(SfxDirectory, candidate);
                    if (File.Exists(absolute))
                    {
                        yield return absolute;
                    }
                }
            }
        }
    }
}
