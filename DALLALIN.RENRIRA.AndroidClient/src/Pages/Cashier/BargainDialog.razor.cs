/*
 * Sets a manual price on one order line: a new unit price, a discount off the whole line, or a
 * gift at zero. It can also remove that price again. OnInitialized picks the first option, loads
 * the reason list and builds a note of any current bargain. Submit turns the input into a unit
 * price, checks it, makes it the line's manual-price promotion, raises OnAcceptClick and closes.
 * Restore strips the promotions of the three options and raises OnAcceptClick with Replace.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Pages.Cashier.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier;

public partial class BargainDialog : BaseDialog<DialogResult>
{
    private string? bargainValue;
    
    private PromotionType _source;

    private SelectedItem? selectedType;
    /// <summary>
    /// Each Value is the enum's integer as a string, the form that OnInitialized and Restore match
    /// promotion types against.
    /// </summary>
    private List<SelectedItem> items = new()
    {
        new SelectedItem { Text = PromotionText.MODEL, Value = ((int)PromotionType.PromotionModel).ToString() },
        new SelectedItem { Text = PromotionText.TRANS, Value = ((int)PromotionType.PromotionTrans).ToString() },
        new SelectedItem { Text = PromotionText.GIFTS, Value = ((int)PromotionType.Gifts).ToString() },
    };

    private BaseParameter selectedReason;
    private List<BaseParameter> resonDataSource;

    private string? spaceKey;
    private string restoreText;
    private ReasonControl reason;

    [Parameter]
    public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

    [Parameter]
    public OrderItem orderItem { get; set; } = new();
    [Parameter]
    public BargainSource Source { get; set; } = BargainSource.ControlDiscount;

    [Parameter]
    public AuthVModel? auth { get; set; }
    protected override bool EnabledShortcutKey => true;

    protected override void OnInitialized()
    {
        base.OnInitialized();
        selectedType = items[0];
        resonDataSource = BusinessDataCache.Cache.GetDetailReason("bargain_reason");
        var current = orderItem.Promotions?.Find(x => items.Exists(i => i.Value == ((int)x.PromotionType).ToString()));
        // Uses the first promotion whose type is one of the three options, and stays null when
        // there is none.
        restoreText = current == null ? null : $"当前议价 {current.Reason} {current.BargainPrice:0.00}";
    }

    /// <summary>
    /// 确认：改价为新单价，折让为整行减去的金额，赠送为0元
    /// </summary>
    public override async Task Submit()
    {
        _source = (PromotionType)int.Parse(selectedType.Value);
        decimal value = 0m;
        // Gifts need no amount; other types need text that parses to a decimal of zero or more.
        if (_source != PromotionType.Gifts && (!decimal.TryParse(bargainValue, out value) || value < 0m))
        {
            await AlertDialog.ShowErrorMessage("请输入正确的金额");
            return;
        }
        var quantity = orderItem.Quantity - orderItem.RefundQuantity;
        // The result is the new unit price. A discount is spread over the quantity left after
        // refunds and rounded to 4 places: sale price 10, quantity 5 with 1 refunded, discount 8
        // gives 10 - 8/4 = 8. With no quantity left, the sale price stays.
        var price = _source switch
        {
            PromotionType.PromotionModel => value,
            PromotionType.PromotionTrans => quantity == 0m ? orderItem.SalePrice : OrderBusiness.ToRound(orderItem.SalePrice - value / quantity, 4),
            _ => 0m
        };
        // Reached when a discount is larger than the line total: a discount of 50 over 4 units
        // priced 10 gives -2.5.
        if (price < 0m)
        {
            await AlertDialog.ShowErrorMessage("折让金额不能大于商品金额");
            return;
        }
        // Below the minimum price, AlertPriceMsg gets the line sales setting and a message, and a
        // false answer stops the submit.
        if (_source != PromotionType.Gifts && price < orderItem.MinPrice && !await AlertPriceMsg(BusinessDataCache.Cache.GetLineSalesSetting("disallow_sale_price_lt_min_price"), $"议价后单价{price:0.00}低于最低售价{orderItem.MinPrice:0.00}"))
        {
            return;
        }
        var promotion = PromotionBusiness.NewPromotion(orderItem, _source);
        promotion.BargainPrice = price;
        promotion.Reason = selectedReason?.Name ?? selectedType.Text;
        promotion.ModifyUser = auth?.WorkerNo;
        // Promotions whose type is in PromotionEngine.ManualPriceTypes are cleared before the add,
        // so an earlier manual price is replaced, not stacked.
        orderItem.Promotions.RemoveAll(x => PromotionEngine.ManualPriceTypes.Contains(x.PromotionType));
        orderItem.Promotions.Add(promotion);
        await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, orderItem));
        await Close(DialogResult.Yes);
    }

    /// <summary>
    /// 恢复：去掉议价
    /// </summary>
    private async Task Restore()
    {
        orderItem.Promotions.RemoveAll(x => items.Exists(i => i.Value == ((int)x.PromotionType).ToString()));
        await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, orderItem, TransparentAction.Replace));
        await Close(DialogResult.Yes);
    }
}
