// Stand-in for Mono.Android's Android.Media.MediaError: MediaPlayer.MEDIA_ERROR_* values.
namespace Android.Media
{
    public enum MediaError
    {
        Unknown = 1,
        ServerDied = 100
    }
}
