/*
 * Turns Android key events dispatched by an Activity into InputKey values for a single registered
 * callback. ReceiveKeyEvent follows Shift through its down and up events and flips Caps Lock on
 * each press. On key-down it uses GetInputCode to map the key to a printable character under the
 * current modifiers. Keys with no character are reported only when they are in the function key
 * list.
 */
using Android.Views;

namespace DALLALIN.RENRIRA.AndroidClient.Platforms.Android;

/// <summary>
/// Tracks Shift and Caps Lock so key presses map to the right letter case.
/// </summary>
public class ScanKeyManager
{
	/// <summary>
	/// Holds one callback at a time: registering replaces the previous one, and while it is null,
	/// events are dropped.
	/// </summary>
	public Action<InputKey> mCallBack;

	/// <summary>
	/// Keys that have no printable character but are still reported; their Value is the enum name,
	/// for example "Enter".
	/// </summary>
	private readonly List<Keycode> mFunctionKeys;

    /// <summary>
    /// Shift键
    /// </summary>
    bool mShift = false;

    /// <summary>
    /// 大写锁定
    /// </summary>
    bool mCap = false;

    public ScanKeyManager()
    {
        mFunctionKeys = new List<Keycode>()
        {
            Keycode.Enter, Keycode.Del, Keycode.Back, Keycode.Escape,
            Keycode.F1, Keycode.F2, Keycode.F3, Keycode.F4, Keycode.F5, Keycode.F6,
            Keycode.F7, Keycode.F8, Keycode.F9, Keycode.F10, Keycode.F11, Keycode.F12
        };
    }

    public void RegisterCallback(Action<InputKey> callback)
    {
        mCallBack = callback;
    }

    public void UnRegisterCallback()
    {
        mCallBack = null;
    }

    /// <summary>
    /// 处理Activity分发的按键事件：记录Shift与大写锁定状态，按下时把可见字符或功能键交给回调
    /// </summary>
    /// <param name="e"></param>
    public void ReceiveKeyEvent(KeyEvent e)
    {
        if (e.KeyCode == Keycode.ShiftLeft || e.KeyCode == Keycode.ShiftRight)
        {
            // A down event sets Shift, and any other action on a shift key clears it; shift keys
            // themselves never reach the callback.
            mShift = e.Action == KeyEventActions.Down;
            return;
        }
        // Only key-down events are reported; key-up events are ignored.
        if (e.Action != KeyEventActions.Down)
        {
            return;
        }
        if (e.KeyCode == Keycode.CapsLock)
        {
            // Caps Lock flips on each press instead of following the key being held.
            mCap = !mCap;
            return;
        }
        char value = GetInputCode(e.KeyCode);
        // The default char '\0' means the key has no printable character; Space still passes
        // because it maps to ' '.
        if (value != default)
        {
            mCallBack?.Invoke(new InputKey { Code = e.KeyCode, Value = value.ToString(), IsShift = mShift, IsCapsLock = mCap });
        }
        else if (mFunctionKeys.Contains(e.KeyCode))
        {
            mCallBack?.Invoke(new InputKey { Code = e.KeyCode, Value = e.KeyCode.ToString(), IsShift = mShift, IsCapsLock = mCap, IsFunctionKey = true });
        }
    }

    /// <summary>
    /// 按键对应的可见字符，没有时返回默认值
    /// </summary>
    private char GetInputCode(Keycode code)
    {
        if (code >= Keycode.A && code <= Keycode.Z)
        {
            // Shift与大写锁定只有一个生效时为大写
            char baseValue = mShift != mCap ? 'A' : 'a';
            // Relies on Keycode.A to Keycode.Z being consecutive: Keycode.C with only Shift gives
            // 'A' + 2 = 'C', and with both Shift and Caps Lock it gives 'c'.
            return (char)(baseValue + (code - Keycode.A));
        }
        if (code >= Keycode.Num0 && code <= Keycode.Num9)
        {
            // Shifted digits index the string by their offset, so Num2 with Shift gives '@'; Caps
            // Lock has no effect on digits.
            return mShift ? ")!@#$%^&*("[code - Keycode.Num0] : (char)('0' + (code - Keycode.Num0));
        }
        if (code >= Keycode.Numpad0 && code <= Keycode.Numpad9)
        {
            // Numpad digits ignore Shift.
            return (char)('0' + (code - Keycode.Numpad0));
        }
        switch (code)
        {
            case Keycode.NumpadSubtract: return '-';
            case Keycode.NumpadAdd: return '+';
            case Keycode.NumpadMultiply: return '*';
            case Keycode.NumpadDivide: return '/';
            case Keycode.NumpadDot: return '.';
            // Punctuation keys use US-layout Shift pairs; Caps Lock does not affect them.
            case Keycode.Minus: return mShift ? '_' : '-';
            case Keycode.Equals: return mShift ? '+' : '=';
            case Keycode.Grave: return mShift ? '~' : '`';
            case Keycode.Backslash: return mShift ? '|' : '\\';
            case Keycode.LeftBracket: return mShift ? '{' : '[';
            case Keycode.RightBracket: return mShift ? '}' : ']';
            case Keycode.Semicolon: return mShift ? ':' : ';';
            case Keycode.Apostrophe: return mShift ? '"' : '\'';
            case Keycode.Comma: return mShift ? '<' : ',';
            case Keycode.Period: return mShift ? '>' : '.';
            case Keycode.Slash: return mShift ? '?' : '/';
            case Keycode.Space: return ' ';
            default: return default;
        }
    }
}
