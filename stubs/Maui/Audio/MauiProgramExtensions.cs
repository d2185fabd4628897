// Stand-in for the Plugin.Maui.Audio package (not served): registers the audio manager.
namespace Plugin.Maui.Audio
{
    public static class MauiProgramExtensions
    {
        public static MauiAppBuilder AddAudio(this MauiAppBuilder builder)
        {
            builder.Services.AddSingleton(AudioManager.Current);
            return builder;
        }
    }
}
