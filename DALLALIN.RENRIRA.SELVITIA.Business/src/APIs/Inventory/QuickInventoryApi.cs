/*
 * Exposes six quick inventory operations (listing, product lookup, submit, fetch, audit and
 * delete), each as a single await on the inherited Post with a fixed method string. Nothing is
 * cached between calls, so every method sends its own request and the class imposes no call order.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.APIs;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using System.Collections.Generic;
using System.Threading.Tasks;




namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs.Inventory
{
    public class QuickInventoryApi : BaseApi
    {

        #region 查看快速盘点列表
        /// <summary>
        /// 查看快速盘点列表
        /// </summary>
        /// <param name="data">请求数据</param>
        /// <returns>快速盘点列表</returns>
        public async Task<PageData<Dictionary<string, object>>> QuickInventoryList(QuickInventoryListRequest data)
        {
            // Like the product query below, this returns rows as string-keyed dictionaries inside
            // a PageData, not as a typed model.
            return await Post<PageData<Dictionary<string, object>>>("quick.inventory.lists", data);
        }
        #endregion
        #region 商品查询，数量合并
        /// <summary>
        /// 商品查询，数量合并
        /// </summary>
        /// <param name="data">请求数据</param>
        /// <returns>商品列表</returns>
        public async Task<PageData<Dictionary<string, object>>> QuickInventoryProductQuery(QuickInventoryProductRequest data)
        {
            return await Post<PageData<Dictionary<string, object>>>("quick.inventory.product.query", data);
        }
        #endregion

        #region 保存快速盘点
        /// <summary>
        /// 保存快速盘点
        /// </summary>
        /// <param name="data">请求数据</param>
        /// <returns>成功标识</returns>
        public async Task<BaseTicketVModel?> QuickInventorySubmit(QuickInventorySubmitRequest data)
        {
            // The declared return type is nullable while Post is asked for a non-nullable
            // BaseTicketVModel, so callers should check the result for null before using it.
            return await Post<BaseTicketVModel>("quick.inventory.submit", data);
        }
        #endregion
        #region 获取快速盘点详情
        /// <summary>
        /// 获取快速盘点详情
        /// </summary>
        /// <param name="id">盘点单ID</param>
        /// <returns>盘点单详情</returns>
        public async Task<QucikInventoryDetailVModel> QuickInventoryGet(long id)
        {
            // Only the id travels in the payload, wrapped in an anonymous object with one
            // property.
            return await Post< QucikInventoryDetailVModel>("quick.inventory.get", new { id = id });
        }
        #endregion
        #region 快速盘点审核
        /// <summary>
        /// 快速盘点审核
        /// </summary>
        /// <param name="id">盘点单ID</param>
        /// <returns>成功标识</returns>
        public async Task QuickInventoryAudit(long id)
        {
            // Audit and delete use the Post overload with no result, so callers get completion of
            // the await and no ticket back.
            await Post("quick.inventory.audit", new { id = id });
        }
        #endregion
        #region 删除盘点单
        /// <summary>
        /// 删除盘点单
        /// </summary>
        /// <param name="id">盘点单ID</param>
        /// <returns>成功标识</returns>
        public async Task QuickInventoryDelete(long id)
        {
            // The id is not checked here, so zero or negative values go to Post unchanged.
            await Post("quick.inventory.delete", new { id = id });
        }
        #endregion 
    }
}
