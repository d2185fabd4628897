// Stand-in for the Plugin.Maui.Audio package (not served): the audio manager the apps create players from.
namespace Plugin.Maui.Audio
{
    public interface IAudioManager
    {
        AsyncAudioPlayer CreateAsyncPlayer(Stream audioStream);

        IAudioPlayer CreatePlayer(Stream audioStream);
    }

    public class AudioManager : IAudioManager
    {
        public static IAudioManager Current { get; } = new AudioManager();

        public AsyncAudioPlayer CreateAsyncPlayer(Stream audioStream)
        {
            return new AsyncAudioPlayer(audioStream);
        }

        public IAudioPlayer CreatePlayer(Stream audioStream)
        {
            return new AudioPlayer(audioStream);
        }
    }
}
