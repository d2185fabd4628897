/*
 * Adds a static factory to Toast through an extension block, returning an information-level option
 * with a fixed "processing, please wait" message.
 */
using BootstrapBlazor.Components;

namespace DALLALIN.RENRIRA.AndroidClient.Common;

/// <summary>
/// 常用的 Toast 提示
/// </summary>
public static class ToastExtensions
{
    /// <summary>
    /// With no receiver name, the block holds static members, so callers write
    /// Toast.CreateLoadingToast().
    /// </summary>
    extension(Toast)
    {
        /// <summary>
        /// 处理中的提示
        /// </summary>
        /// <returns></returns>
        public static ToastOption CreateLoadingToast()
        {
            return new ToastOption()
            {
                Category = ToastCategory.Information,
                Title = "提示",
                Content = "正在处理，请稍后..."
            };
        }
    }
}
