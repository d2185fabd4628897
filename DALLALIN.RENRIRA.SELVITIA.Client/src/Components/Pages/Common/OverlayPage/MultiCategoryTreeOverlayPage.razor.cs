/*
 * Makes tree items equal, and hash alike, whenever their categories share an id, so an item
 * rebuilt by a later search matches the earlier item for that category.
 */
using MudBlazor;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;


namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;

public class CategoryTreeItemData : TreeItemData<ProductCategoryVModel>
{
    public override bool Equals(TreeItemData<ProductCategoryVModel>? other)
    {
        // TreeItemData比较的时候，使用Value字段比较
        return this.Value.id == other!.Value.id;
    }

    public override int GetHashCode()
    {
        return this.Value.id.GetHashCode();
    }
}
