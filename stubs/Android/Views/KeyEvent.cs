// Stand-in for Mono.Android's Android.Views.KeyEvent: one key going down or up, with the modifier
// keys held at the time.
namespace Android.Views
{
    public class KeyEvent
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }

        public bool IsCapsLockOn { get; init; }

        public bool IsAltPressed { get; init; }

        public bool IsShiftPressed { get; init; }

        public bool IsCtrlPressed { get; init; }
    }
}
