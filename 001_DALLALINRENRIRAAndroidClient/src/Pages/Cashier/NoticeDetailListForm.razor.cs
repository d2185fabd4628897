using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness;
using static DALLALIN.RENRIRA.AndroidModel.ModuleKeyCode;
using Microsoft.AspNetCore.Components.Web;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class NoticeDetailListForm : BaseDialog<DialogResult>
    {
        EventCallback<TransparentEventArgs> OnAcceptClickEvent;
        [Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }

        NoticeApi noticeApi;
        List<NoticeDetailInfo> noticeDetailInfo;
        NoticeDetailInfo nowNotice;

        string publisher;
        string sendTime;
        string documentText;

        string delKey;

        protected override bool EnabledShortcutKey => true;


    }
}
