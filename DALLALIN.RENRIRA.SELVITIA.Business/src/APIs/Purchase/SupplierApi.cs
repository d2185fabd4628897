/*
 * Queries, reads and saves suppliers through the inherited Post: the query forwards its request,
 * SupplierGet wraps an id, and submit sends the SupplierExtendVModel directly and returns no
 * result.
 */
using System.Threading.Tasks;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;

namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs.Purchase;

public class SupplierApi : BaseApi
{
    public async Task<PageData<SupplierVModel>> QuerySupplierList(SupplierQueryRequest request)
    {
        return await Post<PageData<SupplierVModel>>("query.supplier.list", request);
    }

    public async Task<SupplierExtendVModel> SupplierGet(long id)
    {
        var request = new { id };
        return await Post<SupplierExtendVModel>("supplier.get", request);
    }

    public async Task<bool> SupplierGetNoGeneralSwitch()
    {
        // No request object is sent, and the reply is read as a bool.
        return await Post<bool>("supplier.get.no.general.switch");
    }

    public async Task SupplierSubmit(SupplierExtendVModel data)
    {
        await Post("supplier.submit", data);
    }
}
