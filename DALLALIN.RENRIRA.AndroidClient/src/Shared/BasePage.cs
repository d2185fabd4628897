/*
 * Base page component that, when a subclass turns on EnabledShortcutKey, takes shortcut ownership
 * from the key service and then calls RegisterShortcutKey so the subclass can add its keys. Both
 * flags default to false, and unlike BaseDialog it registers no input callback and starts no focus
 * monitoring.
 */
using Android.Views;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Collections.Concurrent;
namespace DALLALIN.RENRIRA.AndroidClient.Shared
{
    public class BasePage : BaseComponent
    {
        protected virtual bool NeedConfirmInputFoucs => false;
        protected virtual bool EnabledShortcutKey => false;

        /// <summary>
        /// 开启快捷键的页面成为当前快捷键的所有者（页面释放时关闭），并注册自己的快捷键
        /// </summary>
        protected override void OnInitialized()
        {
            if (EnabledShortcutKey)
            {
                KeyService.OpenShortcutKey(this, null);
                RegisterShortcutKey();
            }
            base.OnInitialized();
        }

        /// <summary>
        /// 注册页面的快捷键
        /// </summary>
        protected virtual void RegisterShortcutKey()
        {
        }
    }
}
