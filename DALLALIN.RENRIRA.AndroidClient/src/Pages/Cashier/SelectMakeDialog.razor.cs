/*
 * Dialog for choosing preparation options for one order line. Init loads make categories and makes
 * from the cache, preselects the makes already on the line, and lists the first category. Toggle
 * changes the choice, and Submit rewrites the line's Flavors from the chosen makes before passing
 * the line to the caller.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.Dtos;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using BootstrapBlazor.Components;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier;

public partial class SelectMakeDialog: BaseDialog<DialogResult>
{
    private string clearKey;
    private string handKey;
    /// <summary>
    /// Returns true so the BaseDialog shortcut key behaviour is on here.
    /// </summary>
    protected override bool EnabledShortcutKey => true;
    [Parameter]
    public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

    /// <summary>
    /// Order line passed in by the caller; null if none is set.
    /// </summary>
    [Parameter]
    public OrderItem OrderItem { get; set; }

    /// <summary>
    /// Starts null, while the two make lists below start empty.
    /// </summary>
    private List<MakeCategory> categoryList;
    private List<MakeInfo>  makes = new();
    private string selectedCategoryId;
    private List<MakeInfo> currentMakeList=new();

    /// <summary>
    /// 已选的做法
    /// </summary>
    private List<MakeInfo> selectedMakes = new();

    protected override void OnInitialized()
    {
        base.OnInitialized();
        categoryList = BusinessDataCache.Cache.MakeCategories ?? new List<MakeCategory>();
        makes = BusinessDataCache.Cache.MakeInfos ?? new List<MakeInfo>();
        // OrderItem must be set before init; a line with no Flavors starts with nothing chosen.
        selectedMakes = makes.FindAll(x => OrderItem.Flavors != null && OrderItem.Flavors.Exists(f => f.MakeId == x.Id));
        // With no categories this passes null, so only makes whose CategoryId is null are listed.
        SelectCategory(categoryList.FirstOrDefault()?.Id);
    }

    private void SelectCategory(string categoryId)
    {
        selectedCategoryId = categoryId;
        currentMakeList = makes.FindAll(x => x.CategoryId == categoryId);
    }

    /// <summary>
    /// 选择做法：单选类别的做法互斥
    /// </summary>
    private void Toggle(MakeInfo make)
    {
        // Both the selected and the listed makes are drawn from makes, so a listed make is the
        // same object as its selected copy and Contains finds it.
        if (selectedMakes.Contains(make))
        {
            selectedMakes.Remove(make);
            return;
        }
        if (make.IsRadio == 1)
        {
            // For a single-choice category every chosen make of that category is dropped first.
            // Example: choosing Medium after Mild in a single-choice category leaves only Medium.
            selectedMakes.RemoveAll(x => x.CategoryId == make.CategoryId);
        }
        selectedMakes.Add(make);
    }

    /// <summary>
    /// 确认：做法作为明细的口味（加价按明细数量）
    /// </summary>
    public override async Task Submit()
    {
        // Flavors is replaced, not merged, and each entry gets a new id; Amount and
        // ReceivableAmount are the make price times the line quantity, so a 2.00 make on a 3-unit
        // line gives 6.00.
        OrderItem.Flavors = selectedMakes.Select(x => new FlavorItem()
        {
            Id = SnowFlakeUtil.GetIdStr(),
            OrderId = OrderItem.OrderId,
            TradeNo = OrderItem.TradeNo,
            ItemId = OrderItem.Id,
            MakeId = x.Id,
            Code = x.Id,
            Name = x.Name,
            Type = x.Type,
            IsRadio = x.IsRadio,
            Price = x.Price,
            SalePrice = x.Price,
            Quantity = OrderItem.Quantity,
            Amount = OrderBusiness.ToRound(x.Price * OrderItem.Quantity),
            ReceivableAmount = OrderBusiness.ToRound(x.Price * OrderItem.Quantity),
        }).ToList();
        // Flavor acts as a 0/1 flag for whether any make is attached.
        OrderItem.Flavor = OrderItem.Flavors.Count > 0 ? 1 : 0;
        OrderItem.FlavorNames = string.Join(",", OrderItem.Flavors.Select(x => x.Name));
        await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, OrderItem));
        await Close(DialogResult.Yes);
    }
}
