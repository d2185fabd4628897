/*
 * New-product dialog for a barcode that is not yet known. On open it fills the pick lists from the
 * business cache and asks the server about the barcode. A null reply or an existing product
 * disables saving; otherwise the name, origin and default category, unit and supplier are
 * prefilled. Submit validates the form, builds a string map of product fields and creates the
 * product through ProductBusiness. It returns the product both to OnAcceptClick and as the dialog
 * result, and isDisabled gates the two steps.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using System.Text.Json.Serialization;

using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Pages;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using SQLite;
using DALLALIN.RENRIRA.AndroidBusiness;
using static SQLite.SQLite3;
using DALLALIN.RENRIRA.AndroidCommon.Helpers;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class ProductCreateNewDialog : BaseDialog<ProductExt>
    {

        string unitId;

        string supplierId;

        /// <summary>
        /// Holds "0", "1" or "2", matching the weightWays list built in OnInitializedAsync; "1" is
        /// the weighed option.
        /// </summary>
        string weightWay;

        TreeData category;

        string barCode;

        string productName;

        string productArea;

        string price;

        string purPrice;

        string memberPrice;

        decimal initStock;

        bool stockFlag;

        int validDays;

        EventCallback<TransparentEventArgs> OnAcceptClickEvent;[Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }

         
        [Parameter] public string inputVal { get; set; }

        List<TreeViewItem<TreeData>> productCategory;

        List<SelectedItem> suppliers;

        List<SelectedItem> units;

        List<SelectedItem> weightWays;
         
        protected override bool EnabledShortcutKey => true;

        /// <summary>
        /// Product returned by CreateNewProduct; null when creation fails.
        /// </summary>
        ProductExt _product;
        string saveAndInsertKey;

        Dictionary<string, string> _productInfoMap;
        Dictionary<string, string> _productDefault;
        /// <summary>
        /// When true, Submit returns at once. It is set by a null or positive barcode check and
        /// while creation runs.
        /// </summary>
        bool isDisabled;
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        /// <summary>
        /// 商品类别
        /// </summary>
        string categoryId;

        List<ProductCategory> categories;

        /// <summary>
        /// 条码检查：已有商品时不能新建；服务端给出条码对应的商品信息与默认值
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            barCode = inputVal;
            categories = BusinessDataCache.Cache.Catgories ?? new List<ProductCategory>();
            units = (BusinessDataCache.Cache.Units ?? new List<ProductUnit>()).Select(x => new SelectedItem(x.Id, x.Name)).ToList();
            suppliers = (BusinessDataCache.Cache.Suppliers ?? new List<Supplier>()).Select(x => new SelectedItem(x.Id, x.Name)).ToList();
            weightWays = new List<SelectedItem>() { new SelectedItem("0", "普通商品"), new SelectedItem("1", "称重计价"), new SelectedItem("2", "计件") };
            weightWay = "0";
            stockFlag = true;
            // A blank barcode skips the server check, which leaves the form empty and saving
            // enabled.
            if (string.IsNullOrWhiteSpace(barCode))
            {
                return;
            }
            var result = await Invoke(() => new CommonApi().SearchNewProduct(barCode));
            if (result == null)
            {
                isDisabled = true;
                return;
            }
            // The exists value goes through Convert.ToBoolean, so the server value must be
            // convertible to bool.
            if (result.TryGetValue("exists", out var exists) && Convert.ToBoolean(exists))
            {
                isDisabled = true;
                await AlertDialog.ShowErrorMessage($"条码[{barCode}]的商品已存在");
                return;
            }
            _productInfoMap = ToMap(result, "productInfo");
            _productDefault = ToMap(result, "productDefault");
            productName = _productInfoMap.GetValueOrDefault("name");
            productArea = _productInfoMap.GetValueOrDefault("productArea");
            // Server defaults win. Otherwise the first cached category, unit and supplier are
            // used, or null when those lists are empty.
            categoryId = _productDefault.GetValueOrDefault("categoryId") ?? categories.FirstOrDefault()?.Id;
            unitId = _productDefault.GetValueOrDefault("unitId") ?? units.FirstOrDefault()?.Value;
            supplierId = _productDefault.GetValueOrDefault("supplierId") ?? suppliers.FirstOrDefault()?.Value;
        }

        /// <summary>
        /// Returns an empty map when the key is missing, its value is null, or the value's text
        /// deserializes to null. Callers can therefore read the map without null checks.
        /// </summary>
        private static Dictionary<string, string> ToMap(Dictionary<string, object> result, string key)
        {
            return result.TryGetValue(key, out var value) && value != null
                ? JsonUtils.Deserialize<Dictionary<string, string>>(value.ToString()) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        /// <summary>
        /// 保存并加入收银：新建商品（服务端），写入本机商品库
        /// </summary>
        public override async Task Submit()
        {
            if (isDisabled) return;
            if (string.IsNullOrWhiteSpace(barCode) || string.IsNullOrWhiteSpace(productName))
            {
                await AlertDialog.ShowErrorMessage("请输入条码与商品名称");
                return;
            }
            if (!decimal.TryParse(price, out var salePrice) || salePrice < 0m)
            {
                await AlertDialog.ShowErrorMessage("请输入正确的售价");
                return;
            }
            // Purchase and member prices are optional, and text that does not parse leaves them at
            // 0.
            decimal.TryParse(purPrice, out var pur);
            decimal.TryParse(memberPrice, out var vip);
            // weightFlag is "1" only for the weighed option, so "0" and "2" both send "0". A
            // member price of 0 or less falls back to the sale price; for example, a sale price of
            // 12.5 with a blank member price sends 12.5.
            var newProduct = new Dictionary<string, string>()
            {
                { "barCode", barCode.Trim() },
                { "name", productName.Trim() },
                { "categoryId", categoryId },
                { "unitId", unitId },
                { "supplierId", supplierId },
                { "weightFlag", weightWay == "1" ? "1" : "0" },
                { "weightWay", weightWay },
                { "productArea", productArea },
                { "salePrice", salePrice.ToString() },
                { "purPrice", pur.ToString() },
                { "vipPrice", (vip > 0m ? vip : salePrice).ToString() },
                { "stockFlag", stockFlag ? "1" : "0" },
                { "initStock", initStock.ToString() },
                { "validDays", validDays.ToString() },
            };
            // Blocks repeated submits while creation runs. It is cleared afterwards, so a null
            // result lets the user submit again.
            isDisabled = true;
            _product = await InvokeInLoading(() => ProductBusiness.Instance.CreateNewProduct(newProduct), "正在新建商品...");
            isDisabled = false;
            if (_product == null)
            {
                // No message is shown here when creation returns null; the dialog stays open.
                return;
            }
            await OnAcceptClickEvent.InvokeAsync(new TransparentEventArgs(this, _product));
            await Close(_product);
        }
    }
}
