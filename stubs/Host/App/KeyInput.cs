// Stand-in for the device's hardware keyboard (a PDA's scanner types as keys): the page's key presses
// come here from hostkeys.js and go to the activity as Android key events.
using Android.Views;
using Microsoft.JSInterop;

namespace Host
{
    public static class KeyInput
    {
        public static AndroidRuntime Runtime { get; set; }

        private static readonly Dictionary<string, Keycode> Codes = new()
        {
            ["Enter"] = Keycode.Enter, ["NumpadEnter"] = Keycode.Enter, ["Backspace"] = Keycode.Del, ["Escape"] = Keycode.Escape,
            ["Space"] = Keycode.Space, ["Minus"] = Keycode.Minus, ["Equal"] = Keycode.Equals, ["Backquote"] = Keycode.Grave,
            ["BracketLeft"] = Keycode.LeftBracket, ["BracketRight"] = Keycode.RightBracket, ["Backslash"] = Keycode.Backslash,
            ["Semicolon"] = Keycode.Semicolon, ["Quote"] = Keycode.Apostrophe, ["Comma"] = Keycode.Comma, ["Period"] = Keycode.Period,
            ["Slash"] = Keycode.Slash, ["NumpadAdd"] = Keycode.NumpadAdd, ["NumpadSubtract"] = Keycode.NumpadSubtract,
            ["NumpadMultiply"] = Keycode.NumpadMultiply, ["NumpadDivide"] = Keycode.NumpadDivide, ["NumpadDecimal"] = Keycode.NumpadDot,
        };

        /// <summary>
        /// Maps a browser KeyboardEvent.code to an Android key code; false for keys Android has no code for here.
        /// </summary>
        public static bool TryMap(string code, out Keycode keycode)
        {
            if (Codes.TryGetValue(code, out keycode)) return true;
            var name = code.StartsWith("Key") ? code[3..] : code.StartsWith("Digit") ? "_" + code[5..] : code;
            return Enum.TryParse(name, out keycode) && Enum.IsDefined(keycode);
        }

        [JSInvokable]
        public static void HostKey(string code, bool down, bool shift, bool ctrl, bool alt, bool capsLock)
        {
            if (Runtime == null || !TryMap(code, out var keycode)) return;
            Runtime.Key(new KeyEvent(down ? KeyEventActions.Down : KeyEventActions.Up, keycode)
            {
                IsShiftPressed = shift,
                IsCtrlPressed = ctrl,
                IsAltPressed = alt,
                IsCapsLockOn = capsLock,
            });
        }
    }
}
