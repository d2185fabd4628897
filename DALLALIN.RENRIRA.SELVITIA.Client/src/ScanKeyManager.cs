/*
 * Converts Android key-down events into InputKey values and passes them to one registered
 * callback. A key that maps to a visible character goes through with its character as Value.
 * Otherwise it is looked up in a table of function keys, and sent with that key's MauiKeyCode name
 * as Value and IsFunctionKey set. Key-up events and keys matching neither are dropped. InputKey
 * also builds a display string that prefixes one modifier name.
 */
using Android.Content;
using Android.Views;
using Microsoft.Maui.Media;

namespace DALLALIN.RENRIRA.SELVITIA.Client
{
    public class ScanKeyManager
    {
        /// <summary>
        /// Only one callback is held. RegisterCallback replaces the previous one, and
        /// UnRegisterCallback clears it whoever registered it.
        /// </summary>
        public Action<InputKey> _CallBack;

        public void RegisterCallback(Action<InputKey> callback)
        {
            _CallBack = callback;
        }

        public void UnRegisterCallback()
        {
            _CallBack = null;
        }

        public void ReceiveKeyEvent(KeyEvent e)
        {
            if (e.Action == KeyEventActions.Down)
            {
                // The char default '\0' means the key has no visible character, so the
                // function-key table is tried next.
                char pressedKey = GetInputCode(e);

                // 可见字符
                if (pressedKey!= default)
                {
                    // Visible characters always carry MauiKeyCode.None, with Value set to the
                    // one-character string. Modifier flags are copied as they are, so a shifted
                    // letter arrives already upper-case with IsShift also true.
                    _CallBack?.Invoke(new InputKey { IsCapsLock = e.IsCapsLockOn, IsAlt = e.IsAltPressed, IsShift = e.IsShiftPressed,IsCtrl=e.IsCtrlPressed, Code = MauiKeyCode.None, Value = pressedKey.ToString(),IsFunctionKey=false });
                }
                // 功能按键
                else if (_CallBack != null && mFunctionKeys.ContainsKey(e.KeyCode))
                {
                    // The enum name becomes Value, for example Keycode.F3 gives "F3". KeyService
                    // matches shortcut names against this.
                    var v = mFunctionKeys.GetValueOrDefault(e.KeyCode);
                    _CallBack?.Invoke(new InputKey { IsCapsLock = e.IsCapsLockOn, IsAlt = e.IsAltPressed, IsShift = e.IsShiftPressed, IsCtrl = e.IsCtrlPressed, Code = v, Value = v.ToString(), IsFunctionKey=true});
                }
            }
        }
        /// <summary>
        /// Maps Android key codes to the MauiKeyCode values used as shortcut names.
        /// </summary>
        private readonly Dictionary<Keycode, MauiKeyCode> mFunctionKeys = new Dictionary<Keycode, MauiKeyCode>()
        {
            {Keycode.Enter,MauiKeyCode.Enter},
            {Keycode.Del,MauiKeyCode.Delete},
            {Keycode.Back,MauiKeyCode.Back},

            {Keycode.Escape,MauiKeyCode.Esc},

            {Keycode.F1,MauiKeyCode.F1},
            {Keycode.F2,MauiKeyCode.F2},
            {Keycode.F3,MauiKeyCode.F3},
            {Keycode.F4,MauiKeyCode.F4},
            {Keycode.F5,MauiKeyCode.F5},
            {Keycode.F6,MauiKeyCode.F6},
            {Keycode.F7,MauiKeyCode.F7},
            {Keycode.F8,MauiKeyCode.F8},
            {Keycode.F9,MauiKeyCode.F9},
            {Keycode.F10,MauiKeyCode.F10},
            {Keycode.F11,MauiKeyCode.F11},
            {Keycode.F12,MauiKeyCode.F12}
        };

        /// <summary>
        /// 获取按键对应的可见字符
        /// </summary>
        /// <param name="e">按键事件</param>
        /// <returns>可见字符，无对应字符时返回默认值</returns>
        public char GetInputCode(KeyEvent e)
        {
            // ABCD 英文字符
            if (e.KeyCode >= Keycode.A && e.KeyCode <= Keycode.Z)
            {
                // 'A' is 65, and adding 32 gives 'a' (97). Example: Keycode.C with neither Shift
                // nor Caps Lock is 97 + 2 = 'c'. With both on, the result is still 'C', because
                // either one alone selects upper case.
                int baseValue = 'A';
                if (!e.IsShiftPressed && !e.IsCapsLockOn)
                {
                    baseValue += 32;
                }

                char code = (char)(baseValue + (e.KeyCode - Keycode.A));
                return code;
            }
            return GetKeyValue(e);
        }

