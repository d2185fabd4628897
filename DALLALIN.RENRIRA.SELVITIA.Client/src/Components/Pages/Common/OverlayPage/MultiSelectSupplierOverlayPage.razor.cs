/*
 * Specialises the generic multi-select overlay for suppliers. The constructor sets the title,
 * search hint, fetch callback, "number-name" display text and equality by id. The fetch chooses
 * between BaseDataService's full supplier list and its normal list according to IsAllData.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using Microsoft.AspNetCore.Components.Forms;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;

public class MultiSelectSupplierOverlayPage:MultiSelectOverlayPage<SupplierVModel>
{
    [Inject]
    BaseDataService BaseDataService { get; set; }

    /// <summary>
    /// 是否请求所有供应商（停用的也可以查询到）
    /// </summary>
    [Parameter]
    public bool IsAllData { get; set; }

    public MultiSelectSupplierOverlayPage():base()
    {
        Title = "供应商";
        Placeholder = "请输入供应商编号、名称";
        OnGetData = GetData;
        OnGetDisplayText = GetDisplayText;
        // Compares ids with null-conditional access, so two null items count as equal instead of
        // throwing.
        IsEquals= (x,y) => x?.id == y?.id;
    }

    private string GetDisplayText(SupplierVModel model)
    {
        // Joins number and name with a dash; for example, no S01 with name A shows S01-A.
        return model.no + "-" + model.name;
    }

    private async Task<List<SupplierVModel>> GetData(string keyword)
    {
        if (IsAllData)
        {
            return await BaseDataService.AllSupplierList(new BaseDataRequest { keyword = keyword });
        }

        return await BaseDataService.SupplierList(new BaseDataRequest{keyword=keyword});
    }
}
