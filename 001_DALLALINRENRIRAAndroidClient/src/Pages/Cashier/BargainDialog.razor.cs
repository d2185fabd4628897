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

public class BargainDialog : BaseDialog<DialogResult>
{
    private string? bargainValue;
    
    private PromotionType _source;

    private SelectedItem? selectedType;
    /// <summary>
    /// Each Value is the enum's integer as text, so the selected value must be parsed to int and
    /// cast back to PromotionType. The list order is the display order.
    /// </summary>
    private List<SelectedItem> items = new()
    {
        new SelectedItem { Text = PromotionText.MODEL, Value = ((int)PromotionType.PromotionModel).ToString() },
        new SelectedItem { Text = PromotionText.TRANS, Value = ((int)PromotionType.PromotionTrans).ToString() },
        new SelectedItem { Text = PromotionText.GIFTS, Value = ((int)PromotionType.Gifts).ToString() },
    };

    /// <summary>
    /// Neither field is initialised, so both are null until assigned despite their non-nullable
    /// types.
    /// </summary>
    private BaseParameter selectedReason;
    private List<BaseParameter> resonDataSource;

    private string? spaceKey;
    private string restoreText;
    private ReasonControl reason;

    [Parameter]
    public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

    /// <summary>
    /// Defaults to a new order item so the dialog can render without one passed.
    /// </summary>
    [Parameter]
    public OrderItem orderItem { get; set; } = new();
    /// <summary>
    /// Without an explicit source the dialog treats the change as ControlDiscount.
    /// </summary>
    [Parameter]
    public BargainSource Source { get; set; } = BargainSource.ControlDiscount;

    /// <summary>
    /// Nullable, so code using auth must handle its absence.
    /// </summary>
    [Parameter]
    public AuthVModel? auth { get; set; }
    /// <summary>
    /// Turns on the base dialog's shortcut keys for this dialog.
    /// </summary>
    protected override bool EnabledShortcutKey => true;
}
