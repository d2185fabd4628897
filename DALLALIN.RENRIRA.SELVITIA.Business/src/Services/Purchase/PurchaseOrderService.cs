/*
 * Purchase-order service that forwards list, lookup, settings, goods-list, audit, delete and stop
 * calls to the injected PurchaseOrderApi and returns its results unchanged. Only submission adds
 * logic. It checks the header and rows, turns each loosely typed dictionary row into a detail
 * model, and stamps a source marker and the logged-in worker's number on the header. It then sums
 * the line amounts into totalAmount and sends header and details to the API together. Detail rows
 * copy the store and ticket identifiers from the header, so those must already be set on the
 * ticket passed in.
 */
using DALLALIN.RENRIRA.SELVITIA.Business.APIs.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Purchase;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Purchase;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services.Purchase
{
    /// <summary>
    /// 采购订单服务
    /// </summary>
    public class PurchaseOrderService : BaseService
    {
        /// <summary>
        /// The injected API is used by every method below; the service holds no other state.
        /// </summary>
        private readonly PurchaseOrderApi _api;
        public PurchaseOrderService(PurchaseOrderApi api)
        {
            _api = api;
        }

        /// <summary>
        /// 采购订单列表
        /// </summary>
        public async Task<PageData<PurchaseOrderExtendVModel>> PurchaseOrderList(PurchaseTicketQueryRequest request)
        {
            // Awaits and returns the API's page of orders without changing it.
            return await _api.PurchaseOrderList(request);
        }

        /// <summary>
        /// 采购订单列表
        /// </summary>
        public async Task<PageData<PurchaseOrderExtendVModel>> PurchaseOrderListReference(PurchaseTicketQueryRequest request)
        {
            // Same pass-through as PurchaseOrderList, but uses the API's reference-list call.
            return await _api.PurchaseOrderListReference(request);
        }

        /// <summary>
        /// 创建采购订单
        /// </summary>
        public async Task<BaseTicketVModel> PurchaseOrderSubmit(PurchaseOrderVModel ticket, List<Dictionary<string, object>> items)
        {
            // Each condition is evaluated as an argument before ThrowMsgExIF runs, so the null
            // check on ticket has to stay ahead of the checks that read ticket's fields.
            ThrowMsgExIF(ticket == null, "采购订单不能为空");
            ThrowMsgExIF(items.IsNullOrEmpty(), "采购订单明细不能为空");
            // A supplierId or warehouseId of 0 counts as not chosen.
            ThrowMsgExIF(ticket.supplierId == 0, "供应商不能为空");
            ThrowMsgExIF(ticket.warehouseId == 0, "订货仓库不能为空");
            // Details are built before the header is changed, from the storeId, storeNo, id and no
            // the caller already set on ticket.
            var details = BuildDetails(ticket, items);
            ticket.sourceSign = "selvitia_android";
            // Reads the worker number from BusinessConsts.LoginUser, so a login must have filled
            // it before submission.
            ticket.purchaseUser = BusinessConsts.LoginUser.Worker.no;
            //一键添加是从采购管理、调拨管理查询到的商品列表（根据供应商品），需要计算单据总金额
            ticket.totalAmount = details.Sum(x => x.amount);
            // Header and detail list go to the API in one call; its returned ticket is passed
            // straight back.
            return await _api.PurchaseOrderSubmit(ticket, details);
        }

        /// <summary>
        /// 构建采购订单明细
        /// </summary>
        private List<PurchaseOrderDetailVModel> BuildDetails(
            PurchaseOrderVModel ticket,
            List<Dictionary<string, object>> items)
        {
            List<PurchaseOrderDetailVModel> details = new();
            // Produces one detail per dictionary, in input order; an empty list was already
            // rejected by the caller.
            foreach (var o in items)
            {
                // Most keys are taken with nameof, so the dictionary key must match the property
                // name exactly. The exceptions are productNo, read from "barCode", and
                // productName, read from "name".
                PurchaseOrderDetailVModel detail = new()
                {
                    storeId = ticket.storeId,
                    storeNo = ticket.storeNo,
                    ticketId = ticket.id,
                    ticketNo = ticket.no,
                    productId = o.GetValueOrDefault(nameof(PurchaseOrderDetailVModel.productId)).ToLong(),
                    productNo = o.GetValueOrDefault("barCode").ToStr(),
                    productName = o.GetValueOrDefault("name").ToStr(),
                    specId = o.GetValueOrDefault(nameof(PurchaseOrderDetailVModel.specId)).ToLong(),
                    specName = o.GetValueOrDefault(nameof(PurchaseOrderDetailVModel.specName)).ToStr(),
                    unitId = o.GetValueOrDefault(nameof(PurchaseOrderDetailVModel.unitId)).ToLong(),
                    unitName = o.GetValueOrDefault(nameof(PurchaseOrderDetailVModel.unitName)).ToStr(),
                    qty = o.GetValueOrDefault(nameof(PurchaseOrderDetailVModel.qty)).ToDecimal(),
                    quantity = o.GetValueOrDefault(nameof(PurchaseOrderDetailVModel.quantity)).ToDecimal(),
                    price = o.GetValueOrDefault(nameof(PurchaseOrderDetailVModel.price)).ToDecimal(),
                    description = o.GetValueOrDefault(nameof(PurchaseOrderDetailVModel.description)).ToStr()
                };
                // The line amount uses quantity, not qty, times price through
                // MathUtil.Multiply2Fix. For example, quantity 3 and price 2.50 gives 7.50 before
                // any fixing. These amounts are what PurchaseOrderSubmit adds up into totalAmount.
                detail.amount = MathUtil.Multiply2Fix(detail.quantity, detail.price);
                details.Add(detail);
            }
            return details;
        }


        /// <summary>
        /// 采购订单明细
        /// </summary>
        public async Task<PurchaseOrderFullVModel> PurchaseOrderFullGet(long id)
        {
            // Returns the API's full order model for this id unchanged.
            return await _api.PurchaseOrderFullGet(id);
        }

        /// <summary>
        /// 采购订单数据
        /// </summary>
        public async Task<PurchaseOrderExtendVModel> PurchaseOrderGetExtend(long id)
        {
            return await _api.PurchaseOrderGetExtend(id);
        }

        /// <summary>
        /// 采购订单详情列表
        /// </summary>
        public async Task<List<PurchaseOrderDetailExtendVModel>> PurchaseOrderGetDetailExtend(long id)
        {
            return await _api.PurchaseOrderGetDetailExtend(id);
        }

        /// <summary>
        /// 采购订单模块设置
        /// </summary>
        public async Task<PurchaseSettingVModel> PurchaseSetting()
        {
            return await _api.PurchaseSetting();
        }

        /// <summary>
        /// 批量构建采购订单
        /// </summary>
        public async Task<PageData<Dictionary<string, object>>> PurchaseGoodsList(
            PurchaseGoodsListRequest request)
        {
            // Returns goods rows as dictionaries, the same shape PurchaseOrderSubmit later reads
            // back through BuildDetails.
            return await _api.PurchaseGoodsList(request);
        }

        /// <summary>
        /// 订货提示SpecId列表
        /// </summary>
        public async Task<List<long>> GetOrderTipSpecIds(long exceptTicketId = 0)
        {
            // exceptTicketId defaults to 0 and is passed through unchanged.
            return await _api.GetOrderTipSpecIds(exceptTicketId);
        }

        /// <summary>
        /// 采购订单审批
        /// </summary>
        public async Task PurchaseOrderAudit(long id)
        {
            // Returns no result; any failure comes from the awaited API call.
            await _api.PurchaseOrderAudit(id);
        }

        /// <summary>
        /// 采购订单删除
        /// </summary>
        public async Task PurchaseOrderDelete(long id)
        {
            // Same pass-through pattern as audit, for deletion.
            await _api.PurchaseOrderDelete(id);
        }

        /// <summary>
        /// 采购订单终止
        /// </summary>
        public async Task PurchaseOrderStop(long id)
        {
            // Same pass-through pattern as audit, for stopping an order.
            await _api.PurchaseOrderStop(id);
        }

    }
}
