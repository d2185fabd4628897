// Stand-in for the CommunityToolkit.Maui package (not served): the builder call the apps make.
namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        /// <summary>
        /// Turns the toolkit on; the popups of this stand-in need no services.
        /// </summary>
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder)
        {
            return builder;
        }
    }
}
