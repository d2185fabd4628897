/*
 * Wraps inventory apply operations as named calls to the inherited Post. Each method passes Post a
 * dotted operation name and a request, and returns what Post yields typed as the method's result.
 * Listing and adding forward the caller's request object unchanged, while the id-based calls wrap
 * a single check id in an anonymous object. The class keeps no state of its own, so its methods do
 * not depend on call order.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs.Inventory
{
    public class InventoryApplyApi : BaseApi
    {
        public async Task<PageData<Dictionary<string, object>>> InventoryApplyLists(InventoryListRequest data)
        {
            var redata = await Post<PageData<Dictionary<string, object>>>("inventory.apply.lists", data);
            return redata;
        }

        public async Task<BaseTicketVModel> InventoryApplyAdd(InventoryApplyAddRequest data)
        {
            var redata = await Post<BaseTicketVModel>("inventory.apply.add", data);
            return redata;
        }

        public async Task<Dictionary<string, object>> InventoryApplyType(long checkId)
        {
            // The member is named id explicitly rather than taking the parameter name checkId, and
            // the later id-based methods build the same shape.
            var request = new { id = checkId };
            return await Post<Dictionary<string, object>>("inventory.apply.type", request);
        }

        public async Task<InventoryCheckApplyVModel> InventoryApply(long checkId)
        {
            var request = new { id = checkId };
            return await Post<InventoryCheckApplyVModel>("inventory.apply", request);
        }

        public async Task<InventoryCheckApplyExtendVModel> InventoryApplyExtend(long checkId)
        {
            var request = new { id = checkId };
            return await Post<InventoryCheckApplyExtendVModel>("inventory.apply.extend", request);
        }

        public async Task InventoryApplyDelete(long checkId)
        {
            var request = new { id = checkId };
            await Post("inventory.apply.delete", request);
        }
    }
}
