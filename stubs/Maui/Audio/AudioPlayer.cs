// Stand-in for the Plugin.Maui.Audio package (not served): plays one sound. No audio output is
// attached here, so playing ends at once.
namespace Plugin.Maui.Audio
{
    public class AudioPlayer : IAudioPlayer
    {
        private readonly Stream _audioStream;

        public AudioPlayer(Stream audioStream)
        {
            _audioStream = audioStream;
        }

        /// <summary>
        /// Plays the sound from its start.
        /// </summary>
        public void Play()
        {
        }
    }
}
