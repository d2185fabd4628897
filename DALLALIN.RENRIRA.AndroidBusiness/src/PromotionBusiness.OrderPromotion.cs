/*
 * Spreads an order-level discount or promotion over the lines of an order by attaching a
 * PromotionItem to each eligible OrderItem, in four branches keyed on PromotionType; any other
 * type leaves the order untouched. Each PromotionItem carries the per-unit price after the
 * discount. Which lines are eligible depends on row type, the ForeDiscount and ForeBargain flags,
 * the promotions already on a row, and line sales settings read from BusinessDataCache. The two
 * rate branches write the total they actually produced back into promotionOrder.DiscountAmount.
 * The two amount branches split a given amount by each line's weight and store any rounding
 * residue as text in Ext1 of the first line's promotion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// 营销(优惠)分摊
    /// </summary>
    public partial class PromotionBusiness
    {
        /// <summary>
        /// 计算
        /// </summary>
        /// <param name="orderObject"></param>
        /// <param name="promotionOrder"></param>
        /// <param name="itemList"></param>
        public static void Calculate(OrderObject orderObject, PromotionOrder promotionOrder, List<OrderItem> itemList = null)
        {
            // Any exception in these steps is logged below and rethrown, so the caller learns
            // that the spreading failed.
            try
            {
                // Only four promotion types are handled here; any other type falls through the
                // switch and the order is not changed.
                switch (promotionOrder.PromotionType)
                {
                    #region 临时---整单折扣促销优惠

                    case PromotionType.OrderDiscount:
                        // Service rows and rows whose ForeDiscount is not 1 get no share of the
                        // order discount, and their promotions stay as they are.
                        List<OrderItem> orderDiscountItems = orderObject.Items.FindAll(x => x.RowType != OrderRowType.Service && x.ForeDiscount == 1);
                        decimal orderDiscountRate = promotionOrder.DiscountRate;
                        decimal orderDiscountAmount = 0m;

                        foreach (OrderItem item in orderDiscountItems)
                        {
                            PromotionItem promotion = NewPromotion(item, promotionOrder.PromotionType);
                            item.Promotions.Add(promotion);

                            promotion.OnlineFlag = 0;
                            promotion.Reason = promotionOrder.Reason;
                            // Example: a Price of 10.00 at rate 0.85 gives a bargain price of
                            // 8.50, so the row's discount per unit is 1.50.
                            promotion.BargainPrice = DecimalUtils.ToRound(item.Price * orderDiscountRate, 2);
                            promotion.DiscountRate = orderDiscountRate;
                            promotion.Enabled = false;
                            promotion.RelationId = promotionOrder.Id;

                            // Refunded units earn no discount: with Quantity 3 and RefundQuantity
                            // 1, the example above adds round(1.50 × 2, 2) = 3.00 to the total.
                            decimal itemquantity = item.Quantity - item.RefundQuantity;
                            orderDiscountAmount += DecimalUtils.ToRound((item.Price - promotion.BargainPrice) * itemquantity, 2);
                        }

                        // The incoming DiscountAmount is replaced by the sum actually produced
                        // from the rate, so it agrees with the rounded per-row figures.
                        promotionOrder.DiscountAmount = orderDiscountAmount;

                        break;

                    #endregion 临时---整单折扣促销优惠

                    #region 临时---整单优惠促销优惠

                    case PromotionType.OrderPreferential:
                        List<OrderItem> preferentialBandiscountItems = orderObject.Items;
                        #region 是否分摊到已经禁止二次折扣的商品

                        // Rows carrying a ForbiddenSecondDiscount promotion and service rows are
                        // always left out; the two settings below can only narrow this list
                        // further.
                        preferentialBandiscountItems = orderObject.Items.FindAll(x => x.Promotions.Exists(y => y.PromotionType == PromotionType.ForbiddenSecondDiscount) == false &&
                                                                                      x.RowType != OrderRowType.Service);
                        //禁用商品折扣，则改商品不分摊整单优惠
                        if (BusinessDataCache.Cache.GetLineSalesSetting("allow_order_bargin_for_bandiscount_product") == "0")
                        {
                            // When this setting is "0", only rows whose ForeDiscount is 1 stay
                            // eligible; any other value keeps the list as it is.
                            preferentialBandiscountItems = preferentialBandiscountItems.FindAll(x => x.ForeDiscount == 1);
                        }
                        //允许已优惠商品整单优惠，则改商品不分摊整单优惠
                        string discountFlag = BusinessDataCache.Cache.GetLineSalesSetting("allow_order_discount_for_promotioned_product");
                        if (!string.IsNullOrEmpty(discountFlag) && discountFlag.Equals("0"))
                        {
                            // When this setting is "0", rows that already carry a PromotionOrder
                            // promotion are dropped, so a plan discount and this order discount do
                            // not stack on one row.
                            preferentialBandiscountItems = preferentialBandiscountItems.FindAll(x => x.Promotions.Exists(y => y.PromotionType == PromotionType.PromotionOrder) == false);
                        }

                        #endregion

                        decimal preferentialRate = promotionOrder.DiscountRate;
                        decimal promotionProductAmount = 0m;

                        foreach (OrderItem item in preferentialBandiscountItems)
                        {
                            PromotionItem promotion = null;
                            //优惠重选，优惠金额分摊重新计算
                            if (item.Promotions != null)
                            {
                                if (item.Promotions.Exists(x => x.PromotionType == promotionOrder.PromotionType))
                                {
                                    item.Promotions.RemoveAll(x => x.PromotionType == promotionOrder.PromotionType);
                                    // The old entries of this type are removed before
                                    // OrderBusiness.Calculate runs and before the new promotion is
                                    // added, so a repeated selection replaces the earlier spread
                                    // instead of adding to it.
                                    OrderBusiness.Calculate(item, false);
                                }
                            }

                            promotion = NewPromotion(item, promotionOrder.PromotionType);
                            item.Promotions.Add(promotion);

                            promotion.OnlineFlag = 0;
                            promotion.Reason = promotionOrder.Reason;
                            // Same arithmetic as the OrderDiscount branch: the bargain price is
                            // Price × rate rounded to 2 places, and the discount is counted only
                            // on units not refunded.
                            promotion.BargainPrice = DecimalUtils.ToRound(item.Price * preferentialRate, 2);
                            promotion.DiscountRate = preferentialRate;
                            promotion.Enabled = false;
                            promotion.RelationId = promotionOrder.Id;

                            decimal quantity = item.Quantity - item.RefundQuantity;

                            promotionProductAmount +=
                               DecimalUtils.ToRound((item.Price - promotion.BargainPrice) * quantity, 2);
                        }

                        // As with OrderDiscount, the stored DiscountAmount becomes the rounded
                        // total actually spread, not the figure passed in.
                        promotionOrder.DiscountAmount = promotionProductAmount;

                        break;

                    #endregion 临时---整单优惠促销优惠

                    #region 临时---商品优惠促销优惠

                    case PromotionType.ManualDiscount:

                        List<OrderItem> preferentialItems = orderObject.Items;

                        // This setting controls weighting and clearing below. The value "1" weighs
                        // shares by Amount and clears ProductDiscount promotions first. Any other
                        // value weighs by ReceivableAmount. Only "0" enables the target-price
                        // adjustment.
                        string MaleDiscountControlSwitch = DALLALIN.RENRIRA.AndroidBusiness.BusinessDataCache.Cache.GetLineSalesSetting("allow_manual_discount_for_product");

                        List<OrderItem> filterItems = orderObject.Items.FindAll(x => x.Promotions.Exists(y => y.PromotionType == PromotionType.ProductDiscount || y.PromotionType == PromotionType.Coupon));
                        if (filterItems == null || !filterItems.Any())
                        {
                            // When no row in the order has a ProductDiscount or Coupon promotion,
                            // the switch is forced to "1" whatever the setting says; FindAll never
                            // returns null, so only the emptiness test decides this.
                            MaleDiscountControlSwitch = "1";
                        }
                        List<OrderItem> manualItems = orderObject.Items.FindAll(x => x.Promotions.Exists(y => y.PromotionType == PromotionType.ForbiddenSecondDiscount));

                        decimal OldMaleDiscountAmount = 0m;
                        if (manualItems != null && manualItems.Count > 0)
                        {
                            // Discount already held by rows that forbid a second discount is taken
                            // out of the amount to spread. Example: an order discount of 20.00
                            // with such rows holding 5.00 leaves 15.00.
                            OldMaleDiscountAmount = manualItems.Sum(x => x.DiscountAmount);
                        }
                        // This subtraction changes promotionOrder.DiscountAmount itself, so the
                        // sign check inside the loop and the caller both see the reduced value.
                        promotionOrder.DiscountAmount = promotionOrder.DiscountAmount - OldMaleDiscountAmount;

                        #region 是否分摊到已经禁止二次折扣的商品

                        // The filter matches the OrderPreferential one, except that the first
                        // setting has its own key and tests ForeBargain instead of ForeDiscount.
                        preferentialItems = orderObject.Items.FindAll(x => x.Promotions.Exists(y => y.PromotionType == PromotionType.ForbiddenSecondDiscount) == false &&
                                                                                      x.RowType != OrderRowType.Service);
                        //禁用商品折扣，则改商品不分摊整单优惠
                        if (BusinessDataCache.Cache.GetLineSalesSetting("allow_order_bargin_for_banbargin_product") == "0")
                        {
                            preferentialItems = preferentialItems.FindAll(x => x.ForeBargain == 1);
                        }
                        //允许已优惠商品整单优惠，则改商品不分摊整单优惠
                        string preferentialFlag = BusinessDataCache.Cache.GetLineSalesSetting("allow_order_discount_for_promotioned_product");
                        if (!string.IsNullOrEmpty(preferentialFlag) && preferentialFlag.Equals("0"))
                        {
                            preferentialItems = preferentialItems.FindAll(x => x.Promotions.Exists(y => y.PromotionType == PromotionType.PromotionOrder) == false);
                        }

                        #endregion

                        decimal discountAmount = promotionOrder.DiscountAmount;
                        decimal itemSalesAmount = 0m;
                        int count = 0;

                        // Sumdiscount is the receivable total of the eligible rows; it is the
                        // weight base when the switch is not "1" and the starting point of the
                        // target-price adjustment.
                        decimal Sumdiscount = preferentialItems.Sum(x => x.ReceivableAmount);
                        if (MaleDiscountControlSwitch == "0" && Sumdiscount > promotionOrder.BargainPrice)
                        {
                            //判断是否有二次折扣、价格调整
                            if (preferentialItems.Exists(X => X.Promotions.Exists(y => y.PromotionType == PromotionType.ProductDiscount || y.PromotionType == PromotionType.Coupon)))
                            {
                                // Here promotionOrder.BargainPrice acts as the target total for
                                // the eligible rows. Receivables of 120.00 with a BargainPrice of
                                // 100.00 make the amount to spread 20.00, replacing the figure
                                // computed above.
                                discountAmount = Sumdiscount - promotionOrder.BargainPrice;
                            }
                        }
                        //按照实收占比重新计算整单折扣金额
                        orderObject.MalingAmount = 0.0000M;
                        foreach (OrderItem item in preferentialItems)
                        {
                            count++;
                            if (MaleDiscountControlSwitch == "1")
                            {
                                //先清除二次折扣促销优惠
                                item.Promotions.RemoveAll(x => x.PromotionType == PromotionType.ProductDiscount);
                            }

                            decimal promotionProductDiscountAmount = 0m;
                            // The last eligible row takes whatever has not yet been received
                            // instead of its own rounded share, so the rounding of earlier rows
                            // lands on it.
                            if (count >= preferentialItems.Count)
                            {
                                promotionProductDiscountAmount = discountAmount - itemSalesAmount;
                            }
                            else
                            {
                                //计算占比
                                decimal ratio = MaleDiscountControlSwitch=="1"? item.Amount/preferentialItems.Sum(x => x.Amount) : item.ReceivableAmount / Sumdiscount;
                                // Example with the switch at "1" and one unit per row: Amounts of
                                // 30.00 and 70.00 with 15.00 to spread give the first row
                                // round(15.00 × 0.3, 2) = 4.50, and the last row 15.00 − 4.50 =
                                // 10.50.
                                promotionProductDiscountAmount = OrderUtils.ToRound(discountAmount * ratio, 2);
                            }
                            //这个逻辑解决多少钱抹零，抹零的金额要全部分摊到到商品上
                            if (!(promotionOrder.DiscountAmount >= 0M && promotionProductDiscountAmount <= 0M))//实收大于0金额，整单折扣必须大于0，整单折扣绝撇去金额大于实收金额 一定大于0
                            {
                                decimal quantity = item.Quantity - item.RefundQuantity;//单品数量
                                // The per-unit discount keeps 4 decimals so that quantity times it
                                // rounds back close to the share: 10.00 over 3 units gives 3.3333,
                                // and 3.3333 × 3 = 9.9999, which rounds to 10.00. A row whose
                                // Quantity equals its RefundQuantity makes this division throw.
                                decimal bargainPrice = DecimalUtils.ToRound(promotionProductDiscountAmount / quantity, 4);

                                // Earlier manual and coupon promotions on the row are removed, so
                                // the row ends up with only the newly spread manual promotion.
                                item.Promotions.RemoveAll(x => x.PromotionType == PromotionType.ManualDiscount || x.PromotionType == PromotionType.Coupon);
                                PromotionItem promotion = null;
                                promotion = NewPromotion(item, promotionOrder.PromotionType);

                                promotion.OnlineFlag = 0;
                                promotion.Reason = promotionOrder.Reason;
                                // BargainPrice here is the unit price after this discount,
                                // measured from SalePrice rather than from Price as in the rate
                                // branches.
                                promotion.BargainPrice = item.SalePrice - bargainPrice;
                                item.Promotions.Add(promotion);
                                promotion.Enabled = false;
                                promotion.RelationId = promotionOrder.Id;

                                // itemSalesAmount accumulates what the rows really received after
                                // per-unit rounding, not their nominal shares; the difference is
                                // the residue handled after the loop.
                                decimal itemAmount = DecimalUtils.ToRound((item.SalePrice - promotion.BargainPrice) * quantity, 2);

                                itemSalesAmount = itemSalesAmount + itemAmount;

                            }
                        }
                        // Any residue, whether from rounding or from rows skipped by the sign
                        // check, is not redistributed. It is recorded as text in Ext1 of the first
                        // eligible row's manual promotion, and if that row received none, the
                        // residue is not recorded at all.
                        if (discountAmount - itemSalesAmount != 0M)
                        {
                            //解决抹零

                            var maling = preferentialItems[0].Promotions.Where(t => t.PromotionType == promotionOrder.PromotionType).FirstOrDefault();
                            if (maling != null)
                            {
                                maling.Ext1 = (discountAmount - itemSalesAmount).ToString();
                            }
                        }

                        break;

                    #endregion 临时---商品优惠促销优惠

                    #region 促销类

                    case PromotionType.PromotionOrder:

                        // PromotionPlan selects the plan. Every code listed below shares one
                        // spreading block, and any other code leaves the order unchanged.
                        string pcode = promotionOrder.PromotionPlan;
                        switch (pcode)
                        {
                            //零头抹零_全场_单价_整数
                            case "p_t_s_ryx":
                            case "b_t_s_ryx":
                            case "c_t_s_ryx":
                            //全场满金额减
                            case "p_d_s_fullmoney":
                            case "b_d_s_fullmoney":
                            case "c_d_s_fullmoney":
                            case "a_d_s_fullmoney":
                            //全场满数量减
                            case "p_d_s_fullquantity":
                            case "b_d_s_fullquantity":
                            case "c_d_s_fullquantity":
                            case "a_d_s_fullquantity":
                            //单品减(all)
                            case "p_f_s_singlensm":
                            case "p_f_s_doublensm":
                            case "b_f_s_singlensm":
                            case "b_f_s_doublensm":
                            case "c_f_s_singlensm":
                            case "c_f_s_doublensm":
                            case "a_f_s_singlensm":
                            case "a_f_s_doublensm":
                            //会员自选商品直降
                            case "c_d_m_rxz":
                            case "b_d_m_rxz":
                            case "p_d_m_rxz":
                                //会员自选商品满量减
                            case "cab_d_m_fullquantity":
                                //会员自选商品满金额减
                            case "cab_d_m_fullmoney":
                                //会员自选商品满量减
                            case "cob_d_m_fullquantity":
                                //会员自选商品满金额减
                            case "cob_d_m_fullmoney":
                            //临时---临时会员自选_全场_单价_整数
                            case "cab_t_m_ryx":
                            //临时---临时会员自选_全场_单价_整数
                            case "cob_t_m_ryx":
                            //会员自选赠品_NPM
                            case "cab_f_m_npmgiftproduct":
                            //会员自选_单品减_单笔_扩展_满指定商品数量
                            case "cab_f_m_singlensm":
                            //会员自选_单品减_单笔_扩展_满指定商品数量
                            case "cab_f_m_doublensm":
                            //会员自选商品赠送_满指定商品数量
                            case "cab_f_m_quantitygiftproduct":
                            //会员自选赠品_NPM
                            case "cob_f_m_npmgiftproduct":
                            //会员自选_单品减_单笔_扩展_满指定商品数量
                            case "cob_f_m_singlensm":
                            //会员自选_单品减_单笔_扩展_满指定商品数量
                            case "cob_f_m_doublensm":
                            //会员自选商品赠送_满指定商品数量
                            case "cob_f_m_quantitygiftproduct":
                            //临时---整单促销_赠品_一二物
                            case "b_f_s_giftlowerproduct":
                            //临时---整单促销_赠品_一二物
                            case "c_f_s_giftlowerproduct":
                            //临时---整单促销_赠品_一二物
                            case "a_f_s_giftlowerproduct":
                            //临时---会员自选_赠品_一二物
                            case "p_f_m_giftlowerproduct":
                            //临时---会员自选_赠品_一二物
                            case "cab_f_m_giftlowerproduct":
                            //临时---会员自选_赠品_一二物
                            case "cob_f_m_giftlowerproduct":
                            //特价---墨菲指数营销_力度直降_整单调拨价
                            case "p_t_s_doubleprice":
                            //特价---墨菲指数营销_力度直降_整单调拨价
                            case "c_t_s_doubleprice":
                            //特价---墨菲指数营销_力度直降_整单调拨价
                            case "b_t_s_doubleprice":
                            case "p_t_s_tjzh":
                            {
                                // Without an explicit item list nothing is spread; unlike the
                                // other branches, this one works on itemList and not on
                                // orderObject.Items.
                                if (itemList == null) { return; }

                                #region 促销活动--商品分摊

                                decimal preferentialAmount = promotionOrder.DiscountAmount;
                                decimal scheduleBargainAmount = 0.0000M;
                                int Idx = 0;
                                // rowribtotal sums TotalAmount over every row in itemList, service
                                // rows included, so service rows still dilute the other rows'
                                // shares even though they receive none.
                                decimal rowribtotal = itemList.Sum(x => x.TotalAmount);
                                PromotionItem promotion = null;
                                foreach (OrderItem item in itemList)
                                {
                                    // Idx also counts service rows, because it is incremented
                                    // before the skip. If the last row is a service row, no row
                                    // takes the remainder and it becomes residue.
                                    Idx++;

                                    if (item.RowType == OrderRowType.Service) continue;

                                    decimal promotionProductDiscountAmount = 0.0000M;
                                    if (Idx >= itemList.Count)
                                    {
                                        promotionProductDiscountAmount = preferentialAmount - scheduleBargainAmount;
                                    }
                                    else
                                    {
                                        //计算占比
                                        decimal ratio = item.TotalAmount / rowribtotal;
                                        promotionProductDiscountAmount = DecimalUtils.ToRound(preferentialAmount * ratio, 2);
                                    }

                                    // Rows whose share is zero or negative get no promotion and
                                    // add nothing to the received total.
                                    if (promotionProductDiscountAmount <= 0M) continue;//分摊为负数跳过

                                    decimal quantity = item.Quantity - item.RefundQuantity;//单品数量
                                    // Here the per-unit discount rounds to 2 places. Example:
                                    // 10.00 over two rows with TotalAmount 30 and 70 and
                                    // quantities 4 and 3. The first row gets 3.00, which is 0.75
                                    // per unit, and receives 3.00. The last gets 7.00, which is
                                    // 2.33 per unit, and receives 6.99, leaving 0.01 of residue.
                                    decimal bargainPrice = DecimalUtils.ToRound(promotionProductDiscountAmount / quantity, 2);//商品单价优惠金额

                                    promotion = null;
                                    // An existing promotion of this type on the row is reused and
                                    // overwritten instead of being duplicated; only the first
                                    // match is updated.
                                    if (item.Promotions != null && item.Promotions.Exists(x => x.PromotionType == promotionOrder.PromotionType))
                                    {
                                        promotion = item.Promotions.Find(x => x.PromotionType == promotionOrder.PromotionType);
                                    }
                                    else
                                    {
                                        promotion = NewPromotion(item, promotionOrder.PromotionType);
                                        item.Promotions.Add(promotion);
                                    }

                                    // Unlike the other branches, this promotion is enabled,
                                    // flagged online, and carries the promotion and schedule
                                    // identifiers taken from promotionOrder.
                                    promotion.OnlineFlag = 1;
                                    promotion.Reason = promotionOrder.Reason;
                                    promotion.BargainPrice = item.SalePrice - bargainPrice;
                                    promotion.Enabled = true;
                                    promotion.RelationId = promotionOrder.Id;
                                    promotion.PromotionId = promotionOrder.PromotionId;
                                    promotion.PromotionMode = promotionOrder.PromotionMode;
                                    promotion.ScopeType = promotionOrder.ScopeType;
                                    promotion.PromotionSn = promotionOrder.PromotionSn;
                                    promotion.PromotionPlan = promotionOrder.PromotionPlan;
                                    promotion.ScheduleId = promotionOrder.ScheduleId;
                                    promotion.ScheduleSn = promotionOrder.ScheduleSn;

                                    // item4 is the first promotion of this type on the row, which
                                    // is the one just set, so the choice below turns only on
                                    // whether itemList has more than one row.
                                    var item4 = (from x in item.Promotions where x.PromotionType == promotion.PromotionType select x).FirstOrDefault();
                                    if (item4 != null && itemList.Count > 1)
                                    {
                                        // With several rows, Amount is the row's new unit price
                                        // times its full Quantity, with refunds not deducted; a
                                        // single-row list stores the whole order DiscountAmount
                                        // instead.
                                        promotion.Amount = DecimalUtils.ToRound(item4.BargainPrice * item.Quantity, 2);//计算此次营销所带来的优惠金额
                                    }
                                    else
                                    {
                                        promotion.Amount = promotionOrder.DiscountAmount;
                                    }

                                    // As with itemSalesAmount in the manual branch, this adds what
                                    // the row really received after per-unit rounding.
                                    decimal itemAmount = DecimalUtils.ToRound((item.SalePrice - promotion.BargainPrice) * quantity, 2);//计算此次营销所带来的优惠金额

                                    scheduleBargainAmount += itemAmount;

                                    #region 临时处理调整后优惠超商品金额 清空其他优惠

                                    if (item.AttendPromotions != null)
                                    {
                                        item.AttendPromotions.Clear();
                                    }
                                    
                                    // On each pass, AttendPromotions is rebuilt from this row's
                                    // promotions of the current type through
                                    // ObjectCopyUtil.DeepCloneByEmit.
                                    item.AttendPromotions = ObjectCopyUtil.DeepCloneByEmit<List<PromotionItem>>(item.Promotions.FindAll(x => x.PromotionType == promotion.PromotionType));
                                    if (bargainPrice * item.Quantity > item.DiscountAmount) //小计小于
                                    {
                                        if (!item.Promotions.Exists(x => x.PromotionType != PromotionType.PromotionOrder))
                                        {
                                            item.Promotions.RemoveAll(x => x.PromotionType != promotionOrder.PromotionType);
                                        }
                                    }

                                    #endregion 临时处理调整后优惠超商品金额 清空其他优惠
                                }

                                // The residue is written as text to Ext1 of the first row's
                                // promotion of this type, and only when that row has one. If the
                                // first row is a service row or was skipped, nothing is written.
                                if ((preferentialAmount - scheduleBargainAmount) != 0M && itemList[0].Promotions.FirstOrDefault(t => t.PromotionType == promotionOrder.PromotionType) != null)
                                {
                                    //解决抹零
                                    itemList[0].Promotions.FirstOrDefault(t => t.PromotionType == promotionOrder.PromotionType).Ext1 = (preferentialAmount - scheduleBargainAmount).ToString();
                                }
                                #endregion 促销活动--商品分摊
                                // This break leaves the inner plan switch; the break after it
                                // leaves the outer type switch.
                                break;
                            }
                        }

                        break;

                        #endregion 促销类
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "整单优惠分摊发生异常");
                throw;
            }
        }
    }
}
