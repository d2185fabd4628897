/*
 * Builds stock-summary requests: two fixed-store lookups of warehouse stock by spec, and five
 * paged reports grouped by product, store, brand, category or warehouse. The lookups read store,
 * worker and warehouse from BusinessConsts. Each report instead takes storeId from its caller and
 * always sends isAgg as true. The generic report methods let the caller choose the row type T that
 * the response is typed as.
 */
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness.Apis
{
    /// <summary>
    /// 库存报表类API
    /// </summary>
    public class StockApi : BaseApi
    {
        /// <summary>
        /// 库存 - 计算单品指定所在仓库库存数
        /// </summary>
        public Task<BasePagerResponseData<StockSummaryWarehouse>> StockSummaryWarehouseBySpecId(string specId)
        {
            // Worker and Store are read while the object is built, so if either is null a
            // NullReferenceException is thrown straight from this call, before any task exists.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                workerId = BusinessConsts.Worker.No,
                warehouseId = BusinessConsts.Store.WarehouseId,
                specId = specId,
                pageNumber = 1,
                pageSize = Consts.DEFAULT_PAGESIZE
            };
            return this.Post<BasePagerResponseData<StockSummaryWarehouse>>("stock.summary.warehouse.extend.signSpec", param);
        }

        /// <summary>
        /// 库存 -计算单品指定所在仓库库存数
        /// </summary>
        public Task<BasePagerResponseData<StockSummaryWarehouse>> StockSummaryWarehouseList(string specIds)
        {
            // An ExpandoObject is used instead of an anonymous type so that specIds can be left
            // out of the request entirely; an anonymous type would always carry the property, even
            // as null.
            dynamic param = new ExpandoObject();
            param.storeId = BusinessConsts.StoreId;
            param.workerId = BusinessConsts.Worker.No;
            param.warehouseId = BusinessConsts.Store.WarehouseId;
            // As in the single-spec lookup, only page 1 of Consts.DEFAULT_PAGESIZE rows is asked
            // for; rows beyond that are not fetched.
            param.pageNumber = 1;
            param.pageSize = Consts.DEFAULT_PAGESIZE;
            // Null, empty or whitespace input leaves the property absent. For example, "  " adds
            // nothing, so the request carries only store, worker, warehouse and paging.
            if (!string.IsNullOrWhiteSpace(specIds))
                param.specIds = specIds;
            // Because param is dynamic, this Post call is bound at run time, and its dynamic
            // result is converted to the declared Task type on return; a type mismatch would only
            // show up at run time.
            return Post<BasePagerResponseData<StockSummaryWarehouse>>("stock.summary.warehouse.extend", param);
        }

        /// <summary>
        /// 按商品统计
        /// </summary>
        /// <param name="startInput">期初数</param>
        /// <param name="endInput">期末数</param>
        public async Task<BasePagerResponseData<T>> StockSummaryProduct<T>(string rem, string productName,
            string categoryId, string brandId, string productNo, string subNo, int isNonzero, string startInput, string endInput,
            int pageNumber, int pageSize, string storeId, List<long> productIds = null)
        {
            // productIds is sent under the singular name productId. When it is left at its null
            // default, the property is still present on the object, only with a null value.
            var param = new
            {
                storeId = storeId,
                rem = rem,
                productId = productIds,
                productName = productName,
                categoryId = categoryId,
                brandId = brandId,
                productNo = productNo,
                subNo = subNo,
                isNonzero = isNonzero,
                startInput = startInput,
                endInput = endInput,
                pageNumber = pageNumber,
                pageSize = pageSize,
                isAgg = true
            };
            // This method is async, so an exception from Post is delivered through the returned
            // task, whereas the other report methods return Post's task directly.
            return await this.Post<BasePagerResponseData<T>>("stock.summary.product", param);
        }

        /// <summary>
        /// 按门店统计
        /// </summary>
        public Task<BasePagerResponseData<T>> StockSummaryStore<T>(string rem, string productName, string categoryId, string brandId, string productNo, string subNo,
            int isNonzero, string startInput, string endInput, int pageNumber, int pageSize, string storeId)
        {
            // Uses the same filters as the product report but without a product id list; storeId
            // comes from the caller, not BusinessConsts.
            var param = new
            {
                storeId = storeId,
                rem = rem,
                productName = productName,
                categoryId = categoryId,
                brandId = brandId,
                productNo = productNo,
                subNo = subNo,
                isNonzero = isNonzero,
                startInput = startInput,
                endInput = endInput,
                pageNumber = pageNumber,
                pageSize = pageSize,
                isAgg = true
            };
            return this.Post<BasePagerResponseData<T>>("stock.summary.store", param);
        }

        /// <summary>
        /// 按品牌汇总
        /// </summary>
        public Task<BasePagerResponseData<T>> StockSummaryBrand<T>(string brandId, int isNonzero, string startInput, string endInput, int pageNumber, int pageSize, string storeId)
        {
            // Brand and category reports take only their own id besides the nonzero flag, the
            // input range and paging.
            var param = new
            {
                storeId = storeId,
                brandId = brandId,
                isNonzero = isNonzero,
                startInput = startInput,
                endInput = endInput,
                pageNumber = pageNumber,
                pageSize = pageSize,
                isAgg = true
            };
            return this.Post<BasePagerResponseData<T>>("stock.summary.brand", param);
        }

        /// <summary>
        /// 按类别统计
        /// </summary>
        public Task<BasePagerResponseData<T>> StockSummaryCategory<T>(string categoryId, int isNonzero, string startInput, string endInput, int pageNumber, int pageSize, string storeId)
        {
            // Mirrors the brand request, with categoryId in place of brandId.
            var param = new
            {
                storeId = storeId,
                categoryId = categoryId,
                isNonzero = isNonzero,
                startInput = startInput,
                endInput = endInput,
                pageNumber = pageNumber,
                pageSize = pageSize,
                isAgg = true
            };
            return this.Post<BasePagerResponseData<T>>("stock.summary.category", param);
        }

        /// <summary>
        /// 按仓库统计
        /// </summary>
        public Task<BasePagerResponseData<T>> StockSummaryWarehouse<T>(string warehouseId, string rem, string productName, string categoryId, string brandId,
            string productNo, string subNo, int isNonzero, string startInput, string endInput, int pageNumber, int pageSize, string storeId, List<long> ids = null)
        {
            // This is the only report that also filters by warehouseId; ids, like productIds
            // above, goes out as productId.
            var param = new
            {
                warehouseId = warehouseId,
                storeId = storeId,
                rem = rem,
                productName = productName,
                categoryId = categoryId,
                brandId = brandId,
                productId = ids,
                productNo = productNo,
                subNo = subNo,
                isNonzero = isNonzero,
                startInput = startInput,
                endInput = endInput,
                pageNumber = pageNumber,
                pageSize = pageSize,
                isAgg = true
            };
            return this.Post<BasePagerResponseData<T>>("stock.summary.warehouse", param);
        }
    }
}
