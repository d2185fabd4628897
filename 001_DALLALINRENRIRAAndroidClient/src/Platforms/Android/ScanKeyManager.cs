using Android.Views;

namespace DALLALIN.RENRIRA.AndroidClient.Platforms.Android;

/// <summary>
/// Tracks Shift and Caps Lock so key presses map to the right letter case.
/// </summary>
public class ScanKeyManager
{
	public Action<InputKey> mCallBack;

	private readonly List<Keycode> mFunctionKeys;

    /// <summary>
    /// Shift键
    /// </summary>
    bool mShift = false;

    /// <summary>
    /// 大写锁定
    /// </summary>
    bool mCap = false;
}
