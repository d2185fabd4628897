// Stand-in for Mono.Android's Android.Widget.FrameLayout: a view group that stacks its children.
using Android.Views;

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
    }
}
