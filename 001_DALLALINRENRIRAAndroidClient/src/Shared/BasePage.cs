using Android.Views;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Collections.Concurrent;
namespace DALLALIN.RENRIRA.AndroidClient.Shared
{
    /// <summary>
    /// Pages default to no shortcut keys and no input focus check, unlike dialogs.
    /// </summary>
    public class BasePage : BaseComponent
    {
        protected virtual bool NeedConfirmInputFoucs => false;
        protected virtual bool EnabledShortcutKey => false;
    }
}
