/*
 * Turns text, or a single Android key code, into key-down events and injects them into the window
 * of the activity that MAUI reports as current, where the focused view receives them. SetKey sends
 * one given key. SetString walks the string one UTF-16 unit at a time and asks ConverToKeyEvent
 * for an event for each character. ConverToKeyEvent maps each character to the key and Shift state
 * that produce it on a US-style layout, and falls back to Android's key-name lookup for anything
 * else. Only key-down events are built, failures are swallowed, and both public methods return an
 * already completed task.
 */
using Android.Views;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using DALLALIN.RENRIRA.AndroidCommon;

namespace DALLALIN.RENRIRA.AndroidBusiness.Utils
{
    /// <summary>
    /// Stateless static class: the public methods share no fields, can be called in any order, and
    /// each reads Platform.CurrentActivity at the moment of the call.
    /// </summary>
    public static class AndroidKeyboardHelper
    {
        static AndroidKeyboardHelper()
        {

        }

        /// <summary>
        /// Sends one key-down for the given code with no meta state, so SetKey(Keycode.A) arrives
        /// unshifted. Shifted characters have to go through SetString, which sets Shift where the
        /// table needs it.
        /// </summary>
        public static Task SetKey(Keycode keycode)
        {
            try 
            {
                // The two-argument constructor leaves down time, event time, repeat count and meta
                // state at zero.
                var keyEvent = new KeyEvent(KeyEventActions.Down, keycode);
                // If CurrentActivity or its Window is null, or injection fails, the exception
                // lands in the empty catch below, so the key is dropped and the caller gets no
                // sign that nothing was sent.
                Platform.CurrentActivity.Window.InjectInputEvent(keyEvent);
            }
            catch
            {
 
            }
            // Nothing here is asynchronous: injection runs on the calling thread, and the returned
            // task is already complete whether or not it succeeded.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Declared async but completes synchronously: every character is injected before the only
        /// await, which awaits an already completed task.
        /// </summary>
        public static async Task SetString(string str)
        {
            try 
            {
                // An empty string returns at once without touching the activity.
                if (str.IsNullOrEmpty()) 
                {
                    return;
                }
                // Characters are sent strictly in string order, one key-down each, with no delay
                // between them; "Hi!" gives H with Shift, then i, then Num1 with Shift.
                for (int i = 0; i < str.Length; i++)
                {
                    // Substring(i, 1) takes a single UTF-16 code unit, so a character outside the
                    // Basic Multilingual Plane arrives as two separate surrogate halves, and each
                    // half goes to the fallback lookup.
                    KeyEvent keyEvent = ConverToKeyEvent(str.Substring(i,1));
                    if (keyEvent != null)
                    {
                        // If an injection throws partway through, the catch ends the whole loop:
                        // characters already sent stay in the target view and the rest of the
                        // string is dropped.
                        Platform.CurrentActivity.Window.InjectInputEvent(keyEvent);
                    }
                }
            }
            catch 
            { 
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Maps one character to the key-down that produces it. Letters, digits and punctuation use
        /// their key on a US-style layout, and characters that need Shift on that layout get the
        /// six-argument constructor with Shift meta state.
        /// </summary>
        private static KeyEvent ConverToKeyEvent(string s)
        {
            // Stays null only when no case matches s, which routes the character to the fallback
            // at the end.
            KeyEvent keyEvent = null;
            switch (s)
            {
                // Lowercase letters use the plain two-argument form: key-down of the letter key
                // with no meta state.
                case "a":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.A);
                    break;
                // Uppercase letters reuse the same letter key and add Shift. The arguments are
                // down time 0, event time 0, action, key code, repeat 0 and meta state. ShiftOn
                // and ShiftLeftOn are both set, so a receiver that tests either the general flag
                // or the left-side Shift flag reads 'A' as shifted.
                case "A":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.A, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "b":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.B);
                    break;
                case "B":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.B, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "c":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.C);
                    break;
                case "C":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.C, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "d":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.D);
                    break;
                case "D":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.D, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "e":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.E);
                    break;
                case "E":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.E, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "f":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.F);
                    break;
                case "F":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.F, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "g":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.G);
                    break;
                case "G":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.G, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "h":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.H);
                    break;
                case "H":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.H, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "i":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.I);
                    break;
                case "I":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.I, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "j":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.J);
                    break;
                case "J":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.J, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "k":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.K);
                    break;
                case "K":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.K, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "l":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.L);
                    break;
                case "L":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.L, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "m":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.M);
                    break;
                case "M":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.M, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "n":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.N);
                    break;
                case "N":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.N, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "o":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.O);
                    break;
                case "O":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.O, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "p":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.P);
                    break;
                case "P":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.P, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "q":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Q);
                    break;
                case "Q":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Q, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "r":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.R);
                    break;
                case "R":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.R, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "s":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.S);
                    break;
                case "S":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.S, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "t":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.T);
                    break;
                case "T":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.T, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "u":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.U);
                    break;
                case "U":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.U, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "v":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.V);
                    break;
                case "V":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.V, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "w":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.W);
                    break;
                case "W":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.W, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "x":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.X);
                    break;
                case "X":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.X, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "y":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Y);
                    break;
                case "Y":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Y, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "z":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Z);
                    break;
                case "Z":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Z, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                // Space, hyphen and backslash are unshifted keys on the layout this table follows.
                case " ":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Space);
                    break;
                case "-":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Minus);
                    break;
                case @"\":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Backslash);
                    break;
                // Colon and semicolon share the Semicolon key, and only the Shift state tells them
                // apart; the same key-plus-Shift pairing runs through the rest of the table.
                case ":":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Semicolon, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case ";":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Semicolon);
                    break;
                // Shifted digit row: '(' is Shift+9 and ')' is Shift+0, and the '$', '&' and '@'
                // that follow use Shift+4, Shift+7 and Shift+2.
                case "(":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Num9, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case ")":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Num0, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "$":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Num4, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "&":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Num7, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "@":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Num2, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                // Period and comma are unshifted here; their shifted forms '>' and '<' appear
                // further down on the same keys.
                case ".":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Period);
                    break;
                case ",":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Comma);
                    break;
                // '?' is Shift+Slash and '!' is Shift+1; the unshifted '/' is listed later.
                case "?":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Slash, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "!":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Num1, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                // Square brackets are the bare bracket keys, and the curly braces that follow are
                // the same keys with Shift.
                case "[":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.LeftBracket);
                    break;
                case "]":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.RightBracket);
                    break;
                case "{":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.LeftBracket, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "}":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.RightBracket, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                // '#', '%', '^' and '*' complete the shifted digit row with Shift+3, Shift+5,
                // Shift+6 and Shift+8.
                case "#":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Num3, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "%":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Num5, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "^":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Num6, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "*":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Num8, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                // '+' and '=' share the Equals key, and '_' is Shift+Minus, pairing with the
                // unshifted '-' above.
                case "+":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Equals, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "=":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Equals);
                    break;
                case "_":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Minus, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                // Apostrophe and slash are unshifted; the double quote and '?' use these same key
                // codes with Shift.
                case "'":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Apostrophe);
                    break;
                case "/":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Slash);
                    break;
                // '|' is Shift+Backslash and '~' is Shift+Grave, pairing with the backslash case
                // above and the backtick case below.
                case "|":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Backslash, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "~":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Grave, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                // '<' and '>' are Shift+Comma and Shift+Period.
                case "<":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Comma, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case ">":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Period, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                case "\"":
                    keyEvent = new KeyEvent(0, 0, KeyEventActions.Down, Keycode.Apostrophe, 0, MetaKeyStates.ShiftOn | MetaKeyStates.ShiftLeftOn);
                    break;
                // Backtick is the bare Grave key.
                case "`":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Grave);
                    break;
                // Digits map to the top-row Num0 to Num9 keys without Shift, not to numeric keypad
                // codes.
                case "0":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Num0);
                    break;
                case "1":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Num1);
                    break;
                case "2":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Num2);
                    break;
                case "3":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Num3);
                    break;
                case "4":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Num4);
                    break;
                case "5":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Num5);
                    break;
                case "6":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Num6);
                    break;
                case "7":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Num7);
                    break;
                case "8":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Num8);
                    break;
                case "9":
                    keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Num9);
                    break;
                // Unlisted characters, such as accented letters, CJK text, tab or newline, leave
                // keyEvent null and fall through to the fallback below.
                default:
                    break;
            }

            
            if (keyEvent == null)
            {
                // KeyCodeFromString resolves key names rather than characters, so a single
                // unlisted character generally yields Keycode.Unknown. A new event is built either
                // way, so this method never returns null.
                keyEvent = new KeyEvent(KeyEventActions.Down, KeyEvent.KeyCodeFromString(s));
            }
            return keyEvent;
        }
    }
}
