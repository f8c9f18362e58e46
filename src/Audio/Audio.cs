/*
 * Declares the game's sound events and the contract for an audio backend: write-only enable and
 * volume settings, one-shot effects, and music tracks started by id and stopped.
 */
using System;

namespace Kulicky.Core.Audio
{
    public enum GameSound
    {
        Select,
        Hop,
        Land,
        Blocked,
        LineCleared,
        Spawn,
        GameOver
    }

    public interface IAudioService : IDisposable
    {
        bool SoundEnabled { set; }
        bool MusicEnabled { set; }
        double SoundVolume { set; }
        double MusicVolume { set; }

        void PlaySound(GameSound sound);
        void PlayMusic(string trackId);
        void StopMusic();
    }
}
