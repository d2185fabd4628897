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

        /// <summary>
        /// A key event with its times (milliseconds of uptime), repeat count and modifier keys.
        /// </summary>
        public KeyEvent(long downTime, long eventTime, KeyEventActions action, Keycode code, int repeat, MetaKeyStates metaState)
            : this(action, code)
        {
            DownTime = downTime;
            EventTime = eventTime;
            RepeatCount = repeat;
            MetaState = metaState;
            IsShiftPressed = metaState.HasFlag(MetaKeyStates.ShiftOn);
        }

        public long DownTime { get; }

        public long EventTime { get; }

        public int RepeatCount { get; }

        public MetaKeyStates MetaState { get; }

        /// <summary>
        /// The key code named by symbolicName ("KEYCODE_A", or the number itself); Keycode.Unknown
        /// for a name that is none.
        /// </summary>
        public static Keycode KeyCodeFromString(string symbolicName)
        {
            const string prefix = "KEYCODE_";
            if (int.TryParse(symbolicName, out var number))
            {
                return (Keycode)number;
            }
            if (symbolicName != null && symbolicName.StartsWith(prefix, StringComparison.Ordinal))
            {
                var name = symbolicName.Substring(prefix.Length).Replace("_", "");
                if (name.Length > 0 && char.IsDigit(name[0]))
                {
                    name = "Num" + name;
                }
                if (Enum.TryParse<Keycode>(name, true, out var code))
                {
                    return code;
                }
            }
            return Keycode.Unknown;
        }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }

        public bool IsCapsLockOn { get; init; }

        public bool IsAltPressed { get; init; }

        public bool IsShiftPressed { get; init; }

        public bool IsCtrlPressed { get; init; }
    }
}
