// Stand-in for Mono.Android's Android.Content.Context: the members the apps call.
namespace Android.Content
{
    public class Context
    {
    }
}
