using CommunityToolkit.Maui.Views;

namespace DALLALIN.RENRIRA.AndroidClient.Common
{
    /// <summary>
    /// Declares no members, so it holds no state of its own.
    /// </summary>
    public class BarcodeReader
    {
        /// <summary>
        /// 扫码完成，参数为扫到的内容
        /// </summary>
        public event Action<string> OnScanCompleted;
    }
}