        /// <summary>
        /// Maps digits and punctuation to the characters of a US keyboard layout, using Shift for
        /// the upper symbol. Caps Lock does not affect these keys.
        /// </summary>
        private char GetKeyValue(KeyEvent e)
        {
            bool boolShift = e.IsShiftPressed;
            switch (e.KeyCode)
            {
                case Keycode._0:
                    // Example: Keycode._1 gives '1', or '!' with Shift held.
                    if (!boolShift)
                        return '0';
                    else return ')';
                case Keycode._1:
                    if (!boolShift)
                        return '1';
                    else return '!';
                case Keycode._2:
                    if (!boolShift)
                        return '2';
                    else return '@';
                case Keycode._3:
                    if (!boolShift)
                        return '3';
                    else return '#';
                case Keycode._4:
                    if (!boolShift)
                        return '4';
                    else return '$';
                case Keycode._5:
                    if (!boolShift)
                        return '5';
                    else return '%';
                case Keycode._6:
                    if (!boolShift)
                        return '6';
                    else return '^';
                case Keycode._7:
                    if (!boolShift)
                        return '7';
                    else return '&';
                case Keycode._8:
                    if (!boolShift)
                        return '8';
                    else return '*';
                case Keycode._9:
                    if (!boolShift)
                        return '9';
                    else return '(';
                case Keycode.Numpad0:
                    // Numpad keys ignore Shift and Num Lock and always give their digit or
                    // operator.
                    return '0';
                case Keycode.Numpad1:
                    return '1';
                case Keycode.Numpad2:
                    return '2';
                case Keycode.Numpad3:
                    return '3';
                case Keycode.Numpad4:
                    return '4';
                case Keycode.Numpad5:
                    return '5';
                case Keycode.Numpad6:
                    return '6';
                case Keycode.Numpad7:
                    return '7';
                case Keycode.Numpad8:
                    return '8';
                case Keycode.Numpad9:
                    return '9';
                case Keycode.NumpadSubtract:
                    return '-';
                case Keycode.NumpadAdd:
                    return '+';
                case Keycode.NumpadMultiply:
                    return '*';
                case Keycode.NumpadDivide:
                    return '/';
                case Keycode.NumpadDot:
                    return '.';
                case Keycode.Minus:
                    if (!boolShift)
                        return '-';
                    else return '_';
                case Keycode.Equals:
                    if (!boolShift)
                        return '=';
                    else return '+';
                case Keycode.Grave:
                    if (!boolShift)
                        return '`';
                    else return '~';
                case Keycode.Backslash:
                    if (!boolShift)
                        return '\\';
                    else return '|';
                case Keycode.LeftBracket:
                    if (!boolShift)
                        return '[';
                    else return '{';
                case Keycode.RightBracket:
                    if (!boolShift)
                        return ']';
                    else return '}';
                case Keycode.Semicolon:
                    if (!boolShift)
                        return ';';
                    else return ':';
                case Keycode.Apostrophe:
                    if (!boolShift)
                        return '\'';
                    else return '"';
                case Keycode.Comma:
                    if (!boolShift)
                        return ',';
                    else return '<';
                case Keycode.Period:
                    if (!boolShift)
                        return '.';
                    else return '>';
                case Keycode.Slash:
                    if (!boolShift)
                        return '/';
                    else return '?';
                case Keycode.Space:
                    return ' ';
                default:
                    // Returning '\0' sends the event on to the function-key lookup in
                    // ReceiveKeyEvent.
                    return default;
            }
        }
    }

    /// <summary>
    /// One key press as seen by KeyService. Value holds either a single character or a MauiKeyCode
    /// name.
    /// </summary>
    public class InputKey
    {
        /// <summary>
        /// 按键编码
        /// </summary>
        public MauiKeyCode Code { get; set; }

        /// <summary>
        /// Code的值
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Shift键是否按下
        /// </summary>
        public bool IsShift { get; set; }
        /// <summary>
        /// 大小锁定键是否按下
        /// </summary>
        public bool IsCapsLock { get; set; }
        /// <summary>
        /// Alt键是否按下
        /// </summary>
        public bool IsAlt { get; set; }
        /// <summary>
        /// Ctrl键是否按下
        /// </summary>
        public bool IsCtrl { get; set; }
        /// <summary>
        /// 是否是功能键
        /// </summary>
        public bool IsFunctionKey { get; set; }

        /// <summary>
        /// 快捷键
        /// </summary>
        public string ShortcutKey
        {
            // Function keys return their bare name. Otherwise the first of Ctrl, Alt or Shift that
            // is held adds a prefix, so Ctrl+Shift+a gives "Ctrl+A". A Shift letter reads
            // "Shift+A", because Value is already upper-case.
            get
            {
                if (IsFunctionKey)
                {
                    return Value;
                }
                else if (IsCtrl)
                {
                    return $"Ctrl+{Value}";
                }
                else if (IsAlt)
                {
                    return $"Alt+{Value}";
                }
                else if (IsShift)
                {
                    return $"Shift+{Value}";
                }
                else
                {
                    return Value;
                }
            }
        }
    }
}
