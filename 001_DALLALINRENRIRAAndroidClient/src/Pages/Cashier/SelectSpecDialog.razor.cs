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
}
