/*
 * Store notice viewer. It fetches the store's notices through NoticeApi, shows the first one, and
 * marks a shown unread notice as read on the server. The user can also delete a notice.
 * OnAcceptClick is raised after a successful read-mark and after a delete. After a delete the list
 * is reloaded and the first notice is shown again.
 */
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

        /// <summary>
        /// RecipientId of the notice currently shown. Delete sends this key.
        /// </summary>
        string delKey;

        protected override bool EnabledShortcutKey => true;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The API client is created before LoadNotices, which uses it.
            noticeApi = new NoticeApi();
            await LoadNotices();
        }

        /// <summary>
        /// 门店的全部消息（未读与已读），显示第一条
        /// </summary>
        async Task LoadNotices()
        {
            var result = await noticeApi.StoreNoticeList(-1);
            if (result == null)
            {
                await AlertDialog.ShowErrorMessage("获取门店消息失败");
                return;
            }
            // A null result leaves the previous list in place. An empty list calls ShowNotice with
            // null, which clears every shown field.
            noticeDetailInfo = result.ListData ?? new List<NoticeDetailInfo>();
            await ShowNotice(noticeDetailInfo.FirstOrDefault());
        }

        /// <summary>
        /// 显示消息；未读的标记为已读
        /// </summary>
        async Task ShowNotice(NoticeDetailInfo notice)
        {
            nowNotice = notice;
            publisher = notice?.Publisher;
            sendTime = notice?.SendTime;
            documentText = notice?.Content;
            delKey = notice?.RecipientId;
            // Only NoticeStatus 0 triggers the read call. Already-read notices and null only
            // update the shown fields.
            if (notice == null || notice.NoticeStatus != 0)
            {
                return;
            }
            var result = await noticeApi.StoreNoticeRead(new List<string> { notice.RecipientId });
            // The local status changes to 1, and the caller is told, only when the API returns
            // code 0. Otherwise the notice stays unread and no message is shown.
            if (result != null && result.Item1 == 0)
            {
                notice.NoticeStatus = 1;
                await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, notice));
            }
        }

        /// <summary>
        /// 删除消息
        /// </summary>
        async Task Delete(NoticeDetailInfo notice)
        {
            if (await AlertDialog.ShowConfirm($"确定删除消息“{notice.Title}”吗？") != DialogResult.Yes)
            {
                return;
            }
            // The key sent is delKey from the last ShowNotice call, not a key taken from the
            // notice argument.
            var result = await noticeApi.StoreNoticeDelete(new List<string> { delKey });
            if (result == null || result.Item1 != 0)
            {
                // Shows the server's message when there is one, else a default failure text.
                await AlertDialog.ShowErrorMessage(result?.Item2 ?? "删除消息失败");
                return;
            }
            await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, notice));
            await LoadNotices();
        }

    }
}
