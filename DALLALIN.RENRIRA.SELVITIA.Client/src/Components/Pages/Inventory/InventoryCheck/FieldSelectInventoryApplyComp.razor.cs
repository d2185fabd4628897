/*
 * Field selector whose value is an inventory apply ticket id and whose item is a dictionary
 * holding "id" and "no". The constructor connects the base FieldSelectComp to delegates that show
 * "no" as text, use "id" as the value, open a selection overlay page to change the item, and
 * rebuild an item from an id through InventoryApplyService.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryCheck;

public class FieldSelectInventoryApplyComp : FieldSelectComp<Dictionary<string, object>, long>
{

    [Inject] private InventoryApplyService InventoryApplyService { get; set; } = null!;
    
    /// <summary>
    /// The delegates are assigned in the constructor, so they are in place before any parameters
    /// are set or lifecycle methods run.
    /// </summary>
    public FieldSelectInventoryApplyComp()
    {
        OnGetData = GetData;
        OnGetText = GetText;
        OnGetValue = GetValue;
        OnChangeItem = ChangeItem;
    }

    private async Task<Dictionary<string, object>> ChangeItem(Dictionary<string, object> item)
    {
        // The current item and the Required flag go to the overlay page, and the page's result
        // becomes the new selection.
        var result = await OverlayCompService.ShowPageAsync<SelectInventoryApplyOverlayPage,
            Dictionary<string, object>>(new Dictionary<string, object>()
        {
            ["SelectedItem"] = item,
            ["Required"] = Required,
        });
        return result;
    }
    
    private string GetText(Dictionary<string, object> item)
    {
        return item.GetValueOrDefault("no").ToStr();
    }

    private long GetValue(Dictionary<string, object> item)
    {
        return item.GetValueOrDefault("id").ToLong();
    }
    
    /// <summary>
    /// An id of 0 or less means nothing is selected and returns null without calling the service,
    /// and a missing ticket also gives null.
    /// </summary>
    private async Task<Dictionary<string, object>?> GetData(long checkId)
    {
        if (checkId > 0)
        {
            InventoryCheckApplyVModel ticket = null;
            await InvokeInLoading(async () =>
            {
                ticket = await InventoryApplyService.InventoryApply(checkId);
            }, checkIsInInvoking: false);
            if (ticket is not null)
            {
                return new Dictionary<string, object>()
                {
                    { "id", ticket.id },
                    { "no", ticket.no },
                };
            }
            return null;
        }
        return null;
    }
    
    
}
