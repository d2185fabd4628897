/*
 * Holds the state of a cashier notice dialog built on BaseDialog: an API client for notices, the
 * loaded notice list, the current notice with its publisher, send time and text, and a flag for
 * the next button's visibility.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class NoticeForm : BaseDialog<DialogResult>
    {
        [Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

        /// <summary>
        /// Each dialog instance creates its own NoticeApi client when constructed.
        /// </summary>
        DALLALIN.RENRIRA.AndroidBusiness.Apis.NoticeApi noticeApi = new DALLALIN.RENRIRA.AndroidBusiness.Apis.NoticeApi();
        List<NoticeDetailInfo> noticeDetailInfo;

        NoticeDetailInfo nowNotice;
        /// <summary>
        /// Publisher starts with a fixed default text, while sendTime starts null and documentText
        /// empty.
        /// </summary>
        private string? publisher = "管理员";
        private string? sendTime;
        private string documentText = "";
        private bool btnNextVisialble;

        /// <summary>
        /// Overrides the BaseDialog setting so shortcut keys are enabled for this dialog.
        /// </summary>
        protected override bool EnabledShortcutKey => true;
    }
}
