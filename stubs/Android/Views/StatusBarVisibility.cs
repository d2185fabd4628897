// Stand-in for Mono.Android's Android.Views.StatusBarVisibility: a view's system UI visibility flags.
namespace Android.Views
{
    public enum StatusBarVisibility
    {
        Visible = 0,
        Hidden = 1
    }
}
