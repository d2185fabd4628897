/*
 * Overlay that lists local log files and uploads the ones the user picks. On initialization,
 * LoadFile fills Files from LogUtil.GetAllFile, and the result of Invoke is stored in
 * IsLoadSuccess. Searches then filter that in-memory list by name, and each entry shows its name
 * and formatted size. Confirming uploads SelectedItems through CommonService.LogUpload inside a
 * loading wrapper and then closes; disposal clears both lists.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.My
{
    public class SystemLogOverlayPage : MultiSelectOverlayPage<FileInfo>
    {
        #region 服务
        [Inject] private CommonService CommonService { get; set; } = null!;
        #endregion

        #region 页面属性
        /// <summary>
        /// Snapshot of the log files taken once at initialization. Search results are drawn from
        /// this list rather than from a fresh listing.
        /// </summary>
        private List<FileInfo> Files = new();
        #endregion

        #region 构造函数

        public SystemLogOverlayPage()
        {
            Title = "日志上传";
            Placeholder = "请输入文件名称";
            OnGetData = GetData;
            OnGetDisplayText = GetDisplayText;
            // Items are matched by file name, so two different FileInfo instances for the same
            // name count as the same selection.
            IsEquals = (x, y) => x?.Name == y?.Name;
        }
        #endregion


        #region 生命周期
        protected override async Task OnInitializedAsync()
        {
            IsLoadSuccess = await Invoke(LoadFile);
            await base.OnInitializedAsync();
        }
        #endregion

        #region 数据
        private Task LoadFile()
        {
            Files = LogUtil.GetAllFile();

            return Task.CompletedTask;
        }
        #endregion

        #region 页面方法
        private string GetDisplayText(FileInfo model)
        {
            return $"{model.Name}【{FormatFileSize(model.Length)}】";
        }

        private Task<List<FileInfo>> GetData(string keyword)
        {
            // string.Contains is case-sensitive here: the keyword "err" matches "app-err.log" but
            // not "APP-ERR.log".
            return Task.FromResult(Files.FindAll(o => o.Name.Contains(keyword)));
        }
        #endregion

        #region 事件

        protected override async Task OnEnter()
        {
            // With nothing selected, the user sees an error and the overlay stays open.
            if (SelectedItems.IsNullOrEmpty())
            {
                await ShowError("请选择要上传的文件");
                return;
            }
            await InvokeInLoading(async () =>
            {
                await CommonService.LogUpload(SelectedItems);
            }, async () =>
            {
                await ShowInfo("上传成功");
            });
            await Close();
        }
        #endregion

        #region 销毁
        protected override async ValueTask DisposeAsync(bool disposing)
        {
            if (!Files.IsNullOrEmpty())
            {
                Files.Clear();
            }
            if (!SelectedItems.IsNullOrEmpty())
            {
                SelectedItems.Clear();
            }

            await base.DisposeAsync(disposing);
        }
        #endregion
    }
}
