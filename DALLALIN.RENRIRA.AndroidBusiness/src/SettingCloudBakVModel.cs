/*
 * Captures part of the local POS settings into three nested models, turns them into a compact
 * string for backup, and writes them back to the database on restore. InitSettingDataFromLocal
 * fills the nested base, cash and print models from the shared BusinessDataCache and from queries.
 * ToString then serializes the whole object to JSON, gzips it and Base64-encodes it.
 * ConvertToModel reverses that encoding, and RestoreSetting has each chosen nested model replace
 * its rows table by table before the affected caches are reloaded. Each nested model deletes only
 * rows matching the filters it used when capturing, so rows outside those groups are left
 * untouched.
 */
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using System.Text;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public class SettingCloudBakVModel
    {
        public BaseSettingVModel BaseSettings { get; set; }
        public CashSettingVModel CashSettings { get; set; }
        public PrintSettingVModel PrintSettings { get; set; }
        /// <summary>
        /// Restores only the sections whose flag is true. It then reloads the Config, Module,
        /// HookKeyItem, PrinterItem and PrinterTicket caches so in-memory readers see the rewritten
        /// tables. The reload runs even when every flag is false.
        /// </summary>
        public async Task RestoreSetting(bool baseRestore, bool cashRestore, bool printRestore)
        {
            if (baseRestore)
            {
                await BaseSettings?.RestoreSetting();
            }
            if (cashRestore)
            {
                await CashSettings?.RestoreSetting();
            }
            if (printRestore)
            {
                await PrintSettings?.RestoreSetting();
            }
            // The cache reload comes after all three restores, so it reads rows written by every
            // selected section.
            await BusinessDataCache.Cache.UpdateCache<Config>();
            await BusinessDataCache.Cache.UpdateCache<Module>();
            await BusinessDataCache.Cache.UpdateCache<HookKeyItem>();
            await BusinessDataCache.Cache.UpdateCache<PrinterItem>();
            await BusinessDataCache.Cache.UpdateCache<PrinterTicket>();
        }
        /// <summary>
        /// Replaces all three nested models with fresh instances before filling them, so any
        /// earlier captured or deserialized data is discarded. Only the base model's fill is
        /// awaited; the cash and print fills are synchronous reads of BusinessDataCache.
        /// </summary>
        public async Task InitSettingDataFromLocal()
        {
            this.BaseSettings = new BaseSettingVModel();
            this.CashSettings = new CashSettingVModel();
            this.PrintSettings = new PrintSettingVModel();
            await this.BaseSettings.InitSettingDataFromLocal();
            this.CashSettings.InitSettingDataFromLocal();
            this.PrintSettings.InitSettingDataFromLocal();
        }
        /// <summary>
        /// Produces the backup string in four steps: JSON of the three nested models, UTF-8 bytes,
        /// gzip, then Base64, which yields plain ASCII text. ConvertToModel expects exactly this
        /// chain in reverse.
        /// </summary>
        public override string ToString()
        {
            string serializeStr = JsonConvert.SerializeObject(this);
            return Convert.ToBase64String(CompressUtil.CompressByGZip((Encoding.UTF8.GetBytes(serializeStr))));
        }
        /// <summary>
        /// Undoes ToString by decoding Base64, gunzipping, decoding UTF-8 and then deserializing
        /// the JSON. Input that is not valid Base64 makes Convert.FromBase64String throw before any
        /// decompression happens.
        /// </summary>
        public static SettingCloudBakVModel ConvertToModel(string strBase64)
        {
            byte[] jsonBits = CompressUtil.UnCompressByGZip(Convert.FromBase64String(strBase64));
            return JsonConvert.DeserializeObject<SettingCloudBakVModel>(Encoding.UTF8.GetString(jsonBits));
        }
        /// <summary>
        /// Base section: config rows in GROUP_NAMES, Android-area modules, hook keys in four
        /// groups, and all barcode-scale items.
        /// </summary>
        public class BaseSettingVModel : BaseBusiness
        {
            /// <summary>
            /// Config groups this section owns. The same array drives both the capture filter and
            /// the restore DELETE, so the rows removed are the ones that were backed up.
            /// </summary>
            private static readonly string[] GROUP_NAMES = new[] { "HIDParameter", "HIDGroup", "steelyard", "guestshow", "vicescreen", "cashbox", "aiIndentifyGroup", "cardread", "HIDGroup", "productStyle", "CategorySettingGroup" };
            public List<Module> Modules { get; set; }
            public List<HookKeyItem> HookKeyItems { get; set; }
            public List<BarcodeScaleItem> BarcodeScaleItems { get; set; }
            public List<Config> Configs { get; set; }
            /// <summary>
            /// Configs and Modules come from BusinessDataCache, while barcode-scale and hook-key
            /// rows are read through Query. The hook keys are then narrowed to the Cashier, Global,
            /// Product and Board groups, matching the delete in RestoreSetting.
            /// </summary>
            public async Task InitSettingDataFromLocal()
            {
                this.Configs = BusinessDataCache.Cache.Configs.FindAll(t => GROUP_NAMES.Contains(t.Group));
                this.Modules = BusinessDataCache.Cache.Modules.Where(t => t.Area == ModuleArea.Android.ToString()).ToList();
                this.BarcodeScaleItems = await this.Query<BarcodeScaleItem>();
                var allHooks = await this.Query<HookKeyItem>();
                this.HookKeyItems = allHooks.FindAll(t => t.Group == HookKeyGroupEnum.Cashier.ToString() || t.Group == HookKeyGroupEnum.Global.ToString() || t.Group == HookKeyGroupEnum.Product.ToString() || t.Group == HookKeyGroupEnum.Board.ToString());
            }
            /// <summary>
            /// Runs all four replacements inside one ExecuteForTran callback. A list is applied
            /// only if it is non-null and non-empty, so an empty backup section leaves the existing
            /// rows as they are rather than clearing the table.
            /// </summary>
            internal async Task RestoreSetting()
            {
                await this.ExecuteForTran(db =>
                {
                    //先删除基础配置表的所有配置，再把数据插入
                    if (this.Configs != null && this.Configs.Count > 0)
                    {
                        // Builds a quoted IN list from GROUP_NAMES, e.g.
                        // IN('HIDParameter','HIDGroup',...), so only the groups this section owns
                        // are removed before the saved configs are inserted.
                        var sqlDeleteConfig = "DELETE FROM pos_config WHERE [group] IN(" + string.Join(",", GROUP_NAMES.Select(t => "'" + t + "'")) + ")";
                        db.Execute(sqlDeleteConfig);
                        foreach (var config in this.Configs)
                        {
                            db.Insert(config);
                        }
                    }
                    //先删除模板表，再把数据插入
                    if (this.Modules != null && this.Modules.Count > 0)
                    {
                        // Only Android-area modules are removed, matching the capture filter in
                        // InitSettingDataFromLocal; modules for other areas survive the restore.
                        var sqldeleteMoudle = "DELETE FROM pos_module WHERE area ='" + ModuleArea.Android.ToString() + "' ";
                        db.Execute(sqldeleteMoudle);
                        foreach (var module in this.Modules)
                        {
                            db.Insert(module);
                        }
                    }
                    //先删除快捷键表，再把数据插入
                    if (this.HookKeyItems != null && this.HookKeyItems.Count > 0)
                    {
                        // Uses the same four group names as the capture filter, written out from
                        // the enum names.
                        var sqlDelHook = $"DELETE FROM pos_hook_key WHERE [group] IN ('{HookKeyGroupEnum.Cashier.ToString()}','{HookKeyGroupEnum.Global.ToString()}','{HookKeyGroupEnum.Product.ToString()}','{HookKeyGroupEnum.Board.ToString()}')";
                        db.Execute(sqlDelHook);
                        foreach (var hookKey in this.HookKeyItems)
                        {
                            db.Insert(hookKey);
                        }
                    }
                    //先删除天平秤码配置表，再把数据插入
                    if (this.BarcodeScaleItems != null && this.BarcodeScaleItems.Count > 0)
                    {
                        // No WHERE clause: every barcode-scale row is replaced, because the
                        // capture took the full result of Query.
                        var sqlScaleItem = $"DELETE FROM pos_barcode_scale_item ";
                        db.Execute(sqlScaleItem);
                        foreach (var item in this.BarcodeScaleItems)
                        {
                            db.Insert(item);
                        }
                    }
                });
            }
        }
        /// <summary>
        /// 收银设置
        /// </summary>
        public class CashSettingVModel : BaseBusiness
        {
            /// <summary>
            /// For example, the restore DELETE built from this array ends in
            /// IN('maling','cashier_parameter_high','cashier_parameter_common','print_option_parameter').
            /// </summary>
            private static readonly string[] GROUP_NAMES = new[] { "maling", "cashier_parameter_high", "cashier_parameter_common", "print_option_parameter" };
            public List<Config> Configs { get; set; }
            public void InitSettingDataFromLocal()
            {
                this.Configs = BusinessDataCache.Cache.Configs.Where(t => GROUP_NAMES.Contains(t.Group)).ToList();
            }
            /// <summary>
            /// Follows the same delete-then-insert pattern as the base section, limited to
            /// pos_config rows in this class's GROUP_NAMES. A null or empty Configs list skips the
            /// delete as well.
            /// </summary>
            internal async Task RestoreSetting()
            {
                await this.ExecuteForTran(db =>
                {
                    //先删除基础配置表的所有配置，再把数据插入
                    if (this.Configs != null && this.Configs.Count > 0)
                    {
                        var sqlDeleteConfig = "DELETE FROM pos_config WHERE [group] IN(" + string.Join(",", GROUP_NAMES.Select(t => "'" + t + "'")) + ")";
                        db.Execute(sqlDeleteConfig);
                        foreach (var config in this.Configs)
                        {
                            db.Insert(config);
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Print section: print-template configs, three label-template configs under the business
        /// group, plus the printer ticket and printer item tables.
        /// </summary>
        public class PrintSettingVModel : BaseBusiness
        {
            public List<PrinterItem> PrinterItems { get; set; }
            public List<PrinterTicket> PrinterTickets { get; set; }
            public List<Config> TicketLabels { get; set; }
            public List<Config> PrintTicketFormats { get; set; }
            public void InitSettingDataFromLocal()
            {
                this.PrintTicketFormats = BusinessDataCache.Cache.Configs.Where(t => t.Group == "GroupPrintTemplate").ToList();
                // Selects config rows by group and key together, so other business-group keys are
                // not part of the backup.
                this.TicketLabels = BusinessDataCache.Cache.Configs.Where(t => t.Group == "business" && new List<string> { "package_label_template", "water_label_template", "chuda_label_template" }.Contains(t.Keys)).ToList();
                PrinterTickets = BusinessDataCache.Cache.PrinterTickets;
                PrinterItems = BusinessDataCache.Cache.PrinterItems;
            }
            /// <summary>
            /// Four independent replacements in one ExecuteForTran callback, each run only when its
            /// list has items. The template formats are checked with IsNullOrEmpty and the others
            /// with explicit null and count checks.
            /// </summary>
            internal async Task RestoreSetting()
            {
                await this.ExecuteForTran(db =>
                {
                    if (this.TicketLabels != null && this.TicketLabels.Count > 0)
                    {
                        // Deletes by the same group and three keys used at capture, leaving other
                        // business configs in place.
                        var sqlDeleteConfig = "DELETE FROM pos_config WHERE [group]='business' AND keys IN('package_label_template','water_label_template','chuda_label_template')";
                        db.Execute(sqlDeleteConfig);
                        foreach (var config in this.TicketLabels)
                        {
                            db.Insert(config);
                        }
                    }
                    if (this.PrintTicketFormats.IsNullOrEmpty() == false)
                    {
                        var sqlDeleteConfig = "DELETE FROM pos_config WHERE [group]='GroupPrintTemplate'";
                        db.Execute(sqlDeleteConfig);
                        foreach (var config in this.PrintTicketFormats)
                        {
                            db.Insert(config);
                        }
                    }
                    if (this.PrinterTickets != null && this.PrinterTickets.Count > 0)
                    {
                        // Printer tickets and printer items are taken from the cache without a
                        // filter, so their deletes clear the whole table before reinsertion.
                        var sqlDeleteConfig = "DELETE FROM pos_printer_ticket ";
                        db.Execute(sqlDeleteConfig);
                        foreach (var config in this.PrinterTickets)
                        {
                            db.Insert(config);
                        }
                    }
                    if (this.PrinterItems != null && this.PrinterItems.Count > 0)
                    {
                        var sqlDeleteConfig = "DELETE FROM pos_printer_item ";
                        db.Execute(sqlDeleteConfig);
                        foreach (var config in this.PrinterItems)
                        {
                            db.Insert(config);
                        }
                    }
                });
            }
        }
    }
}
