/*
 * Runs checkout and refund for a sales order. In checkout, BeginCheckout stamps the trade number
 * and order id on each line, promotion and flavor, and sets rounding-off while no real tender
 * exists. AddPay then records each tender. FinishOrder checks that nothing is left unreceived,
 * writes off coupons, spreads the pays over the lines, saves the order, adds member points and
 * prints in the background. RefundOrder builds a negative order from the chosen lines and splits
 * the refund over the original pays by their share, returning each share through RefundPay. Lines
 * of the original order are changed in memory and written back only after the refund order is
 * saved.
 */
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// 销售单：结账（交易号、抹零、支付记录、完成后保存打印）与退货；保存的订单由上传任务上传
    /// </summary>
    public partial class OrderBusiness
    {
        /// <summary>
        /// 聚好付的付款码支付方式（退款由聚好付原路退回）
        /// </summary>
        private static readonly List<string> BarcodePayNos = new List<string>()
        {
            BusinessConsts.PAYMODE_CODE_ALIPAY,
            BusinessConsts.PAYMODE_CODE_WEIXIN,
            BusinessConsts.PAYMODE_CODE_YUNSHANFU,
            BusinessConsts.PAYMODE_CODE_SZHB,
            BusinessConsts.PAYMODE_CODE_YZF,
        };

        #region 结账

        /// <summary>
        /// 交易号：门店编码+收银机号+日期+流水号
        /// </summary>
        public async Task<string> GenerateTradeNo()
        {
            // The date part uses local time from DateTime.Now, and the serial comes from the
            // business-group TRADE_NO counter.
            var serial = await GenerateSerialNumber(5, BusinessConsts.GROUP_BUSINESS, BusinessConsts.TRADE_NO);
            return $"{BusinessDataCache.Cache.Authc.StoreNo}{BusinessDataCache.Cache.Authc.PosNo}{DateTime.Now:yyMMdd}{serial}";
        }

        /// <summary>
        /// 支付单号（线上支付的商户订单号、退款单号）：收银机号+时间+流水号
        /// </summary>
        public async Task<string> GeneratePayNo()
        {
            // RefundOrder calls this once per refund pay and keeps the original pay's number
            // separately in PrePayNo.
            var serial = await GenerateSerialNumber(4, BusinessConsts.GROUP_BUSINESS, BusinessConsts.PAY_NO);
            return $"P{BusinessDataCache.Cache.Authc.PosNo}{DateTime.Now:yyMMddHHmmss}{serial}";
        }

        /// <summary>
        /// 开始结账：订单、明细、口味与促销带上交易号；还没有支付时按抹零规则记抹零
        /// </summary>
        public async Task BeginCheckout(OrderObject order)
        {
            // An existing trade number is kept, so calling BeginCheckout again on the same order
            // does not renumber it.
            if (string.IsNullOrEmpty(order.TradeNo))
            {
                order.TradeNo = await GenerateTradeNo();
            }
            foreach (var item in order.Items)
            {
                item.TradeNo = order.TradeNo;
                item.OrderId = order.Id;
                item.Promotions?.ForEach(x => { x.TradeNo = order.TradeNo; x.OrderId = order.Id; });
                item.Flavors?.ForEach(x => { x.TradeNo = order.TradeNo; x.OrderId = order.Id; });
            }
            order.Promotions?.ForEach(x => { x.TradeNo = order.TradeNo; x.OrderId = order.Id; });
            // Pays must not be null past this point, because SetMaling and AddPay read order.Pays
            // without checking.
            order.Pays ??= new List<OrderPay>();
            // Rounding-off is recomputed only while the order holds no pay other than
            // rounding-off; once a real tender exists, the current rounding-off stays.
            if (!order.Pays.Exists(x => x.No != BusinessConsts.PAYMODE_CODE_MALING))
            {
                SetMaling(order, CalculateMaling(order.ReceivableAmount));
            }
            Calculate(order);
        }

        /// <summary>
        /// 抹零：换掉原来的抹零支付；没有抹零支付方式时不抹零
        /// </summary>
        public void SetMaling(OrderObject order, decimal maling)
        {
            // Any earlier rounding-off pay is dropped first, so repeated calls leave at most one.
            order.Pays.RemoveAll(x => x.No == BusinessConsts.PAYMODE_CODE_MALING);
            var payMode = GetMalingPayMode();
            // With no rounding-off pay mode configured, MalingAmount becomes 0 whatever value was
            // asked for, and no pay is added.
            order.MalingAmount = payMode == null ? 0m : maling;
            if (order.MalingAmount != 0m)
            {
                // Paid and input amounts are equal, so the rounding-off pay never carries change.
                AddPay(order, payMode, maling, maling);
            }
            Calculate(order);
        }

        /// <summary>
        /// 未收金额：应收减去各支付（含抹零）的实付
        /// </summary>
        public static decimal UnReceivedAmount(OrderObject order)
        {
            // Change is not counted because PaidAmount excludes it. For example, receivable 100,
            // cash paid 99.70 from input 100 and rounding-off 0.30 give 0. A negative result means
            // more was paid than is receivable.
            return order.ReceivableAmount - (order.Pays?.Sum(x => x.PaidAmount) ?? 0m);
        }

        /// <summary>
        /// 记一条支付：实付是本单收下的金额，收到的金额多于实付的部分为找零
        /// </summary>
        public OrderPay AddPay(OrderObject order, PayMode payMode, decimal paidAmount, decimal inputAmount, Action<OrderPay> setValue = null)
        {
            var pay = new OrderPay()
            {
                No = payMode.No,
                Name = payMode.Name,
                Amount = paidAmount,
                PaidAmount = paidAmount,
                InputAmount = inputAmount,
                ChangeAmount = inputAmount > paidAmount && paidAmount > 0m ? inputAmount - paidAmount : 0m,
                OrderNo = order.Pays.Count + 1,
                PayTime = DateTimeUtil.GetNowFormat(),
                Status = "1",
            };
            // The caller's setter runs before OrderPaySetValue, so the fields it fills are in
            // place for that check. If the check fails, its message goes to ThrowMsgExIF before
            // the pay could be appended.
            setValue?.Invoke(pay);
            var result = OrderPaySetValue(pay, order);
            ThrowMsgExIF(!result.Item1, result.Item2);
            order.Pays.Add(pay);
            Calculate(order);
            return pay;
        }

        /// <summary>
        /// 订单记下会员（会员号、卡面号、手机、之前的积分）；null 去掉会员
        /// </summary>
        public void SetOrderMember(OrderObject order, Member member)
        {
            order.Member = member;
            order.MemberId = member?.Id;
            order.MemberNo = member?.No;
            order.MemberName = member?.Name;
            order.MemberMobileNo = member?.Mobile;
            // The card face number comes from the default card, falling back to the first card in
            // CardList, and is null if neither exists.
            order.CardFaceNo = (member?.DefaultCard ?? member?.CardList?.FirstOrDefault())?.CardFaceNo;
            order.IsMember = member == null ? 0 : 1;
            // Holds the member's points before this sale; it becomes 0 when the member is removed.
            order.PrePoint = member?.Point ?? 0m;
        }

        /// <summary>
        /// 完成订单：收足后核销用到的电子券，支付分摊到明细，保存（备份文件、事务写入、线上支付引用），会员订单计算积分，
        /// 删除断电保护的订单，打印结账单（开钱箱）；不打印时只开钱箱
        /// </summary>
        /// <returns>Item1:是否成功,Item2:消息</returns>
        public async Task<Tuple<bool, string>> FinishOrder(OrderObject order, bool print = true)
        {
            // Totals are recalculated first so that the unreceived check uses current amounts.
            Calculate(order);
            var unReceived = UnReceivedAmount(order);
            // An order that still owes money returns here, before any coupon write-off or save.
            if (unReceived > 0m)
            {
                return new Tuple<bool, string>(false, $"还有{unReceived:0.00}元未收");
            }
            // Only coupon pays that carry a coupon number are written off; each sends its face
            // value and the amount it paid.
            var coupons = order.Pays.FindAll(x => x.No == BusinessConsts.PAYMODE_CODE_COUPON && !string.IsNullOrEmpty(x.CouponNo));
            if (coupons.Count > 0)
            {
                // The write-off is awaited before the pays are spread over lines and the order is
                // saved.
                await new MemberApi().ElecCouponChargeOff(order.Id, order.TradeNo, order.MemberId, order.CardFaceNo, coupons.Select(x => new ElecCouponCheckDetail()
                {
                    CouponId = x.CouponId,
                    CouponNo = x.CouponNo,
                    FaceAmount = x.FaceAmount,
                    Amount = x.PaidAmount,
                }).ToList());
            }
            BuilderItemPayShared(order);
            // Member status is derived again from MemberId, which overrides any earlier value.
            order.IsMember = string.IsNullOrEmpty(order.MemberId) ? 0 : 1;
            order.OrderStatus = order.CashierAction == CashierAction.Refund ? OrderStatus.Refund : OrderStatus.Finished;
            order.PaymentStatus = OrderPaymentStatus.NoPaying;
            if (await new TakeoutOrderBusiness().SaveOrderObject(order))
            {
                return new Tuple<bool, string>(false, "订单保存异常，请联系管理员");
            }
            // Points are calculated only for member sales and only after the save; Update then
            // writes the order again with them.
            if (order.IsMember == 1 && order.CashierAction == CashierAction.销售)
            {
                await CalculatePoint(order);
                await Update(order);
            }
            // The power-off protection copy is removed only once the order has gone through
            // saving.
            DeletePowerOffOrderFile();
            WriteBizLog(LogAction.Insert, ModuleKeyCode.销售下单, $"门店:{BusinessConsts.Store?.Name},[{BusinessConsts.Worker?.Name}]完成了订单[{order.TradeNo}],应收金额为[{order.ReceivableAmount}]", "", order.TradeNo, order.ReceivableAmount);
            PrintOrder(order, print);
            return new Tuple<bool, string>(true, "结账成功");
        }

        /// <summary>
        /// 后台打印结账单（打印前开钱箱）；不打印时只开钱箱
        /// </summary>
        private static void PrintOrder(OrderObject order, bool print)
        {
            // The background task gets a deep copy, so later changes to the caller's order cannot
            // alter what is printed.
            var copy = order.DeepCloneByEmit();
            // The task is not awaited, so FinishOrder and RefundOrder return before printing or
            // opening the cash box completes.
            Task.Run(async () =>
            {
                if (print)
                {
                    await PrintHelper.PrintCheckoutTicket(PrintTicketEnum.Sell, copy);
                }
                else
                {
                    await PrintHelper.OpenCashBox(copy);
                }
            });
        }

        #endregion

        #region 退货

        /// <summary>
        /// 明细还可退的数量
        /// </summary>
        public static decimal RefundableQuantity(OrderItem item)
        {
            // Quantity 3 with 1 already refunded leaves 2.
            return item.Quantity - item.RefundQuantity;
        }

        /// <summary>
        /// 退货：按原单明细与退货数量生成退货单（数量、金额为负），退款按原单各支付的比例原路退回（会员卡、礼品卡、积分、零钱、
        /// 付款码支付由各自的平台退回），保存并打印退货单，原单明细记下已退的数量与金额
        /// </summary>
        /// <param name="org">原单（含明细与支付）</param>
        /// <param name="quantities">明细编号 → 退货数量</param>
        /// <param name="reason">退货原因</param>
        /// <returns>Item1:是否成功,Item2:消息,Item3:退货单</returns>
        public async Task<Tuple<bool, string, OrderObject>> RefundOrder(OrderObject org, Dictionary<string, decimal> quantities, string reason)
        {
            var refund = NewOrderObject();
            refund.CashierAction = CashierAction.Refund;
            refund.TradeNo = await GenerateTradeNo();
            refund.OrgTradeNo = org.TradeNo;
            refund.RefundCause = reason;
            refund.SalesCode = org.SalesCode;
            refund.SalesName = org.SalesName;
            refund.MemberId = org.MemberId;
            refund.MemberNo = org.MemberNo;
            refund.MemberName = org.MemberName;
            refund.MemberMobileNo = org.MemberMobileNo;
            refund.CardFaceNo = org.CardFaceNo;
            // Lines of row type Binding are never refunded directly. Lines missing from
            // quantities, or given zero or less, are skipped.
            foreach (var item in org.Items.FindAll(x => x.RowType != OrderRowType.Binding))
            {
                if (!quantities.TryGetValue(item.Id, out var quantity) || quantity <= 0m) continue;
                // Asking for more than remains refundable stops the whole refund, with a message
                // naming the product and its limit.
                ThrowMsgExIF(quantity > RefundableQuantity(item), $"{item.ProductName}最多可退{RefundableQuantity(item):0.###}");
                // NewRefundItem has already raised RefundQuantity and RefundAmount on the original
                // line at this point, before anything is saved.
                refund.Items.Add(NewRefundItem(refund, item, quantity));
            }
            ThrowMsgExIF(refund.Items.Count == 0, "请选择退货的商品");
            RefreshItemOrderNo(refund);
            refund.Amount = refund.Items.Sum(x => x.TotalAmount);
            refund.DiscountAmount = refund.Items.Sum(x => x.TotalDiscountAmount);
            refund.ReceivableAmount = refund.Items.Sum(x => x.TotalReceivableAmonut);
            // Refund quantities are negative. Non-weighed lines add their quantity, and each
            // weighed line counts as minus one: two units of a piece item plus one weighed item
            // give -2 - 1 = -3.
            refund.TotalQuantity = refund.Items.FindAll(x => x.WeightFlag == 0).Sum(x => x.Quantity) - refund.Items.Count(x => x.WeightFlag == 1);
            refund.ItemCount = refund.Items.Count;

            //按原单支付的比例退回（抹零也按比例退回）
            var refundAmount = -refund.ReceivableAmount;
            // Pays with a zero paid amount are left out, so they get no share.
            var orgPays = org.Pays.FindAll(x => x.PaidAmount != 0m);
            var orgTotal = orgPays.Sum(x => x.PaidAmount);
            decimal shared = 0m;
            for (int i = 0; i < orgPays.Count; i++)
            {
                var orgPay = orgPays[i];
                // Every pay but the last gets its proportion rounded to 2 places, and the last
                // takes the remainder, so the shares add up exactly. Refunding 10 against cash 70,
                // card 29.70 and rounding-off 0.30 gives 7.00, 2.97 and 0.03.
                var share = i == orgPays.Count - 1 ? refundAmount - shared : (orgTotal == 0m ? 0m : ToRound(refundAmount * orgPay.PaidAmount / orgTotal, 2));
                shared += share;
                // A zero share still counts toward shared, but produces no refund pay.
                if (share == 0m) continue;
                // Refund pays are negative and reuse the original pay code and card or coupon
                // details; PrePayNo links back to the original pay number.
                var pay = new OrderPay()
                {
                    No = orgPay.No,
                    Name = orgPay.Name,
                    Amount = -share,
                    PaidAmount = -share,
                    InputAmount = -share,
                    CardNo = orgPay.CardNo,
                    CardFaceNo = orgPay.CardFaceNo,
                    MemberMobileNo = orgPay.MemberMobileNo,
                    CouponId = orgPay.CouponId,
                    CouponNo = orgPay.CouponNo,
                    CouponName = orgPay.CouponName,
                    PayNo = await GeneratePayNo(),
                    PrePayNo = orgPay.PayNo,
                    OrderNo = refund.Pays.Count + 1,
                    PayTime = DateTimeUtil.GetNowFormat(),
                    Status = "1",
                };
                // The platform refund for this share runs before the pay is checked by
                // OrderPaySetValue and appended.
                await RefundPay(org, refund, orgPay, pay, share, reason);
                var result = OrderPaySetValue(pay, refund);
                ThrowMsgExIF(!result.Item1, result.Item2);
                refund.Pays.Add(pay);
            }
            // Rounding-off is kept apart from the money actually paid: received -10 with
            // rounding-off -0.03 gives PaidAmount -9.97.
            refund.MalingAmount = refund.Pays.FindAll(x => x.No == BusinessConsts.PAYMODE_CODE_MALING).Sum(x => x.PaidAmount);
            refund.PayCount = refund.Pays.Count;
            refund.ReceivedAmount = refund.Pays.Sum(x => x.PaidAmount);
            refund.PaidAmount = refund.ReceivedAmount - refund.MalingAmount;
            BuilderItemPayShared(refund);
            refund.IsMember = string.IsNullOrEmpty(refund.MemberId) ? 0 : 1;
            refund.OrderStatus = OrderStatus.Refund;
            refund.PaymentStatus = OrderPaymentStatus.NoPaying;
            if (await new TakeoutOrderBusiness().SaveOrderObject(refund))
            {
                return new Tuple<bool, string, OrderObject>(false, "退货单保存异常，请联系管理员", refund);
            }
            // The refunded quantities and amounts set on the original lines by NewRefundItem are
            // persisted only here.
            await Update(org.Items);
            PrintOrder(refund, true);
            return new Tuple<bool, string, OrderObject>(true, "退货成功", refund);
        }

        /// <summary>
        /// 退货明细：原单明细按退货数量的比例取负的金额、优惠（最后一次退完时取余下的应收）；原单明细记下已退数量与金额
        /// </summary>
        private OrderItem NewRefundItem(OrderObject refund, OrderItem item, decimal quantity)
        {
            // Rate is the refunded fraction of the original line. A line with zero quantity yields
            // 0 for every proportional amount.
            var rate = item.Quantity == 0m ? 0m : quantity / item.Quantity;
            // Part turns an original amount into the refund's negative share rounded to 2 places:
            // Amount 30 with 1 of 3 units refunded gives -10.00.
            decimal Part(decimal value) => -ToRound(value * rate, 2);
            var row = item.DeepCloneByEmit();
            // The cloned line gets a new id and points back to the original line through
            // OrgItemId.
            row.Id = SnowFlakeUtil.GetId().ToString();
            row.OrderId = refund.Id;
            row.TradeNo = refund.TradeNo;
            row.OrgItemId = item.Id;
            row.CashierAction = CashierAction.Refund;
            row.Quantity = -quantity;
            // Gift quantity is rounded to 3 places, unlike the 2 places used for money.
            row.GiftQuantity = -ToRound(item.GiftQuantity * rate, 3);
            // Refunded totals start at zero on the refund line; only the original line tracks
            // them.
            row.RefundQuantity = 0m;
            row.RefundAmount = 0m;
            row.Amount = Part(item.Amount);
            row.DiscountAmount = Part(item.DiscountAmount);
            row.FlavorAmount = Part(item.FlavorAmount);
            row.FlavorDiscountAmount = Part(item.FlavorDiscountAmount);
            row.FlavorReceivableAmount = Part(item.FlavorReceivableAmount);
            row.TotalAmount = row.Amount + row.FlavorAmount;
            row.TotalDiscountAmount = row.DiscountAmount + row.FlavorDiscountAmount;
            // When this refund takes everything still refundable, the line returns exactly what
            // has not yet been refunded, which absorbs earlier rounding. For receivable 10 over 3
            // units, refunding one unit gives -3.33, and refunding the last two gives -(10 - 3.33)
            // = -6.67. RefundableQuantity is read here, before RefundQuantity is raised below.
            row.TotalReceivableAmonut = quantity == RefundableQuantity(item) ? -(item.TotalReceivableAmonut - item.RefundAmount) : Part(item.TotalReceivableAmonut);
            row.ReceivableAmount = row.TotalReceivableAmonut - row.FlavorReceivableAmount;
            row.AddPoint = Part(item.AddPoint);
            // Flavors and per-pay lines start empty; BuilderItemPayShared later runs on the whole
            // refund order in RefundOrder.
            row.Flavors = new List<FlavorItem>();
            row.ItemPayList = new List<OrderItemPay>();
            // Promotions are copied with new ids, tied to the new line and the refund order, and
            // their amounts are scaled by the same rate.
            row.Promotions = (item.Promotions ?? new List<PromotionItem>()).Select(x =>
            {
                var promotion = x.DeepCloneByEmit();
                promotion.Id = SnowFlakeUtil.GetId().ToString();
                promotion.ItemId = row.Id;
                promotion.OrderId = refund.Id;
                promotion.TradeNo = refund.TradeNo;
                promotion.Amount = Part(x.Amount);
                promotion.DiscountAmount = Part(x.DiscountAmount);
                promotion.ReceivableAmount = Part(x.ReceivableAmount);
                return promotion;
            }).ToList();
            item.RefundQuantity += quantity;
            // Subtracting the negative total raises the original line's refunded amount by the
            // value returned.
            item.RefundAmount -= row.TotalReceivableAmonut;
            return row;
        }

        /// <summary>
        /// 一条支付原路退回：会员卡、礼品卡、积分、零钱与付款码支付由各自的平台退回，其它（现金、银行卡、抹零、电子券）只记退款
        /// </summary>
        private async Task RefundPay(OrderObject org, OrderObject refund, OrderPay orgPay, OrderPay pay, decimal amount, string reason)
        {
            var api = new MemberApi();
            // Card, gift card and point refunds take this amount in fen, while the small-change
            // refund takes the decimal amount.
            var fen = DecimalUtils.Yuan2FenToInt(amount);
            switch (orgPay.No)
            {
                case BusinessConsts.PAYMODE_CODE_CARD:
                    var cardRefund = await api.MemberRefund(refund.TradeNo, org.TradeNo, reason, fen, 0, "");
                    pay.VoucherNo = cardRefund.VoucherNo;
                    pay.CardAftAmount = cardRefund.AftAmount;
                    break;
                case BusinessConsts.PAYMODE_CODE_GIFTCARD:
                    var giftRefund = await api.GiftCardRefund(refund.TradeNo, org.TradeNo, reason, fen, "");
                    pay.VoucherNo = giftRefund.VoucherNo;
                    pay.CardAftAmount = giftRefund.AftAmount;
                    break;
                case BusinessConsts.PAYMODE_CODE_POINTPAY:
                    // Points are returned in proportion to the money: 2000 points that paid 20,
                    // refunded by 5, give 500. The value is rounded to a whole number before the
                    // int cast.
                    var point = orgPay.PaidAmount == 0m ? 0m : ToRound(orgPay.CardChangePoint * amount / orgPay.PaidAmount, 0);
                    var pointRefund = await api.MemberPointPayRefund(refund.TradeNo, org.TradeNo, reason, fen, (int)point, org.MemberId, orgPay.VoucherNo);
                    pay.VoucherNo = pointRefund.VoucherNo;
                    // The points the platform reports as returned are stored negative.
                    pay.CardChangePoint = -pointRefund.RefundPoint;
                    pay.CardAftPoint = pointRefund.AftPoint;
                    break;
                case BusinessConsts.PAYMODE_CODE_MEMBER_SMALL_CHANGE:
                    // The small-change refund is keyed by the new pay number and the original
                    // voucher.
                    var changeRefund = await api.MemberChangeSmallAmountRefund(pay.PayNo, reason, amount, org.MemberId, orgPay.VoucherNo);
                    pay.VoucherNo = changeRefund.VoucherNo;
                    break;
                default:
                    // Any other pay code gets no platform call; only the negative pay record is
                    // kept.
                    if (BarcodePayNos.Contains(orgPay.No))
                    {
                        var result = await OnLinePayLogBusiness.Instance.RefundBarcodePay(orgPay.PayNo, pay.PayNo, amount, orgPay.No);
                        // A failed barcode refund is passed to ThrowMsgExIF with the platform's
                        // message.
                        ThrowMsgExIF(!result.Item1, result.Item2);
                    }
                    break;
            }
        }

        #endregion
    }
}
