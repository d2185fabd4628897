// Stand-in for the Plugin.Maui.Audio package (not served): a player of one sound, started with Play.
namespace Plugin.Maui.Audio
{
    public interface IAudioPlayer
    {
        void Play();
    }
}
