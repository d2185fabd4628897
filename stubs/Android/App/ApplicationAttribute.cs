// Stand-in for Mono.Android's Android.App.ApplicationAttribute: marks the app's Application class.
namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }
}
