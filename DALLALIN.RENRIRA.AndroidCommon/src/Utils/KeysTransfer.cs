/*
 * Lookup table from keyboard key names to the spelling used in shortcut settings, for example "D5"
 * becomes "5" and "Return" becomes "Enter".
 */
namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// 按键名称转换（键盘按键名 -> 快捷键设置中的写法）
    /// </summary>
    public static class KeysTransfer
    {
        /// <summary>
        /// Shift and Alt map to themselves so a lookup still finds them. The default comparer is
        /// case-sensitive, so "control" is not found.
        /// </summary>
        public static readonly Dictionary<string, string> Map = new Dictionary<string, string>
        {
            { "Control", "Ctrl" },
            { "Shift", "Shift" },
            { "Alt", "Alt" },
            { "D0", "0" },
            { "D1", "1" },
            { "D2", "2" },
            { "D3", "3" },
            { "D4", "4" },
            { "D5", "5" },
            { "D6", "6" },
            { "D7", "7" },
            { "D8", "8" },
            { "D9", "9" },
            { "Return", "Enter" },
            { "Escape", "Esc" },
            { "Back", "Backspace" },
        };
    }
}
