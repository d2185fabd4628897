// Stand-in for Mono.Android's Android.Media.Stream: audio stream types (AudioManager.STREAM_*).
namespace Android.Media
{
    public enum Stream
    {
        Music = 3
    }
}
