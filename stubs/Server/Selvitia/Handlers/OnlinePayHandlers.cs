// Stand-in for the backend that can't be had: the SELVITIA online-pay calls (002 OnlinePayApi). It hands out the
// pay provider's parameters, keeps one record per online payment (added before the provider is called), and when
// the client reports the provider's answer it marks the record and, once paid, runs the business the record was
// made for (a member card recharge), once.
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.OnlinePay;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.OnlinePay;
using Newtonsoft.Json;
using VelviNix;

namespace StandIn.Server.Selvitia.Handlers
{
    public static class OnlinePayHandlers
    {
        /// <summary>
        /// busStatus: 0 not run yet, 1 done, 2 refused (busErrMsg says why).
        /// </summary>
        private const int BusDone = 1;
        private const int BusRefused = 2;

        public static void Register(SelvitiaBackend backend)
        {
            backend.Register("get.pay.parameter", call => { call.NeedSession(); return call.Data.payParameter; });
            backend.Register("get.pay.parameter.for.member", call => { call.NeedSession(); return call.Data.memberPayParameter; });
            backend.Register("add.online.pay.record", AddRecord);
            backend.Register("update.online.pay.status", UpdateStatus);
            backend.Register("query.unfinished.online.pay", QueryUnfinished);
        }

        /// <summary>
        /// 新增在线支付记录（处理中）
        /// </summary>
        private static object AddRecord(ApiCall call)
        {
            var session = call.NeedSession();
            var req = call.Body<OnlinePayRequest>();
            var error = req.GetDataErrorMsg();
            if (!string.IsNullOrEmpty(error))
            {
                throw new ApiException(error);
            }
            if (call.Data.onlinePays.Any(o => o.payTradeNo == req.PayTradeNo))
            {
                throw new ApiException($"支付编号[{req.PayTradeNo}]已存在");
            }
            var store = call.Data.Store(session.OprStoreId);
            var record = new OnlinePayVModel
            {
                id = call.Data.NewId(),
                sourceSign = call.Request.sourceSign,
                storeId = session.OprStoreId,
                storeNo = store?.code,
                storeName = store?.name,
                busType = (int)req.BusType,
                busParam = req.BusParam,
                lorratecMerchantCode = req.LORRATECMerchantCode,
                batchId = req.BatchId,
                payTradeNo = req.PayTradeNo,
                authCode = req.AuthCode,
                payBody = req.PayBody,
                orderStatus = (int)OrderStaus.AllPaying,
                payModeNo = "99",
                payModeName = "线上支付",
                payAmount = req.PayAmount,
                createDate = DateTime.Now,
                createUser = call.Data.Worker(session.WorkerId)?.no,
            };
            call.Data.onlinePays.Add(record);
            return record;
        }

        /// <summary>
        /// 更新支付状态：记下支付商的结果；已完成（支付成功）且业务未办时办理业务
        /// </summary>
        private static object UpdateStatus(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<OnlinePayResultVModel>();
            var record = call.Data.onlinePays.FirstOrDefault(o => o.payTradeNo == req.OutTradeNo) ?? throw new ApiException("支付记录不存在");
            if (record.lorratecMerchantCode != req.MerchantCode)
            {
                throw new ApiException("支付商编与支付记录不一致");
            }
            var paid = req.Status == OrderStaus.Confirm;
            if (paid && req.Amount != record.payAmount)
            {
                throw new ApiException($"支付金额不一致：记录{record.payAmount}，实付{req.Amount}");
            }
            if (record.busStatus != BusDone)
            {
                record.orderStatus = (int)req.Status;
                record.thirdTradeNo = req.OrderNo;
                record.payTime = req.PayTime;
                record.modifyDate = DateTime.Now;
            }
            object busResult = null;
            if (paid)
            {
                try
                {
                    busResult = RunBusiness(call, record);
                    record.busStatus = BusDone;
                    record.busErrMsg = null;
                }
                catch (ApiException ex)
                {
                    record.busStatus = BusRefused;
                    record.busErrMsg = ex.Message;
                }
            }
            return new UpdateOnlinePayStatusResponse<object>
            {
                LORRATECMerchantCode = record.lorratecMerchantCode,
                BusType = (PayBusType)record.busType,
                PayTradeNo = record.payTradeNo,
                BusResult = busResult,
                IsPaySuccess = paid,
                PayErrMsg = paid ? null : (string.IsNullOrEmpty(req.ErrMsg) ? "支付未完成" : req.ErrMsg),
                IsBusSuccess = record.busStatus == BusDone,
                BusErrMsg = record.busErrMsg,
                IsFinished = paid || req.Status is OrderStaus.Refusal or OrderStaus.Cancel or OrderStaus.Invalid or OrderStaus.Refund,
            };
        }

        /// <summary>
        /// The business a paid record was made for; a record already done answers its result again.
        /// </summary>
        private static object RunBusiness(ApiCall call, OnlinePayVModel record)
        {
            switch ((PayBusType)record.busType)
            {
                case PayBusType.Recharge:
                    var req = JsonConvert.DeserializeObject<MemberCardRechargeRequest>(record.busParam, call.Backend.JsonSettings);
                    if (record.busStatus == BusDone)
                    {
                        var card = call.Data.memberCards.FirstOrDefault(o => o.cardNo == req.cardNo) ?? throw new ApiException("会员卡不存在");
                        return MemberHandlers.Full(call, call.Data.members.First(o => o.id == card.memberId), card.id);
                    }
                    req.tradeNo = record.payTradeNo;
                    return MemberHandlers.Recharge(call, req);
                default:
                    throw new ApiException("不支持的支付业务");
            }
        }

        /// <summary>
        /// 未完成（业务未办成）的支付记录：按业务类型、批次、单号关键字与创建时间过滤，新的在前
        /// </summary>
        private static object QueryUnfinished(ApiCall call)
        {
            call.NeedSession();
            var req = call.Body<OnlinePayQueryRequest>();
            var rows = call.Data.onlinePays.Where(o => o.busStatus != BusDone && o.busType == (int)req.busType
                && (string.IsNullOrEmpty(req.batchId) || o.batchId == req.batchId)
                && (string.IsNullOrEmpty(req.keyword) || o.payTradeNo.Contains(req.keyword))
                && o.createDate >= req.startTime && (req.endTime <= req.startTime || o.createDate <= req.endTime));
            return MemberHandlers.Page(rows.OrderByDescending(o => o.createDate).Select(o => new OnlinePaySimpleVModel
            {
                id = o.id,
                storeId = o.storeId,
                busType = (PayBusType)o.busType,
                busStatus = o.busStatus,
                busParam = o.busParam,
                lorratecMerchantCode = o.lorratecMerchantCode,
                payTradeNo = o.payTradeNo,
                orderStatus = o.orderStatus,
                payModeNo = o.payModeNo,
                payModeName = o.payModeName,
                payAmount = o.payAmount,
                payTime = o.payTime,
                createDate = o.createDate,
            }), req);
        }
    }
}
