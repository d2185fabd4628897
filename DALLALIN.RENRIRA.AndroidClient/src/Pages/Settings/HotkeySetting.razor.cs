/*
 * Edits the function-key shortcuts of the cashier page. OnInitialized makes one row per Android
 * module (Cashier group, keyed by module code) and per front pay type (Board group, keyed by pay
 * type number), reusing any saved key. Save rejects a key used twice in one group and replaces all
 * rows of both groups with those that have a key. It then reloads the cache and HookKey.
 */
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;

using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-hotkey")]
    public partial class HotkeySetting : BasePage
    {
        [Inject]
        private BusinessDataService businessDataService { get; set; }

        /// <summary>
        /// The cashier and settle hotkeys are kept in separate lists.
        /// </summary>
        List<HookKeyItem> cashierHookKeyItems = new List<HookKeyItem>();

        /// <summary>
        /// Same row shape as the cashier list, in the Board group.
        /// </summary>
        List<HookKeyItem> settleHookKeyItems = new List<HookKeyItem>();

        /// <summary>
        /// This starts as string.Empty, not null.
        /// </summary>
        string selectedItemId = string.Empty;

        /// <summary>
        /// 可绑定的按键（Android 键码的名称，收银页按它匹配）
        /// </summary>
        static readonly string[] Keys = Enumerable.Range(1, 12).Select(x => "F" + x).ToArray();

        /// <summary>
        /// 各行的名称：收银模块名、支付方式名
        /// </summary>
        Dictionary<string, string> names = new Dictionary<string, string>();

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // A null cache is treated as nothing saved.
            var saved = BusinessDataCache.Cache.HookKeyItems ?? new List<HookKeyItem>();
            // 收银页的每个模块一行（Cashier 分组，按模块编码）；结算的每个前台支付方式一行（Board 分组，按支付方式编号）
            cashierHookKeyItems = (BusinessDataCache.Cache.Modules ?? new List<Module>())
                .FindAll(x => x.Area == ModuleArea.Android.ToString()).OrderBy(x => x.OrderNo)
                .Select(x => Row(saved, HookKeyGroupEnum.Cashier, x.Code, x.Name)).ToList();
            // Only pay types with FrontFlag 1 get a row.
            settleHookKeyItems = (BusinessDataCache.Cache.PayTypes ?? new List<PayMode>())
                .FindAll(x => x.FrontFlag == 1)
                .Select(x => Row(saved, HookKeyGroupEnum.Board, x.No, x.Name)).ToList();
        }

        /// <summary>
        /// 一个功能的快捷键行：已设置的沿用，否则新建（没有按键）
        /// </summary>
        HookKeyItem Row(List<HookKeyItem> saved, HookKeyGroupEnum group, string module, string name)
        {
            // A saved row matches on group and module; otherwise a new id is made and no key is
            // set.
            var item = saved.Find(x => x.Group == group.ToString() && x.Module == module)
                ?? new HookKeyItem() { Id = SnowFlakeUtil.GetIdStr(), Group = group.ToString(), Module = module };
            // Names are looked up by row id when duplicates are reported.
            names[item.Id] = name;
            // A copy, so editing it leaves the cached item untouched until Save.
            return new HookKeyItem() { Id = item.Id, Group = item.Group, Module = item.Module, KeyCode = item.KeyCode };
        }

        /// <summary>
        /// 保存快捷键：同一分组里一个键只能给一个功能，没有按键的不保存
        /// </summary>
        private async Task Save()
        {
            // Checked per group, so one key may serve both a cashier function and a pay type.
            foreach (var items in new[] { cashierHookKeyItems, settleHookKeyItems })
            {
                // Rows without a key are ignored; if F2 is set on two cashier rows, the F2 group
                // is the one reported.
                var repeated = items.Where(x => !string.IsNullOrEmpty(x.KeyCode)).GroupBy(x => x.KeyCode).FirstOrDefault(x => x.Count() > 1);
                if (repeated != null)
                {
                    await AlertDialog.ShowErrorMessage($"按键 {repeated.Key} 设置给了多个功能：{string.Join("、", repeated.Select(x => names[x.Id]))}");
                    return;
                }
            }
            var ok = await Invoke(async () =>
            {
                await BusinessDataCache.Cache.ExecuteForTran(db =>
                {
                    // Clears both groups before inserting, inside one transaction.
                    db.Execute("DELETE FROM pos_hook_key WHERE [group] IN (?, ?)", HookKeyGroupEnum.Cashier.ToString(), HookKeyGroupEnum.Board.ToString());
                    // Rows without a key are not saved, so clearing a key removes its row.
                    foreach (var item in cashierHookKeyItems.Concat(settleHookKeyItems).Where(x => !string.IsNullOrEmpty(x.KeyCode)))
                    {
                        db.Insert(item);
                    }
                });
                await BusinessDataCache.Cache.UpdateCache<HookKeyItem>();
                // Reloads the key bindings from the refreshed cache.
                HookKey.ReloadHookKey();
                return true;
            });
            if (ok)
            {
                await AlertDialog.ShowConfirm("快捷键已保存，回到收银页后生效", "提示", false);
            }
        }
    }

}
