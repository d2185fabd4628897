// Stand-in for AndroidX.Core's AndroidX.Core.View.WindowInsetsControllerCompat: how the system bars behave.
namespace AndroidX.Core.View
{
    public class WindowInsetsControllerCompat
    {
        public const int BehaviorShowTransientBarsBySwipe = 2;

        public int SystemBarsBehavior { get; set; }
    }
}
