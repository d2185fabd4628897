/*
 * Turns a finished burst of keys from KeyService into one scanned string and raises
 * OnScanCompleted with it.
 */
using Android.Views;
using CommunityToolkit.Maui.Views;
using DALLALIN.RENRIRA.AndroidClient.Platforms.Android;

namespace DALLALIN.RENRIRA.AndroidClient.Common
{
    /// <summary>
    /// 条码扫描器：扫码枪作为实体键盘输入（经 MainActivity → ScanKeyManager → KeyService），
    /// 接收扫码输入的页面把 ReadKeys 注册为 KeyService 的键盘输入回调
    /// </summary>
    public class BarcodeReader
    {
        /// <summary>
        /// 扫码完成，参数为扫到的内容
        /// </summary>
        public event Action<string> OnScanCompleted;

        /// <summary>
        /// 一次连续的按键输入：扫码枪以回车结束，回车前的字符即扫到的内容
        /// </summary>
        public Task ReadKeys(List<InputKey> keys)
        {
            // Only a burst whose last key is Enter counts as a scan; any other input is ignored.
            if (keys == null || keys.Count == 0 || keys[keys.Count - 1].Code != Keycode.Enter)
            {
                return Task.CompletedTask;
            }
            // Function-key entries are dropped and the remaining values are joined in arrival
            // order; a burst of only function keys raises nothing.
            var value = string.Concat(keys.Where(x => !x.IsFunctionKey).Select(x => x.Value));
            if (!string.IsNullOrEmpty(value))
            {
                OnScanCompleted?.Invoke(value);
            }
            return Task.CompletedTask;
        }
    }
}
