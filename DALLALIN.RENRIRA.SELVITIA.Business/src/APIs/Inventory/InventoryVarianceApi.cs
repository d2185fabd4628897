/*
 * Wraps five inventory variance operations as thin async calls to the inherited Post, each pairing
 * a fixed method string with a request payload. The class holds no state and does no checks of its
 * own, so ids and flags reach Post exactly as callers pass them.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.APIs;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Inventory;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;

namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs.Inventory
{
    public class InventoryVarianceApi : BaseApi
    {
        /// <summary>
        /// 盘点差异明细
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<PageData<Dictionary<string, object>>> InventoryVarianceDetail(InventoryVarianceDetailRequest data)
        {
            // The paged result holds each row as a string-keyed dictionary, so callers read
            // columns by key rather than through a typed model.
            return await Post<PageData<Dictionary<string, object>>>("inventory.variance.detail", data);
        }

        /// <summary>
        /// 盘点差异汇总
        /// </summary>
        /// <param name="checkId">盘点单ID</param>
        /// <returns></returns>
        public async Task<InventoryVarianceTotalVModel> InventoryVarianceTotal(long checkId)
        {
            return await Post<InventoryVarianceTotalVModel>("inventory.variance.total", new { checkId = checkId });
        }

        /// <summary>
        /// 选择或取消盘点差异
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task InventoryVarianceSelectOrNot(InventoryVarianceSelectRequest data)
        {
            // Uses the Post overload with no result type, so the caller learns only that the
            // awaited call finished.
            await Post("inventory.variance.selectornot", data);
        }

        /// <summary>
        /// 全选或取消选择盘点差异
        /// </summary>
        /// <param name="checkId"></param>
        /// <param name="selectFlag"></param>
        /// <returns></returns>
        public async Task InventoryVarianceSelectAllOrNot(long checkId, int selectFlag)
        {
            // selectFlag is forwarded as any int with no range check in this method, and it
            // travels with checkId in one anonymous object.
            await Post("inventory.variance.selectallornot", new { checkId = checkId, selectFlag = selectFlag });
        }

        /// <summary>
        /// 盘点差异审核
        /// </summary>
        /// <param name="checkId"></param>
        /// <returns></returns>
        public async Task<BaseTicketVModel> InventoryVarianceAudit(long checkId)
        {
            return await Post<BaseTicketVModel>("inventory.variance.audit", new { checkId = checkId });
        }
    }
}
