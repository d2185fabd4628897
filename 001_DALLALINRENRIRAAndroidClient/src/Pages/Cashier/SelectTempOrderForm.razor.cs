using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.Dtos;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Plugin.Maui.Audio;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class SelectTempOrderForm : BaseDialog<DialogResult>
    {
        [Parameter]
        public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }
        private string keyWord;

        protected override bool EnabledShortcutKey => true;
        private string footerText;
        /// <summary>
        /// orderTemp, orderTempList and order all start null.
        /// </summary>
        private OrderTemp orderTemp;
        private List<OrderTemp> orderTempList;
        private OrderObject order;     
        /// <summary>
        /// Private object, so no code outside this form can lock on the same object.
        /// </summary>
        private object syncLock = new object();
        private string delKey;
        private string printKey;
    }
}
