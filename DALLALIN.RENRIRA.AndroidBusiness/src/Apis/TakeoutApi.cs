/*
 * Drives the store side of online orders: listing pending and accepted normal orders, group orders
 * and return applications, accepting or refusing orders, dispatching, confirming self pickup,
 * reviewing returns, and reading or setting the store's open flag. Every request carries
 * BusinessConsts.StoreId, and every method returns the inherited Post task unawaited, so request
 * errors reach the caller when it awaits. Refusals and return intake also stamp the POS number,
 * worker number and terminal type from BusinessConsts. Dispatch and self pickup come in normal and
 * group versions that send the same fields to different remote methods.
 */
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness.Apis
{
    /// <summary>
    /// 外卖服务类
    /// </summary>
    public class TakeoutApi : BaseApi
    {
        /// <summary>
        /// 待处理的组合订单列表-小程序 or App下的，关键字搜索
        /// </summary>
        public Task<BasePagerResponseData<GroupbyOrder>> UnDealGroupByOrderList (string keyword,
            int pageNumber, int pageSize)
        {
            // Sends only the keyword and paging, hitting the same remote method as
            // GroupByOrderList, which adds order id, member, status and time filters.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                keyword = keyword,
                pageNumber = pageNumber,
                pageSize = pageSize
            };
            return Post<BasePagerResponseData<GroupbyOrder>>("mall.store.todo.grouporder.list", param);
        }

        /// <summary>
        /// 组合订单列表
        /// </summary>
        public Task<BasePagerResponseData<GroupbyOrder>> GroupByOrderList(string orderId, string memberValue, string keyword, int status, 
            string startTime, string endTime, int pageNumber, int pageSize)
        {
            // memberValue goes out as memberKeyword and orderId as id.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                id = orderId,
                memberKeyword = memberValue,
                startTime = startTime,
                endTime = endTime,
                keyword = keyword,
                pageNumber = pageNumber,
                pageSize = pageSize,
                status = status
            };
            return Post<BasePagerResponseData<GroupbyOrder>>("mall.store.todo.grouporder.list", param);
        }

        /// <summary>
        /// 未处理订单列表-小程序 or App下的，关键字搜索
        /// </summary>
        public Task<BasePagerResponseData<TakeoutOrder>> UnDealTakeoutOrderList (
            string keyword, int pageNumber, int pageSize, string startTime, string endTime)
        {
            // Pending normal orders are filtered by keyword and time range only; no status field
            // is sent.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                keyword = keyword,
                startTime = startTime,
                endTime = endTime,
                pageNumber = pageNumber,
                pageSize = pageSize
            };
            return Post<BasePagerResponseData<TakeoutOrder>>("mall.store.todo.order.list", param);
        }

        /// <summary>
        /// 已被接单的后续流程列表
        /// </summary>
        public Task<BasePagerResponseData<TakeoutOrder>> TakeoutOrderList(string orderId, string memberValue, string keyword, int status,
            string startTime, string endTime, int pageNumber, int pageSize)
        {
            // The shorthand keyword member takes its property name from the parameter. Here the
            // order id is sent as orderId, while TakeoutOrder below sends it as id to the same
            // mall.order.list method.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                keyword,
                orderId = orderId,
                memberKeyword = memberValue,
                startTime = startTime,
                endTime = endTime,
                status = status,
                pageNumber = pageNumber,
                pageSize = pageSize
            };
            return Post<BasePagerResponseData<TakeoutOrder>>("mall.order.list", param);
        }

        /// <summary>
        /// 退货申请单列表
        /// </summary>
        public Task<BasePagerResponseData<TakeoutOrder>> ReturnTakeoutOrderList(string keyword, string startTime, string endTime, int pageNumber, int pageSize)
        {
            // status is fixed at 0, so a caller cannot ask for return applications in any other
            // status.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                keyword = keyword,
                status = 0,
                startTime = startTime,
                endTime = endTime,
                pageNumber = pageNumber,
                pageSize = pageSize
            };
            return Post<BasePagerResponseData<TakeoutOrder>>("mall.order.return.apply.pos.list", param);
        }

        /// <summary>
        /// 退货申请单门店审核
        /// </summary>
        public Task<Dictionary<string,object>> TakeoutOrderReturn(string orderId, int confirmStatus)
        {
            // confirmStatus is forwarded unchanged as the store's review decision.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                id = orderId,
                confirmStatus = confirmStatus
            };
            // The result is an untyped dictionary, so callers read whatever fields the response
            // holds by key.
            return Post<Dictionary<string, object>>("mall.order.return.apply.confirm", param);
        }

        /// <summary>
        /// 退货申请单审核入库
        /// </summary>
        public Task<Dictionary<string, object>> TakeoutOrderReturnApply(string orderId)
        {
            // Besides the order id, the POS number, worker number and current terminal type are
            // attached at call time; if BusinessConsts.Worker is null, this throws
            // NullReferenceException before any request is made.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                id = orderId,
                posNo = BusinessConsts.PosNo,
                workerNo = BusinessConsts.Worker.No,
                terminalTypeCode = BusinessConsts.CurrentTerminalType
            };
            return Post<Dictionary<string, object>>("mall.order.return.apply.agree", param);
        }

        /// <summary>
        /// 接收订单-同意
        /// </summary>
        public Task<Dictionary<string, object>> TakeoutOrderReceive(string orderId)
        {
            // Accepting needs only the order id, unlike a refusal, which also sends the cause and
            // the POS, worker and terminal fields.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                id = orderId
            };
            return Post<Dictionary<string, object>>("mall.order.receive", param);
        }

        /// <summary>
        /// 接收订单-拒绝
        /// </summary>
        public Task<Dictionary<string, object>> TakeoutOrderReject(string orderId, string refuseCause)
        {
            // refuseCause is forwarded unchanged, together with the same POS, worker and terminal
            // fields as return intake.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                id = orderId,
                refuseCause = refuseCause,
                posNo = BusinessConsts.PosNo,
                workerNo = BusinessConsts.Worker.No,
                terminalTypeCode = BusinessConsts.CurrentTerminalType
            };
            return Post<Dictionary<string, object>>("mall.order.refuse", param);
        }

        /// <summary>
        /// 派送取货（组合订单）
        /// </summary>
        public Task<Dictionary<string, object>> GroupbyOrderDispatch(string orderId, string expressName, string expressNo, string deliverWorkerId, string deliverWorkerNo)
        {
            // deliverWorkerNo goes out as deliverNo; the express and worker fields are forwarded
            // as given.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                id = orderId,
                expressName = expressName,
                expressNo = expressNo,
                deliverWorkerId = deliverWorkerId,
                deliverNo = deliverWorkerNo
            };
            return Post<Dictionary<string, object>>("mall.store.grouporder.delivery", param);
        }

        /// <summary>
        /// 派送取货（普通订单）
        /// </summary>
        public Task<Dictionary<string, object>> TakeoutOrderDispatch (string orderId, string expressName, string expressNo, string deliverWorkerId, string deliverWorkerNo)
        {
            // Sends the same fields as GroupbyOrderDispatch, but to the normal-order delivery
            // method.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                id = orderId,
                expressName = expressName,
                expressNo = expressNo,
                deliverWorkerId = deliverWorkerId,
                deliverNo = deliverWorkerNo
            };
            return Post<Dictionary<string, object>>("mall.order.delivery", param);
        }

        /// <summary>
        /// 自提确认提货-普通订单
        /// </summary>
        /// <param name="orderId">外卖订单ID</param>
        /// <param name="memberId">会员ID，可以为空</param>
        /// <param name="receiptCode">自提码，核销提货码</param>
        public Task<Dictionary<string, object>> TakeoutOrderReceiptBySelf(string orderId, string memberId, string receiptCode)
        {
            // The three values are forwarded unchanged; the same shape goes to the group-order
            // method in GroupbyOrderReceiptBySelf.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                id = orderId,
                memberId = memberId,
                receiptCode = receiptCode
            };
            return Post<Dictionary<string, object>>("mall.store.order.confirm.receipt", param);
        }

        /// <summary>
        /// 自提确认提货-组合订单
        /// </summary>
        /// <param name="orderId">外卖订单ID</param>
        /// <param name="memberId">会员ID，可以为空</param>
        /// <param name="receiptCode">自提码，核销提货码</param>
        public Task<Dictionary<string, object>> GroupbyOrderReceiptBySelf(string orderId, string memberId, string receiptCode)
        {
            // Mirrors TakeoutOrderReceiptBySelf; only the remote method name differs.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                id = orderId,
                memberId = memberId,
                receiptCode = receiptCode
            };
            return Post<Dictionary<string, object>>("mall.store.grouporder.confirm.receipt", param);
        }

        /// <summary>
        /// 单店营业状态
        /// </summary>
        public Task<BasePagerResponseData<StoreInfo>> WeiDianPoiInfo()
        {
            // Asks store.list for page 1 with a size of 1, so at most one store row comes back.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                pageNumber = 1,
                pageSize = 1,
            };
            return Post<BasePagerResponseData<StoreInfo>>("store.list", param);
        }

        /// <summary>
        /// 单店营业状态
        /// </summary>
        public Task<StoreInfo> WeiDianPoiUpdate(int mallBusinessFlag)
        {
            // workerId here comes from BusinessConsts.WorkerNo, not Worker.No as in
            // TakeoutOrderReturnApply and TakeoutOrderReject; mallBusinessFlag is forwarded
            // unchanged.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                workerId = BusinessConsts.WorkerNo,
                mallBusinessFlag = mallBusinessFlag,
            };
            // The response is typed as a single StoreInfo rather than a pager.
            return Post<StoreInfo>("mall.store.setBusiness", param);
        }

        /// <summary>
        /// 订单详情
        /// </summary>
        /// <param name="orderId">外卖订单ID</param>
        public Task<BasePagerResponseData<TakeoutOrder>> TakeoutOrder(string orderId)
        {
            // Fetches one order by calling mall.order.list with id and a page size of 1, so the
            // result is a pager holding at most one order.
            var param = new
            {
                storeId = BusinessConsts.StoreId,
                id = orderId,
                pageNumber = 1,
                pageSize = 1
            };
            return Post<BasePagerResponseData<TakeoutOrder>>("mall.order.list", param);
        }
    }
}
