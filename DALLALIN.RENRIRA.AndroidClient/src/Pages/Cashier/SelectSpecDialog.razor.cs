/*
 * Dialog that lists the specifications of one product and returns a copy of the product set to the
 * chosen one. LoadItems builds a row for each spec not marked deleted and marks the caller's
 * current SpecId. Accept guards against double taps, clones the product, copies the spec's id,
 * code and prices onto the clone, and reports it as Accept or Replace depending on IsModify.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.Dtos;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using BootstrapBlazor.Components;
using Microsoft.Maui.LifecycleEvents;


namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier;

public partial class SelectSpecDialog:BaseDialog<DialogResult>
{
    private bool checkValue = false;
    private string showText;
    protected override bool EnabledShortcutKey => true;
    [Parameter]
    public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

    [Parameter]
    public string SpecId { get; set; }

    [Parameter]
    public ProductExt ProductExt { get; set; }
    [Parameter]
    public bool IsModify { get; set; }

    [Parameter]
    public PriceTypeEnum PriceType { get; set; }
    private Checkbox<bool> chkShowZeroStock;
    List<showItem> showItems=new List<showItem>();
    /// <summary>
    /// _isAcceptIng starts false.
    /// </summary>
    private bool _isAcceptIng;
    /// <summary>
    /// Private object, so no code outside this dialog can take a lock on it.
    /// </summary>
    private object _lock = new object();
  
    /// <summary>
    /// Does nothing with result and completes at once.
    /// </summary>
    public Task OnClose(DialogResult result)
    {
       
        return Task.CompletedTask;
    }
    /// <summary>
    /// One row of the spec list. Price and QuantityShow are strings, kept apart from the decimal
    /// Quantity.
    /// </summary>
    private class showItem
    {
        public ProductSpec Spec { get; set; }
        public string SpecName { get; set; }
        public string Price { get; set; }
        public string QuantityShow { get; set; }
        public decimal Quantity { get; set; }
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // ProductExt must be set before init; the prompt uses its Name.
        showText = $"{ProductExt.Name}：请选择规格";
        LoadItems();
    }

    /// <summary>
    /// 商品的规格（按价格类型显示价格）
    /// </summary>
    private void LoadItems()
    {
        // A null SpecList gives no rows; Price is formatted to two places, so 8.5 shows as "8.50".
        showItems = (ProductExt.SpecList ?? new List<ProductSpec>()).FindAll(x => x.DeleteFlag == 0).Select(x => new showItem()
        {
            Spec = x,
            SpecName = x.Specification,
            Price = x.SalePrice.ToString("0.00"),
            QuantityShow = x.Id == SpecId ? "当前" : string.Empty,
        }).ToList();
    }

    /// <summary>
    /// 选择规格：交回该规格的商品（价格、条码取规格的）
    /// </summary>
    private async Task Accept(showItem item)
    {
        lock (_lock)
        {
            // The check and the set happen under one lock, so of two quick taps only the first
            // goes on to close the dialog.
            if (_isAcceptIng) return;
            _isAcceptIng = true;
        }
        // Cloning keeps the caller's ProductExt unchanged while the spec fields are overwritten on
        // the copy.
        var product = ObjectCopyUtil.DeepCloneByEmit(ProductExt);
        product.SpecId = item.Spec.Id;
        product.SpecName = item.Spec.Specification;
        product.SpecCode = item.Spec.SpecCode;
        product.IsDefault = item.Spec.IsDefault;
        product.SalePrice = item.Spec.SalePrice;
        product.MinPrice = item.Spec.MinPrice;
        product.VipPrice = item.Spec.VipPrice;
        product.PurPrice = item.Spec.PurPrice;
        product.BatchPrice = item.Spec.BatchPrice;
        product.OtherPrice = item.Spec.OtherPrice;
        product.PurchaseSpec = item.Spec.PurchaseSpec;
        // IsModify decides the action: Replace when true, Accept otherwise.
        await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, product, IsModify ? TransparentAction.Replace : TransparentAction.Accept));
        await Close(DialogResult.Yes);
    }
}
