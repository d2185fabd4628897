/*
 * Adds or edits one barcode scale and the products sent to it. OnInitializedAsync loads sellable
 * products into saleProductMapping by product id; when EditId is set, LoadScale then reads the
 * scale and its item rows. barCodeItems holds the rows to save and selectedProducts the matching
 * products; AddProduct, ImportAdjustPrice and RemoveProduct keep the two in step by product id.
 * Save validates the name and addresses, writes the scale with all rows through
 * BarcodeScaleBusiness.Save and returns to the scale list.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-barcodescale-detail")]
    [Route("/setting-barcodescale-detail/{EditId}")]
    public partial class BarcodeScaleParameterDetail : BasePage
    {
        #region Fields
        /// <summary>
        /// Empty or missing means a new scale.
        /// </summary>
        [Parameter]
        public String? EditId { get; set; }

        [Inject]

        private NavigationManager navigationManager { get; set; }

        string scaleBrand = "ELA";

        /// <summary>
        /// Default name for a new scale.
        /// </summary>
        String name = "1号条码秤";

        String keywords = "";

        bool enableHotKey = false;

        /// <summary>
        /// When on, AddProduct makes up a steelyard code for products that have none.
        /// </summary>
        bool autoFillSteelyardCode = false;

        bool dowProPromoPrice = false;

        List<ProductExt> selectedProducts = new List<ProductExt>();

        /// <summary>
        /// The product last passed to AddProduct, even if it was already in the list.
        /// </summary>
        ProductExt? currentSelected;

        /// <summary>
        /// Up to three addresses; Ips joins the non-blank ones.
        /// </summary>
        string ip1 = "";
        string ip2 = "";
        string ip3 = "";
        int port = 0;

        /// <summary>
        /// This is nullable, so it must be checked before use when no scale item has been loaded.
        /// </summary>
        BarcodeScaleItem? barcodeScale;

        List<BarcodeScaleItemProduct> barCodeItems = new List<BarcodeScaleItemProduct>();

        /// <summary>
        /// Keys are unique strings, and adding the same key twice throws.
        /// </summary>
        Dictionary<String, ProductExt> saleProductMapping = new Dictionary<string, ProductExt>();


        #endregion

        /// <summary>
        /// 按关键字查到的商品
        /// </summary>
        List<ProductExt> searchProducts = new List<ProductExt>();

        /// <summary>
        /// 连接测试的结果
        /// </summary>
        string testMessage = "";

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Must run before LoadScale, which maps saved rows to products through
            // saleProductMapping.
            LoadProducts();
            if (!string.IsNullOrEmpty(EditId))
            {
                // The not-found exception from LoadScale ends this Invoke call.
                await Invoke(LoadScale);
            }
        }

        /// <summary>
        /// 读取要修改的条码秤及它的商品
        /// </summary>
        private async Task<bool> LoadScale()
        {
            // Throws with a message when no scale has this id.
            barcodeScale = (await BarcodeScaleBusiness.Instance.List()).FirstOrDefault(x => x.Id == EditId) ?? throw MessageException.GetException("条码秤不存在");
            name = barcodeScale.Name;
            scaleBrand = barcodeScale.BrandName;
            enableHotKey = barcodeScale.EnableHotKey == "1";
            // A port that does not parse becomes 0.
            port = barcodeScale.Port.ToInt(0);
            // Empty pieces are dropped, so "a,,b" gives a and b and leaves ip3 empty.
            var ips = barcodeScale.IpAddress.Split(",", StringSplitOptions.RemoveEmptyEntries);
            ip1 = ips.ElementAtOrDefault(0) ?? "";
            ip2 = ips.ElementAtOrDefault(1) ?? "";
            ip3 = ips.ElementAtOrDefault(2) ?? "";
            barCodeItems = await BarcodeScaleBusiness.Instance.ListItems(barcodeScale);
            // Rows whose product is not sellable stay in barCodeItems but get no entry in
            // selectedProducts.
            selectedProducts = barCodeItems.Where(x => saleProductMapping.ContainsKey(x.ProductId)).Select(x => saleProductMapping[x.ProductId]).ToList();
            return true;
        }

        /// <summary>
        /// 可销售的商品（商品缓存还在下载时为空，查询时再取）
        /// </summary>
        private void LoadProducts()
        {
            foreach (var product in ProductBusiness.Instance.GetCanSaleProduct() ?? new List<ProductExt>())
            {
                // TryAdd keeps the first entry for a product id and ignores later ones.
                saleProductMapping.TryAdd(product.Id, product);
            }
        }

        /// <summary>
        /// Trimmed, non-blank addresses in field order, rebuilt on every read.
        /// </summary>
        private List<string> Ips => new[] { ip1, ip2, ip3 }.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()).ToList();

        private void Search()
        {
            // Loads again when the product cache was still empty at page start.
            if (saleProductMapping.Count == 0)
            {
                LoadProducts();
            }
            // A product matches when its name contains the keyword or its barcode, number or
            // steelyard code equals it exactly; an empty keyword matches every name. At most 30
            // results are kept.
            searchProducts = saleProductMapping.Values.Where(x => (x.Name?.Contains(keywords) ?? false) || x.BarCode == keywords || x.No == keywords || x.SteelyardCode == keywords).Take(30).ToList();
        }

        /// <summary>
        /// 加入传秤的商品；自动填写秤码时，没有秤码的商品取现有最大秤码加一
        /// </summary>
        private void AddProduct(ProductExt product)
        {
            currentSelected = product;
            // A product already on the scale is not added again.
            if (barCodeItems.Any(x => x.ProductId == product.Id))
            {
                return;
            }
            var steelyardCode = product.SteelyardCode;
            if (string.IsNullOrWhiteSpace(steelyardCode) && autoFillSteelyardCode)
            {
                // Takes the highest numeric code plus one, padded to four digits: "0007", "0012"
                // and "abc" give "0013", and no rows give "0001"; codes above 9999 keep all their
                // digits.
                steelyardCode = (barCodeItems.Select(x => x.SteelyardCode.ToInt(0)).DefaultIfEmpty(0).Max() + 1).ToString().PadLeft(4, '0');
            }
            selectedProducts.Add(product);
            // ScaleItemId is null for a scale not yet saved, and Save sets it on every row;
            // HandCodeFlag 0 marks a code that was not typed by hand.
            barCodeItems.Add(new BarcodeScaleItemProduct
            {
                Id = SnowFlakeUtil.GetIdStr(), ScaleItemId = barcodeScale?.Id, ProductId = product.Id, SpecId = product.SpecId, Name = product.Name,
                ShortName = product.ShortName, BarCode = product.BarCode, SteelyardCode = steelyardCode, UnitName = product.UnitName,
                WeightWay = product.WeightWay, ValidDays = product.ValidDays, HandCodeFlag = 0,
            });
        }

        /// <summary>
        /// 导入调价单：调价单明细里本机可销售的商品加入传秤的商品
        /// </summary>
        private async Task ImportAdjustPrice()
        {
            // A null result from the dialog is treated as no tickets.
            var tickets = await AlertDialog.ShowDialog<BarcodeScaleImportAdjustPriceDialog, List<AdjustPriceTicketResponse>>(new Components.DialogCompOption { Title = "导入调价单" });
            foreach (var ticket in tickets ?? new List<AdjustPriceTicketResponse>())
            {
                // Reads up to 1000 detail lines per ticket.
                var details = await Invoke(() => new AdjustPriceApi().TicketDetailList(ticket.Id, 1, 1000));
                foreach (var detail in details?.ListData ?? new List<AdjustPriceTicketDetailResponse>())
                {
                    // Only products kept in saleProductMapping can match a detail's spec id.
                    var product = saleProductMapping.Values.FirstOrDefault(x => x.SpecId == detail.SpecId);
                    if (product != null)
                    {
                        // AddProduct skips products already present, so a product that appears in
                        // several tickets is added once.
                        AddProduct(product);
                    }
                }
            }
        }

        private void RemoveProduct(BarcodeScaleItemProduct item)
        {
            barCodeItems.Remove(item);
            // Removes the matching product so selectedProducts stays in step with barCodeItems.
            selectedProducts.RemoveAll(x => x.Id == item.ProductId);
        }

        /// <summary>
        /// 手工改了秤码
        /// </summary>
        private void ChangeSteelyardCode(BarcodeScaleItemProduct item, string code)
        {
            item.SteelyardCode = code;
            // Flags the row as having a hand-set code.
            item.HandCodeFlag = 1;
        }

        /// <summary>
        /// 逐个地址测试连接
        /// </summary>
        private async Task TestConnect()
        {
            var results = new List<string>();
            // Addresses are tried one after another, each waiting for its own result.
            foreach (var ip in Ips)
            {
                var ok = await BarcodeScaleBusiness.TestBarCodeScaleIp(ip, port);
                results.Add($"{ip}:{port} {(ok ? "连接成功" : "连接失败")}");
            }
            // With no addresses, the page shows the prompt to enter one instead of an empty
            // result.
            testMessage = results.Count == 0 ? "请输入IP地址" : string.Join("；", results);
        }

        private async Task Save()
        {
            var saved = await Invoke(async () =>
            {
                // Messages thrown inside Invoke stop the save before anything is written.
                if (string.IsNullOrWhiteSpace(name))
                {
                    throw MessageException.GetException("请输入条码秤名称");
                }
                // Each trimmed address must parse as an IP address.
                if (Ips.Count == 0 || Ips.Any(x => !System.Net.IPAddress.TryParse(x, out _)))
                {
                    throw MessageException.GetException("请输入正确的IP地址");
                }
                // An edit updates the loaded scale object; a new scale starts from a fresh one.
                var item = barcodeScale ?? new BarcodeScaleItem();
                item.Name = name;
                item.BrandName = scaleBrand;
                item.IpAddress = string.Join(",", Ips);
                item.Port = port.ToString();
                item.EnableHotKey = enableHotKey ? "1" : "0";
                // Every row is tied to this scale before the save.
                barCodeItems.ForEach(x => x.ScaleItemId = item.Id);
                await BarcodeScaleBusiness.Instance.Save(item, barCodeItems);
                // Keeps the saved object, so a repeat Save updates it.
                barcodeScale = item;
                return true;
            });
            if (saved)
            {
                navigationManager.NavigateTo("/setting-barcodescale-index");
            }
        }
    }
}
