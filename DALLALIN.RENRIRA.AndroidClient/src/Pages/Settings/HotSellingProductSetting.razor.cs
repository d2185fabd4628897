/*
 * Edits the two hot-selling lists shown at checkout: hand-picked products (LocalFlag 0) and
 * automatic ones (LocalFlag 1). OnInitializedAsync reads both from the HotSelling table in saved
 * order, and ToModels turns product ids into rows for sellable products. LoadAutoSelling can
 * replace the automatic list from the server for the last N days. Save writes the enable type and
 * day count to config, replaces every HotSelling row in one transaction and sends
 * HOTSELLING_PRODUCT_CHANGE.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-hotsellingproduct")]
    public partial class HotSellingProductSetting:BasePage
    {
        #region
        /// <summary>
        /// Field initializers run when the page is constructed, so these int copies keep the values
        /// current at that moment and later changes to CurrentUserInfo are not seen.
        /// </summary>
        int hotSellingProductEnableType = settingModel.Mem.CurrentUserInfo.HotSellingProductEnableType;
        /// <summary>
        /// Read from config at construction; the page edits this copy.
        /// </summary>
        int hotSellingProductDays = settingModel.Mem.CurrentUserInfo.HotSellingProductDays;

        List<HotSellingProductModel> customerHotSellingData = new List<HotSellingProductModel>();

        List<HotSellingProductModel> autoHotSellingData = new List<HotSellingProductModel>();

        /// <summary>
        /// A blank model means no row is chosen.
        /// </summary>
        HotSellingProductModel currentSelected = new HotSellingProductModel();

        /// <summary>
        /// This starts false.
        /// </summary>
        private bool isloadAutoSelling=false;

        /// <summary>
        /// This is a nested row model in which every text member is nullable and SalePrice defaults
        /// to 0.
        /// </summary>
        public class HotSellingProductModel
        {
            public string? ProductId { get; set; }
            public string? BarCode { get; set; }
            public string? Name { get; set; }
            public string? SubNo { get; set; }
            public decimal SalePrice { get; set; }
            public string? Spec { get; set; }
            public string? Unit { get; set; }
        }

        #endregion

        /// <summary>
        /// 添加自选商品的条码或名称
        /// </summary>
        string keyword = "";

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Reads every row once; the rows are split by LocalFlag below.
            var saved = await BusinessDataCache.Cache.Query<HotSelling>();
            // OrderNo keeps the saved order.
            customerHotSellingData = ToModels(saved.FindAll(x => x.LocalFlag == 0).OrderBy(x => x.OrderNo).Select(x => x.ProductId));
            autoHotSellingData = ToModels(saved.FindAll(x => x.LocalFlag == 1).OrderBy(x => x.OrderNo).Select(x => x.ProductId));
        }

        /// <summary>
        /// 商品编号对应的可售商品（默认规格）
        /// </summary>
        static List<HotSellingProductModel> ToModels(IEnumerable<string> productIds)
        {
            // Read once per call.
            var products = ProductBusiness.Instance.GetCanSaleProduct() ?? new List<ProductExt>();
            // For each id, entries with the larger IsDefault value come first, so the default spec
            // is picked. Ids with no sellable product are dropped, so the result can be shorter
            // than the input.
            return productIds.Select(id => products.Where(x => x.Id == id).OrderByDescending(x => x.IsDefault).FirstOrDefault())
                .Where(x => x != null)
                .Select(x => new HotSellingProductModel { ProductId = x.Id, BarCode = x.BarCode, Name = x.Name, SubNo = x.SubNo, SalePrice = x.SalePrice, Spec = x.SpecName, Unit = x.UnitName })
                .ToList();
        }

        /// <summary>
        /// 按最近若干天的销售额从服务端取热销商品
        /// </summary>
        private async Task LoadAutoSelling()
        {
            // Cleared in finallyAction whether or not the call succeeds.
            isloadAutoSelling = true;
            // At least one day: 7 asks from the start of the day six days back until now, and 0 or
            // less asks for today only.
            var days = Math.Max(hotSellingProductDays, 1);
            var result = await Invoke(() => new CommonApi().GetAutoHotSellingProducts(DateTime.Today.AddDays(1 - days).ToString("yyyy-MM-dd 00:00:00"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                finallyAction: () => { isloadAutoSelling = false; return Task.CompletedTask; });
            // A failed call keeps the current automatic list.
            if (result != null)
            {
                autoHotSellingData = ToModels((result.ListData ?? new()).Select(x => x.ProductId));
            }
        }

        /// <summary>
        /// 按条码、编码或名称添加自选商品
        /// </summary>
        private async Task AddProduct()
        {
            var text = keyword.Trim();
            // The first match wins; empty text matches no name, only a product whose barcode or
            // number is empty.
            var product = (ProductBusiness.Instance.GetCanSaleProduct() ?? new List<ProductExt>())
                .FirstOrDefault(x => x.BarCode == text || x.No == text || (text.Length > 0 && x.Name?.Contains(text) == true));
            if (product == null)
            {
                await AlertDialog.ShowErrorMessage($"没有找到商品：{text}");
                return;
            }
            // A product already listed is not added twice.
            if (!customerHotSellingData.Exists(x => x.ProductId == product.Id))
            {
                customerHotSellingData.AddRange(ToModels(new[] { product.Id }));
            }
            keyword = "";
        }

        /// <summary>
        /// 移除选中的自选商品
        /// </summary>
        private void RemoveProduct()
        {
            // Removes every row with the chosen product id.
            customerHotSellingData.RemoveAll(x => x.ProductId == currentSelected.ProductId);
            currentSelected = new HotSellingProductModel();
        }

        /// <summary>
        /// 保存：开关与天数存配置，自选（LocalFlag 0）与自动（LocalFlag 1）的商品按顺序存热销表，收银页据此刷新
        /// </summary>
        private async Task Save()
        {
            var ok = await Invoke(async () =>
            {
                await SettingBusiness.Instance.SaveConfig(BusinessDataCache.Cache.BuildConfigValue(BusinessConsts.HOTSELLING_PRODUCT_GROUP, BusinessConsts.HOTSELLING_PRODUCT_ENABLE, hotSellingProductEnableType.ToString()));
                await SettingBusiness.Instance.SaveConfig(BusinessDataCache.Cache.BuildConfigValue(BusinessConsts.HOTSELLING_PRODUCT_GROUP, BusinessConsts.HOTSELLING_PRODUCT_DAYS, hotSellingProductDays.ToString()));
                // OrderNo counts from 1 in each list separately, so both lists reload in their
                // current order.
                var rows = customerHotSellingData.Select((x, i) => new HotSelling { Id = SnowFlakeUtil.GetIdStr(), LocalFlag = 0, ProductId = x.ProductId, OrderNo = i + 1 })
                    .Concat(autoHotSellingData.Select((x, i) => new HotSelling { Id = SnowFlakeUtil.GetIdStr(), LocalFlag = 1, ProductId = x.ProductId, OrderNo = i + 1 }))
                    .ToList();
                // Delete and insert share one transaction, so the table is replaced as a whole.
                await BusinessDataCache.Cache.ExecuteForTran(db =>
                {
                    db.DeleteAll<HotSelling>();
                    db.InsertAll(rows, false);
                });
                // Sent after the rows are written.
                await EventsManager.MsgEvent.Send(BusinessConsts.HOTSELLING_PRODUCT_CHANGE, null);
                return true;
            });
            if (ok)
            {
                await AlertDialog.ShowConfirm("畅销商品设置已保存", "提示", false);
            }
        }

        /// <summary>
        /// 畅销品设置（本地配置 hotSellingProductEnable / hotSellingProductDays）
        /// </summary>
        static class settingModel
        {
            public static class Mem
            {
                public static class CurrentUserInfo
                {
                    /// <summary>
                    /// 0 关闭 1任意商品 2本地商品
                    /// </summary>
                    public static int HotSellingProductEnableType => BusinessDataCache.Cache.GetConfigIntValue(BusinessConsts.HOTSELLING_PRODUCT_ENABLE, 0);
                    /// <summary>
                    /// Each property reads config on every access and defaults to 0.
                    /// </summary>
                    public static int HotSellingProductDays => BusinessDataCache.Cache.GetConfigIntValue(BusinessConsts.HOTSELLING_PRODUCT_DAYS, 0);
                }
            }
        }
    }

}
