// Stand-in for the Plugin.Maui.Audio package (not served): a player of one sound. No audio output
// is attached here, so playing ends at once.
namespace Plugin.Maui.Audio
{
    public class AsyncAudioPlayer
    {
        private readonly Stream _audioStream;

        public AsyncAudioPlayer(Stream audioStream)
        {
            _audioStream = audioStream;
        }

        /// <summary>
        /// Plays the sound from its start; ends when it has played or the token is cancelled.
        /// </summary>
        public Task PlayAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.CompletedTask;
        }
    }
}
