/*
 * Applies one promotion record to one order line: it picks a formula by the promotion's type,
 * fills in the promotion's original amount, discount amount, discount rate and receivable amount,
 * and replaces the line's Price with the promoted price. Most branches count only units not
 * refunded, as Quantity minus RefundQuantity. Most also save the line's price from before the
 * change in promotion.Price and stamp the promotion with the current worker number and formatted
 * time. Because master.Price is overwritten partway through each branch, reads of it before and
 * after that assignment see different values, so the order of steps within a branch matters.
 * Promotion types and online plan codes not listed here leave both objects unchanged.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// 销售单
    /// </summary>
    public partial class OrderBusiness : BaseBusiness
    {
        /// <summary>
        /// Changes both arguments in place and returns nothing, so callers read the results from
        /// the promotion and from the line's new Price. SalePrice serves as the undiscounted unit
        /// price for most discounts and rates, while Price is the current price that gets replaced.
        /// </summary>
        private static void CalculateItem(OrderItem master, PromotionItem promotion)
        {
            switch (promotion.PromotionType)
            {
                case PromotionType.SaleT:
                case PromotionType.CustomerSale:
                case PromotionType.CUSTOMER_ZDY_ZK:
                    {
                        // Refunded units are left out, so a line of 5 with 2 refunded discounts
                        // only 3 units.
                        decimal qty = master.Quantity - master.RefundQuantity;

                        LogUtil.Info($"参与折扣的数量<{qty}>,折扣率<{promotion.DiscountRate}>");
                        // Amount is taken from the price before it is overwritten below; e.g. 3
                        // units at 10.00 give 30.00.
                        promotion.Amount = (qty * master.Price).ToRound();
                        promotion.Price = master.Price;             //原价

                        // After this assignment master.Price holds the discounted price, so later
                        // steps that need the old price must use promotion.Price.
                        master.Price = promotion.BargainPrice.ToRound();        //折扣后价格

                        // Both branches compute the discount the same way: the line's current
                        // Amount minus BargainPrice × qty rounded to two places; e.g. Amount
                        // 30.00, bargain 8.50 and qty 3 give 30.00 − 25.50 = 4.50.
                        if (master.JoinType == OrderItemJoinType.Suspend)
                        {
                            //2023-04-26
                            //挂单重算会出现小数点问题--数量*折扣价 - 商品应收 == 0.01，为了商品应收一致，不挂单重新计算
                            promotion.DiscountAmount = master.Amount - ToRound(promotion.BargainPrice * qty, 2);              //最终折扣金额
                        }
                        else
                        {
                            promotion.DiscountAmount = master.Amount - ToRound(promotion.BargainPrice * qty, 2);              //最终折扣金额
                        }

                        // A zero sale price forces the rate to zero; otherwise the rate already on
                        // the promotion is kept, not recalculated.
                        if (master.SalePrice == 0m)
                        {
                            promotion.DiscountRate = 0m;
                        }
                        // Receivable is derived from master.Amount, the same base as the discount
                        // above, so the two stay consistent; here 30.00 − 4.50 = 25.50.
                        promotion.ReceivableAmount = master.Amount - promotion.DiscountAmount;

                        // Every branch that does any work ends by stamping the modifying worker
                        // and time in this same way.
                        promotion.ModifyUser = BusinessConsts.Worker.No;
                        promotion.ModifyDate = DateTimeUtil.GetNowFormat();

                        break;
                    }
                case PromotionType.SaleW:
                case PromotionType.BargainCommodity:
                    {
                        decimal qty = master.Quantity - master.RefundQuantity;
                        LogUtil.Info($"参与议价的数量<{qty}>,议价金额<{promotion.BargainPrice}>");
                        // Unlike the discount branch, Amount here is based on SalePrice, not on
                        // the current Price.
                        promotion.Amount = (qty * master.SalePrice).ToRound();  //原价
                        promotion.Price = master.Price;             //原价

                        master.Price = promotion.BargainPrice.ToRound();        //折扣后价格

                        // The discount is measured from SalePrice; e.g. sale price 12.00, bargain
                        // 10.00 and qty 3 give 6.00.
                        promotion.DiscountAmount = OrderUtils.ToRound((master.SalePrice - promotion.BargainPrice) * qty, 2);                 //最终折扣金额
                        master.BargainReason = promotion.Reason;
                        if (master.SalePrice == 0m)
                        {
                            promotion.DiscountRate = 0m;
                        }
                        else
                        {
                            // The rate is the bargain-to-sale price ratio passed through
                            // ToDiscountPrice, e.g. 10.00 / 12.00.
                            promotion.DiscountRate = ToDiscountPrice(promotion.BargainPrice / master.SalePrice);
                        }

                        #region 判断是否固定抹零,调整议价优惠金额(固定抹零优先)

                        // This is the receivable before any carried rounding adjustment is
                        // applied; with the numbers above, 36.00 − 6.00 = 30.00.
                        decimal receivableAmount = promotion.Amount - promotion.DiscountAmount;

                        // When the original amount is positive, a negative result is turned into
                        // its magnitude before it is compared below.
                        if (receivableAmount < 0 && promotion.Amount > 0)
                        {
                            receivableAmount = receivableAmount * -1;
                        }

                        if (promotion.PromotionType == PromotionType.SaleW)
                        {
                            // The recomputed receivable is compared with the receivable already on
                            // the promotion, and any gap between them is treated as a rounding
                            // amount.
                            decimal diffAmount = receivableAmount - promotion.ReceivableAmount;

                            if (diffAmount != 0m)
                            {
                                // On a purchase the gap is added to the discount and saved as text
                                // in Ext1 so that later passes can use it; e.g. recomputed 30.00
                                // against a stored 29.50 gives 0.50, raising the discount from
                                // 6.00 to 6.50.
                                if (master.CashierAction == CashierAction.Purchase)
                                {
                                    promotion.DiscountAmount = promotion.DiscountAmount + diffAmount;
                                    promotion.Ext1 = diffAmount.ToString();
                                }
                                else if (string.IsNullOrWhiteSpace(promotion.Ext1) == false)
                                {
                                    // For other cashier actions, a positive amount saved earlier
                                    // in Ext1 is taken back out of the discount.
                                    decimal malingAmount = promotion.Ext1.ToDecimal();

                                    if (malingAmount > 0)
                                    {
                                        promotion.DiscountAmount = promotion.DiscountAmount - malingAmount;
                                    }
                                }
                            }
                        }
                        else if (string.IsNullOrWhiteSpace(promotion.Ext1) == false)
                        {
                            // For the bargain-commodity type the gap is not recomputed; an amount
                            // stored in Ext1 is subtracted on refunds and added in every other
                            // case.
                            if (master.CashierAction == CashierAction.Refund)
                            {
                                promotion.DiscountAmount = promotion.DiscountAmount - promotion.Ext1.ToDecimal();
                            }
                            else
                            {
                                promotion.DiscountAmount = promotion.DiscountAmount + promotion.Ext1.ToDecimal();
                            }
                        }

                        // ReceivableAmount is recomputed only when the reason is exactly this
                        // text; in every other case the value already on the promotion is kept,
                        // even though the discount may have changed.
                        if (promotion.Reason == "以秤内价格为准")
                        {
                            promotion.ReceivableAmount = promotion.Amount - promotion.DiscountAmount;
                        }

                        #endregion

                        promotion.ModifyUser = BusinessConsts.Worker.No;
                        promotion.ModifyDate = DateTimeUtil.GetNowFormat();
                    }
                    break;
                case PromotionType.DetailWipe:                      //单品抹零
                    {
                        // Amount is copied straight from master.Amount here, not computed as
                        // quantity × price, so refunds are not deducted from it.
                        promotion.Amount = master.Amount;   //原价
                        promotion.Price = master.Price;             //原价

                        master.Price = promotion.BargainPrice;
                        decimal qty = master.Quantity - master.RefundQuantity;

                        LogUtil.Info($"参与单品抹零的数量<{qty}>,指定优惠价格<{promotion.BargainPrice}>");
                        // The discount down to the specified price; e.g. qty 2, sale price 9.99
                        // and bargain 9.50 give 0.98.
                        promotion.DiscountAmount = ToRound(qty * (master.SalePrice - promotion.BargainPrice), 2);

                        // The remaining receivable is passed to the instance's CalculateMaling
                        // along with the single-item rule and enable setting keys; only a nonzero
                        // result changes the discount.
                        decimal malingAmount = Instance.CalculateMaling(promotion.Amount - promotion.DiscountAmount, "malingSingleRule", "malingSignleEnable");

                        if (malingAmount != decimal.Zero)
                        {
                            promotion.DiscountAmount += malingAmount;
                        }

                        if (master.SalePrice == 0m)
                        {
                            promotion.DiscountRate = 0m;
                        }
                        else
                        {
                            // The rate is the specified price over the sale price; a zero sale
                            // price gives a rate of zero and avoids a division by zero.
                            promotion.DiscountRate = ToDiscountPrice(promotion.BargainPrice / master.SalePrice);
                        }
                        // Because any maling amount was added to the discount above, the
                        // receivable already reflects the rounding.
                        promotion.ReceivableAmount = promotion.Amount - promotion.DiscountAmount;

                        promotion.ModifyUser = BusinessConsts.Worker.No;
                        promotion.ModifyDate = DateTimeUtil.GetNowFormat();
                    }
                    break;
                case PromotionType.LevelSale:                       //等级优惠
                    {
                        decimal qty = master.Quantity - master.RefundQuantity;

                        LogUtil.Info($"参与等级优惠的数量<{qty}>,优惠价格<{promotion.BargainPrice}>");
                        // Amount uses the current Price, but the discount below uses SalePrice, so
                        // the two bases can differ when the line was already discounted.
                        promotion.Amount = (qty * master.Price).ToRound();  //原价
                        promotion.Price = master.Price;             //原价

                        // The level price is assigned without rounding, while the discount and
                        // bargain branches round it.
                        master.Price = promotion.BargainPrice;
                        promotion.DiscountAmount = ToRound(qty * (master.SalePrice - promotion.BargainPrice), 2);

                        if (master.SalePrice == 0)
                        {
                            promotion.DiscountRate = 0;
                        }
                        else
                        {
                            promotion.DiscountRate = ToDiscountPrice(promotion.BargainPrice / master.SalePrice);
                        }
                        promotion.ReceivableAmount = promotion.Amount - promotion.DiscountAmount;

                        promotion.ModifyUser = BusinessConsts.Worker.No;
                        promotion.ModifyDate = DateTimeUtil.GetNowFormat();
                    }
                    break;
                // Same formulas as the level-price branch: quantity net of refunds, a discount
                // measured from SalePrice to the bargain price, and the rate as their ratio.
                case PromotionType.PLUSMEMBER:
                    {
                        decimal qty = master.Quantity - master.RefundQuantity;

                        LogUtil.Info($"参与PLUS会员价优惠的数量<{qty}>,优惠价格<{promotion.BargainPrice}>");
                        promotion.Amount = (qty * master.Price).ToRound();  //原价
                        promotion.Price = master.Price;             //原价

                        master.Price = promotion.BargainPrice;
                        promotion.DiscountAmount = ToRound(qty * (master.SalePrice - promotion.BargainPrice), 2);

                        if (master.SalePrice == 0)
                        {
                            promotion.DiscountRate = 0;
                        }
                        else
                        {
                            promotion.DiscountRate = ToDiscountPrice(promotion.BargainPrice / master.SalePrice);
                        }
                        promotion.ReceivableAmount = promotion.Amount - promotion.DiscountAmount;

                        promotion.ModifyUser = BusinessConsts.Worker.No;
                        promotion.ModifyDate = DateTimeUtil.GetNowFormat();
                    }
                    break;

                case PromotionType.OnlinePromotion:
                    #region 线上优惠

                    // Only the plan codes listed below are handled; any other plan does nothing in
                    // this inner switch, and the outer break leaves both objects unchanged.
                    switch (promotion.PromotionPlan)
                    {
                        case "b_t_s_ryx":
                        case "c_t_s_ryx":
                        case "p_t_s_ryx":
                        case "p_t_s_zjtj":
                        case "p_t_s_fullquantity":
                        case "p_d_s_fullmoney":
                        case "b_d_s_fullmoney":
                        case "c_d_s_fullmoney":
                        case "a_d_s_fullmoney":
                        case "p_d_s_fullquantity":
                        case "b_d_s_fullquantity":
                        case "c_d_s_fullquantity":
                        case "a_d_s_fullquantity":
                        case "p_d_s_zjzk":
                        case "b_d_s_zjzk":
                        case "c_d_s_zjzk":
                        case "a_d_s_zjzk":
                        case "p_f_s_npmgiftproduct":
                        case "b_f_s_npmgiftproduct":
                        case "c_f_s_npmgiftproduct":
                        case "a_f_s_npmgiftproduct":
                        case "p_f_s_singlensm":
                        case "p_f_s_doublensm":
                        case "b_f_s_singlensm":
                        case "b_f_s_doublensm":
                        case "c_f_s_singlensm":
                        case "c_f_s_doublensm":
                        case "a_f_s_singlensm":
                        case "a_f_s_doublensm":
                        case "c_d_m_rxz":
                        case "b_d_m_rxz":
                        case "p_d_m_rxz":
                        case "cab_d_m_zjzk":
                        case "cab_d_m_fullquantity":
                        case "cab_d_m_fullmoney":
                        case "cob_d_m_fullquantity":
                        case "cob_d_m_fullmoney":
                        case "cab_t_m_ryx":
                        case "cob_t_m_ryx":
                        case "cab_f_m_npmgiftproduct":
                        case "cab_f_m_singlensm":
                        case "cab_f_m_doublensm":
                        case "cab_f_m_quantitygiftproduct":
                        case "cob_f_m_npmgiftproduct":
                        case "cob_f_m_singlensm":
                        case "cob_f_m_doublensm":
                        case "cob_f_m_quantitygiftproduct":
                        case "b_f_s_giftlowerproduct":
                        case "c_f_s_giftlowerproduct":
                        case "a_f_s_giftlowerproduct":
                        case "p_f_m_giftlowerproduct":
                        case "cab_f_m_giftlowerproduct":
                        case "cob_f_m_giftlowerproduct":
                        case "p_t_s_doubleprice":
                        case "c_t_s_doubleprice":
                        case "b_t_s_doubleprice":
                        case "p_t_s_tjzh":
                            {
                                decimal qty = master.Quantity - master.RefundQuantity;

                                LogUtil.Info($"参与线上优惠<{promotion.PromotionPlan}>的数量<{qty}>,优惠价格<{promotion.BargainPrice}>");

                                // The amount the discount applies to, based on the price before it
                                // is replaced further down.
                                promotion.Amount = (qty * master.Price).ToRound();      //优惠发生金额
                                promotion.Price = master.Price;                         //原价

                                // Suspended lines subtract the rounded bargain total from the
                                // line's Amount, as in the discount branch, so the line's
                                // receivable stays equal to the one already held.
                                if (master.JoinType == OrderItemJoinType.Suspend)
                                {
                                    //2023-04-26
                                    //挂单重算会出现小数点问题--数量*折扣价 - 商品应收 == 0.01，为了商品应收一致，不挂单重新计算
                                    promotion.DiscountAmount = master.Amount - ToRound(promotion.BargainPrice * qty, 2);
                                }
                                else
                                {
                                    // For other lines the discount is measured from SalePrice;
                                    // e.g. qty 2, sale price 5.00 and bargain 4.00 give 2.00.
                                    promotion.DiscountAmount = ToRound(qty * (master.SalePrice - promotion.BargainPrice), 2);//优惠金额
                                }

                                if (master.SalePrice == 0m || master.Price == 0m)
                                {
                                    promotion.DiscountRate = 0m;
                                }
                                else
                                {
                                    // This rate divides by master.Price, which has not yet been
                                    // replaced by the bargain price at this point; the guard above
                                    // checks both SalePrice and Price.
                                    promotion.DiscountRate = ToDiscountPrice(promotion.BargainPrice / master.Price);
                                }

                                // Ext1 holds an extra amount, subtracted from the discount on
                                // refunds and added to it otherwise, e.g. 2.00 plus an Ext1 of
                                // 0.30 gives 2.30.
                                if (string.IsNullOrWhiteSpace(promotion.Ext1) == false)
                                {
                                    if (master.CashierAction == CashierAction.Refund)
                                    {
                                        promotion.DiscountAmount = promotion.DiscountAmount - promotion.Ext1.ToDecimal();
                                    }
                                    else
                                    {
                                        promotion.DiscountAmount = promotion.DiscountAmount + promotion.Ext1.ToDecimal();
                                    }
                                }

                                master.Price = promotion.BargainPrice;

                                promotion.ReceivableAmount = promotion.Amount - promotion.DiscountAmount;

                                promotion.ModifyUser = BusinessConsts.Worker.No;
                                promotion.ModifyDate = DateTimeUtil.GetNowFormat();

                                // Only this branch attaches the promotion to the line's Promotions
                                // list, and it checks with Equals first so the same promotion is
                                // not added twice.
                                if (master.Promotions.Exists(x => x.Equals(promotion)) == false)
                                {
                                    master.Promotions.Add(promotion);
                                }
                            }
                            break;
                    }
                    break;

                #endregion

                case PromotionType.AbGiftPromotionPro:
                    {
                        // The bundled-item allocation counts the full quantity, refunded units
                        // included, and rounds its discount to four places instead of two.
                        decimal qty = master.Quantity;

                        LogUtil.Info($"参与捆绑商品分摊的数量<{qty}>,优惠价格<{promotion.BargainPrice}>");

                        promotion.Amount = (qty * master.Price).ToRound();      //优惠发生金额
                        promotion.Price = master.Price;                         //原价

                        master.Price = promotion.BargainPrice;
                        // e.g. qty 3, sale price 10.00 and bargain 9.3333 give 3 × 0.6667 = 2.0001
                        // at four decimal places.
                        promotion.DiscountAmount = ToRound(qty * (master.SalePrice - promotion.BargainPrice), 4);

                        if (master.SalePrice == 0m)
                        {
                            promotion.DiscountRate = 0m;
                        }
                        else
                        {
                            promotion.DiscountRate = ToDiscountPrice(promotion.BargainPrice / master.SalePrice);
                        }

                        promotion.ReceivableAmount = promotion.Amount - promotion.DiscountAmount;

                        promotion.ModifyUser = BusinessConsts.Worker.No;
                        promotion.ModifyDate = DateTimeUtil.GetNowFormat();
                    }
                    break;
                case PromotionType.CustomerZdy:               //会员折上折
                    {
                        // Works backwards from a discount amount already on the promotion, not
                        // from a bargain price.
                        decimal qty = master.Quantity;

                        LogUtil.Info($"参与抹零分摊的数量<{qty}>,抹零金额<{promotion.DiscountAmount}>");

                        promotion.Amount = master.ReceivableAmount;      //优惠发生金额
                        promotion.Price = master.Price;                         //原价

                        // The new unit price is the line's receivable minus that discount, divided
                        // by quantity and rounded to four places; e.g. receivable 20.00, discount
                        // 2.00 and qty 4 give 4.50. A zero quantity gives 0 and avoids the
                        // division.
                        master.Price = master.Quantity == 0m ? 0m : ToRound((master.ReceivableAmount - promotion.DiscountAmount) / master.Quantity, 4);
                        // The derived price is written back as the bargain price, so the rate
                        // below compares it with the old price.
                        promotion.BargainPrice = master.Price;

                        if (promotion.Price == 0m)
                        {
                            promotion.DiscountRate = 0m;
                        }
                        else
                        {
                            // The rate compares with the price from before the change, held in
                            // promotion.Price, not with SalePrice; e.g. 4.50 / 5.00.
                            promotion.DiscountRate = ToDiscountPrice(promotion.BargainPrice / promotion.Price);
                        }

                        // The receivable is the line's receivable less the discount, e.g. 20.00 −
                        // 2.00 = 18.00, which equals the new price times the quantity apart from
                        // rounding.
                        promotion.ReceivableAmount = promotion.Amount - promotion.DiscountAmount;

                        promotion.ModifyUser = BusinessConsts.Worker.No;
                        promotion.ModifyDate = DateTimeUtil.GetNowFormat();
                    }
                    break;
            }
        }
    }
}
