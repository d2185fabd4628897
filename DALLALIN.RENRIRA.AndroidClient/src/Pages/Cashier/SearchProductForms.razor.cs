/*
 * A dialog for picking one product. When the parent passes no list, it loads every product the POS
 * can sell. Typing a keyword makes the first match the current item, and Submit passes that
 * product to OnAcceptClick and closes with Yes.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Runtime.CompilerServices;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class SearchProductForm : BaseDialog<DialogResult> ,IDisposable
    {
        [Parameter]public EventCallback<ProductExt?>OnAcceptClick { get;set; }
        /// <summary>
        /// The default empty list means an omitted parameter can be enumerated without a null
        /// check. An explicit null from the parent still replaces it.
        /// </summary>
        [Parameter] public List<ProductExt> ProductList { get; set; } = new List<ProductExt>();
        protected override bool EnabledShortcutKey => true;
        Virtualize<ProductExt> virtualizeComponent;

        string keyword;
       
        ProductExt? currentItem;

        DateTime lastInput;
        bool _scaningFlag = false;

        string _lastInputValue = "";

        /// <summary>
        /// null! only silences the nullable warning. The injector sets this before the component's
        /// lifecycle methods run.
        /// </summary>
        [Inject] BusinessDataService businessDataService { get; set; } = null!;

        /// <summary>
        /// 符合关键字的商品（名称、简称、条码、编码）
        /// </summary>
        private List<ProductExt> Matched => string.IsNullOrWhiteSpace(keyword)
            ? ProductList ?? new List<ProductExt>()
            : (ProductList ?? new List<ProductExt>()).FindAll(x => (x.Name ?? "").Contains(keyword.Trim()) || (x.ShortName ?? "").Contains(keyword.Trim())
                || x.BarCode == keyword.Trim() || x.No == keyword.Trim() || (x.AllCode ?? "").Contains($",{keyword.Trim()},"));

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // An empty list counts the same as none, so the full product list is loaded.
            if (ProductList == null || ProductList.Count == 0)
            {
                ProductList = ProductBusiness.Instance.GetPosCanSaleProduct() ?? new List<ProductExt>();
            }
        }

        private void OnKeyword()
        {
            lastInput = DateTime.Now;
            // The first match becomes the current item; with no match it is null, and Submit then
            // shows an error.
            currentItem = Matched.FirstOrDefault();
        }

        /// <summary>
        /// 确认（回车）：选中的商品
        /// </summary>
        public override async Task Submit()
        {
            if (currentItem == null)
            {
                await AlertDialog.ShowErrorMessage("没有找到商品");
                return;
            }
            await Accept(currentItem);
        }

        private async Task Accept(ProductExt product)
        {
            // The parent's callback is awaited before Close, so it runs while the dialog is still
            // open.
            await OnAcceptClick.InvokeAsync(product);
            await Close(DialogResult.Yes);
        }

        public void Dispose()
        {
        }
    }
}
