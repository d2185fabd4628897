/*
 * Keeps the activity's content view sized to the visible part of the window, so the soft keyboard
 * does not cover input fields when adjustResize does not apply. AssistActivity creates an instance
 * that subscribes to the global layout event of the content frame's first child. On each layout
 * pass, the instance measures the visible display frame. When that height has changed since the
 * last pass, it sets the child's layout height and requests a new layout. The instance is not
 * stored anywhere; only the layout handler references it.
 */
using Android.App;
using Rect = Android.Graphics.Rect;
using Android.Widget;
using View = Android.Views.View;

namespace DALLALIN.RENRIRA.SELVITIA.Client
{
    /// <summary>
    /// Android bug 5497：全屏（状态栏透明）时 adjustResize 不生效，软键盘会盖住输入框。
    /// 监听内容区布局，按可见区域高度重设内容高度。
    /// </summary>
    public class AndroidBug5497Workaround
    {
        /// <summary>
        /// First child of the activity's content frame; this is the view whose layout height is
        /// rewritten.
        /// </summary>
        private readonly View mChildOfContent;
        /// <summary>
        /// Starts at 0, so the first layout pass with a nonzero visible height always applies a
        /// height.
        /// </summary>
        private int usableHeightPrevious;

        public static void AssistActivity(Activity activity)
        {
            new AndroidBug5497Workaround(activity);
        }

        private AndroidBug5497Workaround(Activity activity)
        {
            var content = activity.FindViewById<FrameLayout>(Android.Resource.Id.Content);
            mChildOfContent = content.GetChildAt(0);
            mChildOfContent.ViewTreeObserver.GlobalLayout += (s, e) => PossiblyResizeChildOfContent();
        }

        /// <summary>
        /// 可见高度变化时：键盘占去超过四分之一高度，内容高度为可见高度；否则为整个窗口高度
        /// </summary>
        private void PossiblyResizeChildOfContent()
        {
            int usableHeightNow = ComputeUsableHeight();
            if (usableHeightNow != usableHeightPrevious)
            {
                int usableHeightSansKeyboard = mChildOfContent.RootView.Height;
                int heightDifference = usableHeightSansKeyboard - usableHeightNow;
                // Example: with a root height of 1600 and a visible height of 900, the difference
                // is 700, which is more than 400, so the height becomes 900. With a visible height
                // of 1500, the difference is 100, so the full 1600 is kept and small gaps such as
                // system bars are ignored.
                if (heightDifference > (usableHeightSansKeyboard / 4))
                {
                    // 键盘弹出
                    mChildOfContent.LayoutParameters.Height = usableHeightSansKeyboard - heightDifference;
                }
                else
                {
                    // 键盘收起
                    mChildOfContent.LayoutParameters.Height = usableHeightSansKeyboard;
                }
                mChildOfContent.RequestLayout();
                // This is stored after RequestLayout, so the layout pass that call triggers sees
                // the same height and does nothing.
                usableHeightPrevious = usableHeightNow;
            }
        }

        /// <summary>
        /// 窗口可见区域的高度
        /// </summary>
        private int ComputeUsableHeight()
        {
            var r = new Rect();
            mChildOfContent.GetWindowVisibleDisplayFrame(r);
            // Visible frame height in pixels.
            return r.Bottom - r.Top;
        }
    }
}
