/*
 * Backs up local settings to the server and restores or deletes them. Only backups whose Tag
 * starts with ANDROID_FLAG are listed: listBaks holds those of the chosen store, and
 * listCurrentPosBaks those of this store and POS. Backup saves under the flag plus the typed name,
 * Restore applies the ticked sections of the selected backup, and Delete removes one of this POS's
 * backups. An Id of 0 in a selection means nothing is chosen.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-bakandrestore")]
    public partial class ConfigBakAndRestore : BasePage
    {
        #region Fields
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
        /// <summary>
        /// All three backup sections start included.
        /// </summary>
        bool baseSetting = true;
        /// <summary>
        /// Like the other section flags, passed to RestoreSetting; at least one must be on.
        /// </summary>
        bool cashSetting = true;
        bool printSetting = true;
        /// <summary>
        /// Filled on page start with the current time as yyyyMMddHHmm.
        /// </summary>
        string bakFileName = "";
        /// <summary>
        /// The store filter starts as the literal "ALL".
        /// </summary>
        string searchStoreId = "ALL";
        List<BakPosLocalSettingResponse> listBaks = new List<BakPosLocalSettingResponse>();
        List<BakPosLocalSettingResponse> listCurrentPosBaks = new List<BakPosLocalSettingResponse>();
        List<SelectedItem> stores = new List<SelectedItem>();
        /// <summary>
        /// These selections start as empty objects rather than null, so their members can be read
        /// before anything is picked.
        /// </summary>
        BakPosLocalSettingResponse restoreSelected = new BakPosLocalSettingResponse();
        BakPosLocalSettingResponse currentPosBakSelected = new BakPosLocalSettingResponse();
        /// <summary>
        /// This is a compile-time constant; joined with "x" it gives "ANDROID|x".
        /// </summary>
        const string ANDROID_FLAG = "ANDROID|";
        #endregion

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The first option is "ALL", which LoadBaks sends as a null store filter.
            stores = new List<SelectedItem>() { new SelectedItem("ALL", "全部门店") };
            // A null store list adds nothing.
            stores.AddRange((BusinessDataCache.Cache.Stores ?? new()).Select(x => new SelectedItem(x.Id, x.Name)));
            bakFileName = DateTime.Now.ToString("yyyyMMddHHmm");
            await LoadBaks();
        }

        /// <summary>
        /// 备份列表：所选门店的安卓收银备份（可还原），本机的备份（可删除）
        /// </summary>
        private async Task LoadBaks()
        {
            await Invoke(async () =>
            {
                var api = new CommonApi();
                // Backups without a Tag are dropped, since null?.StartsWith gives null, not true.
                listBaks = (await api.QuerySettingBakData(searchStoreId == "ALL" ? null : searchStoreId, null))
                    .FindAll(x => x.Tag?.StartsWith(ANDROID_FLAG) == true);
                // This POS's own backups, listed for deletion.
                listCurrentPosBaks = (await api.QuerySettingBakData(BusinessConsts.StoreId, BusinessConsts.PosNo))
                    .FindAll(x => x.Tag?.StartsWith(ANDROID_FLAG) == true);
                return true;
            });
        }

        private async Task OnStoreChanged()
        {
            // The selected backup may not belong to the new store, so the choice is reset.
            restoreSelected = new BakPosLocalSettingResponse();
            await LoadBaks();
        }

        /// <summary>
        /// 备份名称（去掉安卓标记）
        /// </summary>
        static string BakName(BakPosLocalSettingResponse bak) => bak.Tag?.Substring(ANDROID_FLAG.Length);

        /// <summary>
        /// 备份本机设置到云端
        /// </summary>
        private async Task Backup()
        {
            if (string.IsNullOrWhiteSpace(bakFileName))
            {
                await AlertDialog.ShowErrorMessage("请输入备份名称");
                return;
            }
            // The stored tag is ANDROID_FLAG plus the trimmed name, so " x " is saved as
            // "ANDROID|x".
            var ok = await InvokeInLoading(async () => { await SettingBusiness.Instance.BakSetting(ANDROID_FLAG + bakFileName.Trim()); return true; }, "正在备份...");
            if (ok)
            {
                await LoadBaks();
                // Refreshes the list before the confirmation waits for the user.
                StateHasChanged();
                await AlertDialog.ShowConfirm("备份成功", "提示", false);
            }
        }

        /// <summary>
        /// 用所选的备份还原勾选的部分
        /// </summary>
        private async Task Restore()
        {
            // A fresh selection object counts as none.
            if (restoreSelected.Id == 0)
            {
                await AlertDialog.ShowErrorMessage("请选择要还原的备份");
                return;
            }
            if (!baseSetting && !cashSetting && !printSetting)
            {
                await AlertDialog.ShowErrorMessage("请勾选要还原的设置");
                return;
            }
            // Any answer but Yes cancels.
            if (await AlertDialog.ShowConfirm($"确定用备份“{BakName(restoreSelected)}”还原本机设置吗？") != DialogResult.Yes)
            {
                return;
            }
            var ok = await InvokeInLoading(async () => { await SettingBusiness.Instance.RestoreSetting(restoreSelected.Id, baseSetting, cashSetting, printSetting); return true; }, "正在还原...");
            if (ok)
            {
                await AlertDialog.ShowConfirm("还原成功", "提示", false);
            }
        }

        /// <summary>
        /// 删除本机的一个备份
        /// </summary>
        private async Task Delete()
        {
            if (currentPosBakSelected.Id == 0)
            {
                await AlertDialog.ShowErrorMessage("请选择要删除的备份");
                return;
            }
            if (await AlertDialog.ShowConfirm($"确定删除备份“{BakName(currentPosBakSelected)}”吗？") != DialogResult.Yes)
            {
                return;
            }
            var ok = await InvokeInLoading(async () => { await SettingBusiness.Instance.DeleteBakSetting(currentPosBakSelected.Id); return true; });
            if (ok)
            {
                // Both selections are reset, because the deleted backup may also be the one chosen
                // for restore.
                currentPosBakSelected = new BakPosLocalSettingResponse();
                restoreSelected = new BakPosLocalSettingResponse();
                await LoadBaks();
            }
        }
    }
}
