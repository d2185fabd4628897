// Stand-in for the backend that can't be had: what the POS checkout and refund ask of the member platform (MemberApi):
// member card pay (balance and password), point pay, small change (pay, keep the change, refund), the small recharge
// offered when the card balance falls short, gift card pay, electronic coupons (query, charge-off) and the refund of each
// pay. Each works on the seed members, gift cards and coupons; balances change and are read back. Amounts of the trade,
// point and gift card calls are in fen, as the client sends them; the small change calls are in yuan.
// GET /admin/pos/orders answers the sales orders the POS uploaded.
using System.Web;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.Server.Pos.Handlers
{
    /// <summary>
    /// 一笔结账交易：会员卡、积分、零钱或礼品卡的支付，及其已退的金额与积分
    /// </summary>
    public class PosTrade
    {
        public string kind { get; set; }
        public string tradeNo { get; set; }
        public string voucherNo { get; set; }
        public string memberId { get; set; }
        public string cardNo { get; set; }
        public decimal amount { get; set; }
        public decimal point { get; set; }
        public decimal refundedAmount { get; set; }
        public decimal refundedPoint { get; set; }
        public string time { get; set; }
    }

    public static class PosCheckoutHandlers
    {
        private const string KindCard = "card", KindPoint = "point", KindChange = "change", KindGift = "gift";

        public static void Register(PosBackend backend)
        {
            backend.Register("member.trade.pay.check", call => CardPay(call, true));
            backend.Register("member.trade.pay", call => CardPay(call, false));
            backend.Register("member.trade.query", CardTradeQuery);
            backend.Register("member.trade.refund", CardRefund);
            backend.Register("member.point.pay.check", call => PointPay(call, true));
            backend.Register("member.point.pay", call => PointPay(call, false));
            backend.Register("member.point.pay.refund", PointRefund);
            backend.Register("member.change.amount.pay", call => ChangeAmount(call, -1));
            backend.Register("member.change.amount.save", call => ChangeAmount(call, 1));
            backend.Register("member.change.amount.refund", ChangeRefund);
            backend.Register("member.small.recharge.marketing.query", SmallRechargeQuery);
            backend.Register("member.small.recharge", PosMemberHandlers.Recharge);
            backend.Register("giftcard.trade.pay.check", call => GiftCardPay(call, true));
            backend.Register("giftcard.trade.pay", call => GiftCardPay(call, false));
            backend.Register("giftcard.trade.refund", GiftCardRefund);
            backend.Register("member.elecCoupon.newQuery", CouponQuery);
            backend.Register("order.elecCoupon.check.extend", CouponChargeOff);
        }

        /// <summary>
        /// GET /admin/pos/orders：POS 上传的销售单与退货单（交易号、原单号、状态、金额、支付）
        /// </summary>
        public static void MapAdmin(IEndpointRouteBuilder app, PosBackend backend)
        {
            app.MapGet("/admin/pos/orders", () =>
            {
                lock (backend.SyncRoot)
                {
                    var orders = backend.Data.Orders.Values.Select(o => new
                    {
                        o.ServerId,
                        o.Time,
                        tradeNo = o.Body["tradeNo"]?.ToString(),
                        orgTradeNo = o.Body["orgTradeNo"]?.ToString(),
                        orderStatus = o.Body["orderStatus"]?.ToString(),
                        receivableAmount = o.Body["receivableAmount"]?.ToString(),
                        paidAmount = o.Body["paidAmount"]?.ToString(),
                        changeAmount = o.Body["changeAmount"]?.ToString(),
                        malingAmount = o.Body["malingAmount"]?.ToString(),
                        memberNo = o.Body["memberNo"]?.ToString(),
                        items = (o.Body["items"] as JArray)?.Select(i => $"{i["productName"]} x{i["quantity"]} = {i["totalReceivableAmount"]}"),
                        pays = (o.Body["pays"] as JArray)?.Select(p => $"{p["name"]} {p["paidAmount"]}"),
                    }).ToList();
                    return Results.Text(JsonConvert.SerializeObject(orders, Formatting.Indented), "application/json; charset=utf-8");
                }
            });
        }

        private static decimal Yuan(PosCall call, string fenName) => PosMemberHandlers.Dec(call, fenName) / 100m;

        private static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        private static PosTrade Record(PosCall call, string kind, string memberId, string cardNo, decimal amount, decimal point)
        {
            var trade = new PosTrade
            {
                kind = kind,
                tradeNo = call.Str("tradeNo"),
                voucherNo = PosMemberHandlers.TradeNo(call, "V"),
                memberId = memberId,
                cardNo = cardNo,
                amount = amount,
                point = point,
                time = Now(),
            };
            call.Data.member.Trades.Add(trade);
            return trade;
        }

        /// <summary>
        /// 退款：按交易号（或凭证号）找同类的交易，依次退回未退的部分；退的超过可退的时拒绝
        /// </summary>
        private static List<(PosTrade trade, decimal amount)> Refund(PosCall call, string kind, decimal amount)
        {
            var voucherNo = call.Str("voucherNo");
            var trades = call.Data.member.Trades.Where(o => o.kind == kind
                && (o.tradeNo == call.Str("tradeNo") || (!string.IsNullOrEmpty(voucherNo) && o.voucherNo == voucherNo))).ToList();
            if (trades.Count == 0) throw new PosApiException("原交易不存在");
            if (amount <= 0) throw new PosApiException("退款金额必须大于0");
            if (trades.Sum(o => o.amount - o.refundedAmount) < amount)
            {
                throw new PosApiException($"退款金额大于可退金额：{trades.Sum(o => o.amount - o.refundedAmount)}");
            }
            var parts = new List<(PosTrade, decimal)>();
            foreach (var trade in trades)
            {
                var part = Math.Min(amount, trade.amount - trade.refundedAmount);
                if (part <= 0) continue;
                trade.refundedAmount += part;
                amount -= part;
                parts.Add((trade, part));
            }
            return parts;
        }

        #region 会员卡

        /// <summary>
        /// 会员卡支付（校验）：卡要正常，会员与卡相符，要密码时密码要对，卡余额够；支付从卡余额扣
        /// </summary>
        private static object CardPay(PosCall call, bool isCheck)
        {
            var (member, card) = PosMemberHandlers.ActiveCard(call, call.Str("cardNo"));
            if (!string.IsNullOrEmpty(call.Str("memberId")) && call.Str("memberId") != member.Id) throw new PosApiException("会员卡不属于该会员");
            if (call.Int("isNoPwd") != 1)
            {
                PosMemberHandlers.CheckPassword(call, member, HttpUtility.UrlDecode(call.Str("passwd") ?? string.Empty));
            }
            var amount = Yuan(call, "totalAmount");
            if (amount <= 0) throw new PosApiException("支付金额必须大于0");
            if (card.TotalAmount < amount) throw new PosApiException($"卡余额不足：{card.TotalAmount:0.00}");
            var response = new MemberTradePayResponse
            {
                TradeNo = call.Str("tradeNo"),
                MemberId = member.Id,
                MemberNo = member.No,
                Name = member.Name,
                Mobile = member.Mobile,
                CardNo = card.CardNo,
                CardFaceNo = card.CardFaceNo,
                TotalAmount = amount,
                PreAmount = card.TotalAmount,
                AftAmount = card.TotalAmount - amount,
                PrePoint = member.Point,
                AftPoint = member.Point,
                PayTime = Now(),
            };
            if (!isCheck)
            {
                card.TotalAmount -= amount;
                PosMemberHandlers.SumAmount(member);
                response.VoucherNo = Record(call, KindCard, member.Id, card.CardNo, amount, 0).voucherNo;
            }
            return response;
        }

        private static object CardTradeQuery(PosCall call)
        {
            var trade = call.Data.member.Trades.FirstOrDefault(o => o.kind == KindCard && (o.voucherNo == call.Str("voucherNo") || o.tradeNo == call.Str("tradeNo")))
                ?? throw new PosApiException("交易不存在");
            var (member, card) = PosMemberHandlers.Card(call, trade.cardNo);
            return new MemberTradePayResponse
            {
                TradeNo = trade.tradeNo,
                VoucherNo = trade.voucherNo,
                MemberId = member.Id,
                MemberNo = member.No,
                Name = member.Name,
                CardNo = card.CardNo,
                TotalAmount = trade.amount - trade.refundedAmount,
                AftAmount = card.TotalAmount,
                PayTime = trade.time,
            };
        }

        /// <summary>
        /// 会员卡退款：退回原交易的卡
        /// </summary>
        private static object CardRefund(PosCall call)
        {
            var parts = Refund(call, KindCard, Yuan(call, "totalAmount"));
            MemberCard card = null;
            Member member = null;
            foreach (var (trade, amount) in parts)
            {
                (member, card) = PosMemberHandlers.Card(call, trade.cardNo);
                card.TotalAmount += amount;
                PosMemberHandlers.SumAmount(member);
            }
            return new MemberTradeRefundResponse
            {
                RefundTradeNo = call.Str("refundTradeNo"),
                VoucherNo = PosMemberHandlers.TradeNo(call, "RV"),
                RefundAmount = parts.Sum(o => o.amount),
                AftAmount = card.TotalAmount,
                AftPoint = member.Point,
            };
        }

        #endregion

        #region 积分

        /// <summary>
        /// 积分支付（校验）：积分要够，抵扣金额按积分兑换比例（多少积分兑1元）
        /// </summary>
        private static object PointPay(PosCall call, bool isCheck)
        {
            var member = PosMemberHandlers.Member(call, call.Str("memberId"));
            if (call.Int("isNoPwd") != 1)
            {
                PosMemberHandlers.CheckPassword(call, member, call.Str("passwd"));
            }
            var amount = Yuan(call, "totalAmount");
            var point = PosMemberHandlers.Dec(call, "pointValue");
            if (amount <= 0 || point <= 0) throw new PosApiException("抵扣金额与积分必须大于0");
            if (member.Point < point) throw new PosApiException($"积分不足：{member.Point:0}");
            var rate = PosMemberHandlers.ExchangeRate(call);
            if (point != Math.Ceiling(amount * rate)) throw new PosApiException($"积分与抵扣金额不符：{rate}积分抵1元");
            var response = new MemberPointPayResponse
            {
                TradeNo = call.Str("tradeNo"),
                CardNo = call.Str("cardNo"),
                Point = point,
                Amount = amount,
                PrePoint = member.Point,
                AftPoint = member.Point - point,
            };
            if (!isCheck)
            {
                member.Point -= point;
                response.VoucherNo = Record(call, KindPoint, member.Id, call.Str("cardNo"), amount, point).voucherNo;
            }
            return response;
        }

        /// <summary>
        /// 积分支付退款：按退的金额退回相应的积分
        /// </summary>
        private static object PointRefund(PosCall call)
        {
            var parts = Refund(call, KindPoint, Yuan(call, "totalAmount"));
            decimal refundPoint = 0;
            Member member = null;
            foreach (var (trade, amount) in parts)
            {
                member = PosMemberHandlers.Member(call, trade.memberId);
                var point = trade.refundedAmount >= trade.amount ? trade.point - trade.refundedPoint : Math.Round(trade.point * amount / trade.amount);
                trade.refundedPoint += point;
                member.Point += point;
                refundPoint += point;
            }
            return new MemberPointPayRefundResponse
            {
                RefundTradeNo = call.Str("refundTradeNo"),
                VoucherNo = PosMemberHandlers.TradeNo(call, "RV"),
                RefundPoint = refundPoint,
                AftPoint = member.Point,
            };
        }

        #endregion

        #region 零钱

        /// <summary>
        /// 零钱：sign -1 用零钱支付（零钱要够），1 把找零存为零钱
        /// </summary>
        private static object ChangeAmount(PosCall call, int sign)
        {
            var member = PosMemberHandlers.Member(call, call.Str("memberId"));
            var amount = PosMemberHandlers.Dec(call, "changeAmount");
            if (amount <= 0) throw new PosApiException("零钱金额必须大于0");
            if (sign < 0 && member.SmallChangeAmount < amount) throw new PosApiException($"零钱不足：{member.SmallChangeAmount:0.00}");
            var pre = member.SmallChangeAmount;
            member.SmallChangeAmount += sign * amount;
            var trade = Record(call, sign < 0 ? KindChange : "changeSave", member.Id, null, amount, 0);
            return new MemberSmallChangePayResponse
            {
                TradeNo = trade.tradeNo,
                VoucherNo = trade.voucherNo,
                MemberId = member.Id,
                ChangeAmount = amount,
                PreAmount = pre,
                AftAmount = member.SmallChangeAmount,
            };
        }

        /// <summary>
        /// 零钱支付退款：退回原交易（凭证号）的零钱
        /// </summary>
        private static object ChangeRefund(PosCall call)
        {
            var amount = PosMemberHandlers.Dec(call, "refundChangeAmount");
            var parts = Refund(call, KindChange, amount);
            var member = PosMemberHandlers.Member(call, parts[0].trade.memberId);
            member.SmallChangeAmount += amount;
            return new MemberSmallChangeRefundResponse
            {
                VoucherNo = PosMemberHandlers.TradeNo(call, "RV"),
                RefundAmount = amount,
                AftAmount = member.SmallChangeAmount,
            };
        }

        #endregion

        #region 小额充值

        /// <summary>
        /// 卡余额不够本单时可选的充值：充值方案里补得足差额的各档（充值金额与赠送金额）
        /// </summary>
        private static object SmallRechargeQuery(PosCall call)
        {
            var (_, card) = PosMemberHandlers.ActiveCard(call, call.Str("cardNo"));
            var shortAmount = Math.Max(PosMemberHandlers.Dec(call, "receivableAmount") - card.TotalAmount, 0);
            var list = call.Data.member.rechargeSchemes
                .SelectMany(s => (s.detailList ?? []).Where(d => d.startAmount >= shortAmount && d.startAmount >= s.minAmount && (s.maxAmount <= 0 || d.startAmount <= s.maxAmount))
                    .Select(d => new MemberSmallRecharge
                    {
                        SchemeId = s.id,
                        SchemeDetailId = d.startAmount.ToString("0.##"),
                        Name = $"充{d.startAmount:0.##}送{d.giftAmountValue:0.##}",
                        RechargeAmount = d.startAmount,
                        GiftAmount = d.giftAmountValue,
                    }))
                .OrderBy(o => o.RechargeAmount).ToList();
            return new MemberSmallRechargeResponse { ShortAmount = shortAmount, list = list };
        }

        #endregion

        #region 礼品卡

        /// <summary>
        /// 礼品卡支付（校验）：卡要已激活、未过期，余额够；支付从卡余额扣
        /// </summary>
        private static object GiftCardPay(PosCall call, bool isCheck)
        {
            var card = PosMemberHandlers.GiftCardOf(call, call.Str("cardNo"));
            if (card.Status != 2) throw new PosApiException("礼品卡未激活");
            if (DateTime.TryParse(card.EndDate, out var end) && end < DateTime.Today) throw new PosApiException("礼品卡已过期");
            var amount = Yuan(call, "totalAmount");
            if (amount <= 0) throw new PosApiException("支付金额必须大于0");
            if (card.TotalAmount < amount) throw new PosApiException($"礼品卡余额不足：{card.TotalAmount:0.00}");
            if (isCheck)
            {
                return new Dictionary<string, string> { ["cardNo"] = card.CardNo, ["totalAmount"] = card.TotalAmount.ToString("0.00") };
            }
            var pre = card.TotalAmount;
            card.TotalAmount -= amount;
            return new GiftCardPayResponse
            {
                TradeNo = call.Str("tradeNo"),
                VoucherNo = Record(call, KindGift, null, card.CardNo, amount, 0).voucherNo,
                CardNo = card.CardNo,
                SurfaceNo = card.SurfaceNo,
                TotalAmount = amount,
                PreAmount = pre,
                AftAmount = card.TotalAmount,
            };
        }

        /// <summary>
        /// 礼品卡退款：退回原交易的卡
        /// </summary>
        private static object GiftCardRefund(PosCall call)
        {
            GiftCard card = null;
            var parts = Refund(call, KindGift, Yuan(call, "totalAmount"));
            foreach (var (trade, amount) in parts)
            {
                card = PosMemberHandlers.GiftCardOf(call, trade.cardNo);
                card.TotalAmount += amount;
            }
            return new GiftCardTradeRefundResponse
            {
                RefundTradeNo = call.Str("refundTradeNo"),
                VoucherNo = PosMemberHandlers.TradeNo(call, "RV"),
                CardNo = card.CardNo,
                RefundAmount = parts.Sum(o => o.amount),
                AftAmount = card.TotalAmount,
            };
        }

        #endregion

        #region 电子券

        private static bool Usable(ElecCoupon coupon)
        {
            return coupon.Status == 1
                && (!DateTime.TryParse(coupon.StartDate, out var start) || start <= DateTime.Today)
                && (!DateTime.TryParse(coupon.EndDate, out var end) || end >= DateTime.Today);
        }

        /// <summary>
        /// 电子券查询：memberId（"0" 不限会员）的券，或按券号；status 1 可用的，3 不可用的，6 全部
        /// </summary>
        private static object CouponQuery(PosCall call)
        {
            var memberId = call.Str("memberId");
            var couponNo = call.Str("couponNo");
            var status = call.Int("status", 1);
            var rows = call.Data.member.coupons.Where(o =>
                    (string.IsNullOrEmpty(couponNo) ? memberId != "0" && o.MemberId == memberId : o.CouponNo == couponNo)
                    && (status == 6 || (status == 1) == Usable(o)))
                .ToList();
            var pageSize = call.Int("pageSize");
            var pageNumber = Math.Max(call.Int("pageNumber", 1), 1);
            return new ElecCouponResponse { list = pageSize <= 0 ? rows : rows.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList() };
        }

        /// <summary>
        /// 电子券核销：单里的券都要可用，核销后为已使用
        /// </summary>
        private static object CouponChargeOff(PosCall call)
        {
            var details = call.Body()["details"]?.ToObject<List<ElecCouponCheckDetail>>() ?? [];
            if (details.Count == 0) throw new PosApiException("没有要核销的电子券");
            var coupons = details.Select(d => call.Data.member.coupons.FirstOrDefault(o => o.CouponNo == d.CouponNo) ?? throw new PosApiException($"电子券不存在：{d.CouponNo}")).ToList();
            var used = coupons.FirstOrDefault(o => !Usable(o));
            if (used != null) throw new PosApiException($"电子券不可用：{used.CouponNo}");
            foreach (var coupon in coupons)
            {
                coupon.Status = 2;
            }
            return new Dictionary<string, object> { ["orderNo"] = call.Str("orderNo"), ["count"] = coupons.Count };
        }

        #endregion
    }
}
