// Stand-in for Mono.Android's Android.App.Application: the application context the apps read.
using Android.Content;

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context { get; set; } = new Application();
    }
}
