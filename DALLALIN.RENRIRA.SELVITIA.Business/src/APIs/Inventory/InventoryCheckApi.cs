/*
 * Exposes stock-check operations through the inherited Post, pairing each method with a dotted
 * operation name and a request. Paged queries forward the caller's request object. Check and goods
 * listings return rows as string-keyed dictionaries, while the batch stock query returns typed
 * ProductBatchStockVModel pages. Detail and delete send only an id, and submit returns a
 * BaseTicketVModel. No state is kept between calls.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs.Inventory
{
    /// <summary>
    /// 盘点调用Api
    /// </summary>
    public class InventoryCheckApi : BaseApi
    {
        /// <summary>
        /// 盘点单分页
        /// </summary>
        public async Task<PageData<Dictionary<string, object>>> InventoryCheckLists(InventoryListRequest data)
        {
            // Rows come back as dictionaries, so callers read columns by key, and a misspelt key
            // is not caught at compile time.
            var redata = await Post<PageData<Dictionary<string, object>>>("inventory.check.lists", data);
            return redata;
        }

        /// <summary>
        /// 盘点商品分页
        /// </summary>
        public async Task<PageData<Dictionary<string, object>>> InventoryGoodsLists(InventoryProductRequest data)
        {
            var redata = await Post<PageData<Dictionary<string, object>>>("inventory.goods.lists", data);
            return redata;
        }

        /// <summary>
        /// 获取商品批次库存分页
        /// </summary>
        public async Task<PageData<ProductBatchStockVModel>> GetBatchProductList(BatchProductQueryRequest data)
        {
            var redata = await Post<PageData<ProductBatchStockVModel>>("get.batch.product.list", data);
            return redata;
        }

        /// <summary>
        /// 提交盘库单
        /// </summary>
        public async Task<BaseTicketVModel> InventoryCheckSubmit(InventoryCheckSubmitRequest data)
        {
            var redata = await Post<BaseTicketVModel>("inventory.check.submit", data);
            return redata;
        }

        /// <summary>
        /// 获取盘库单详情
        /// </summary>
        public async Task<InventoryCheckFullTicketVModel> InventoryCheckDetail(long id)
        {
            // new { id } takes its member name from the parameter, so renaming the parameter
            // renames the field the request carries.
            var request = new { id };
            return await Post<InventoryCheckFullTicketVModel>("inventory.check.detail", request);
        }

        /// <summary>
        /// 删除盘点信息
        /// </summary>
        public async Task InventoryCheckDelete(long id)
        {
            var request = new { id };
            await Post("inventory.check.delete", request);
        }
    }
}
