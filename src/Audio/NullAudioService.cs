/*
 * Implements the audio contract without output: the settings are stored but never read here, and
 * every play, stop and dispose call returns at once.
 */
namespace Kulicky.Core.Audio
{
    public sealed class NullAudioService : IAudioService
    {
        public bool SoundEnabled { private get; set; } = true;
        public bool MusicEnabled { private get; set; } = true;
        public double SoundVolume { private get; set; } = 1.0;
        public double MusicVolume { private get; set; } = 1.0;

        public void PlaySound(GameSound sound) { }
        public void PlayMusic(string trackId) { }
        public void StopMusic() { }
        public void Dispose() { }
    }
}
