/*
 * Holds the key code set: a few editing keys plus twelve function keys.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Client
{
    /// <summary>
    /// 一致化蟹壳平板上物理键盘布局的键盘编码，返回键码由此枚举定义
    /// </summary>
    public enum MauiKeyCode
    {
        /// <summary>
        /// Being first, None is the default zero value.
        /// </summary>
        None,
        Enter,
        Delete,
        Back,
        Esc,
        F1,
        F2,
        F3,
        F4,
        F5,
        F6,
        F7,
        F8,
        F9,
        F10,
        F11,
        F12,
    }
}
