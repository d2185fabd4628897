/*
 * Turns combination (组合) and amount-reduction (满减) strategies into promotion records and appends
 * them to attempt.ftOfOrder.attendPromotions, a list that every step shares. Classic cuts the
 * quantity of each eligible order line into whole rule bundles plus a remainder, then records one
 * promotion order per line with one split per piece. ByClassicCommodityChange reads the first
 * non-gift record for the ticket Sn, so such a record must already exist, for example from
 * Classic. Each split that meets its rule's threshold becomes a repriced clone of the order and is
 * removed from that record. ByClassicCommodityDiscount and ByClassicPrice leave order lines alone
 * and record one split per Combined tier, keyed by its Amount.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// 促销引擎
    /// </summary>
    public partial class PromotionEngine
    {

        #region 组合类促销

        #region 无差别逻辑
        /// <summary>
        /// 分拆所有促销类型
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="attempt">促销</param>
        private void Classic(PromotionOrder order, PromotionAttempt attempt)
        {
            // Rules come from the 组合 strategy. Blacklist and whitelist IDs are compared with line
            // SpecIds, and an empty whitelist lets every spec that is not blacklisted through.
            var strategy = attempt.ByStrategy(PromotionType.组合);
            //加载所有的商品的特例
            var blackSpecIds = strategy.HaveBlackList() ? strategy.blacks.Select(x => x.Id).ToList() : new List<string>();
            var whiteSpecIds = strategy.HaveWhiteList() ? strategy.whites.Select(x => x.Id).ToList() : new List<string>();
            //找到可以用无差别用特价的商品
            var whiteItems = order.Items.Where(x => blackSpecIds.Contains(x.SpecId) == false && (whiteSpecIds.Count > 0 ? whiteSpecIds.Contains(x.SpecId) : true) && strategy.Speciaiities.Select(e => e.SpecId).Contains(x.SpecId)).ToList() ;
            // A line is eligible only if its spec is not blacklisted, passes the whitelist and has
            // at least one rule in Speciaiities. If no line is eligible, nothing is recorded.
            if (whiteItems.IsNull() || whiteItems.Count <= 0)
            return;
            whiteItems.ForEach(item =>
            {
                // Each line gets a fresh rule list from ObjectCopyUtil.DeepCloneByEmit, and the
                // Amount set on a chosen rule below is written onto objects in that list.
                List<PromotionProduct> specRules = ObjectCopyUtil.DeepCloneByEmit(strategy.Speciaiities);
                decimal totalQuantity = item.Quantity;
                // These are the lines sharing this spec. When there is more than one, a matched
                // rule takes the whole remaining quantity in one split instead of whole multiples.
                var searchItems = order.Items.Where(x => x.SpecId == item.SpecId);
                //加载可以用的特价商品列表
                if (!specRules.IsEmpty() && specRules.Count > 0 || whiteItems.Count() > 1)
                {
                    //创建分拆单
                    List<Tuple<decimal, PromotionProduct>> splitRules = new List<Tuple<decimal, PromotionProduct>>();
                    // Each pass either lowers leftQuantity by a positive multiple or sets it to 0.
                    // For example, 7 units with a 3-unit rule on a single line end as the splits
                    // (6, rule) and (1, null).
                    decimal leftQuantity = totalQuantity;
                    while (leftQuantity > 0)
                    {
                        // 更低的满足条件,并且用整单特价的商品列表
                        var FineRules = specRules.FindAll(x => leftQuantity >= x.LowerQuantityLimit && x.SpecId == item.SpecId);
                        // With several eligible lines, the threshold is checked against their
                        // combined quantity. A rule can therefore stay matched for a remainder
                        // smaller than its LowerQuantityLimit, and that remainder reaches the rule
                        // through the else branch because canUseTimes is 0.
                        if (whiteItems.Count() > 1)
                        {                                   
                            FineRules = specRules.FindAll(x => whiteItems.Sum(c => c.Quantity) >= x.LowerQuantityLimit && x.SpecId == item.SpecId);
                        }
                        if (!FineRules.IsEmpty() && FineRules.Count > 0)
                        {
                            // FineRules already holds only rules of this spec, so this takes the
                            // first in list order, not the largest threshold.
                            var fineRule = FineRules.FirstOrDefault(x => x.SpecId == item.SpecId);
                            //当前可以匹配规则
                            decimal rules_quantity = fineRule.LowerQuantityLimit;//一个规则数量
                            // This is the largest whole multiple of the rule quantity that fits,
                            // because decimal.ToInt32 truncates: left 7 and limit 3 give 7 / 3 =
                            // 2.33, then 2, then 6. A zero limit yields 0 instead of dividing by
                            // zero.
                            decimal canUseTimes = rules_quantity == 0
                                ? 0
                                : decimal.ToInt32(leftQuantity / rules_quantity) * rules_quantity; //可以匹配次数
                            // This is the price of one full bundle: limit 3 at special price 10
                            // gives an Amount of 30.
                            fineRule.Amount = rules_quantity * fineRule.SpecialPrice;//商品特价总价
                            //有可以匹配的规则 
                            if (canUseTimes != 0 && searchItems.Count() == 1)
                            {
                                // The full bundles are split off, and the rest waits for the next
                                // pass, where only a lower or equal threshold can match.
                                splitRules.Add(new Tuple<decimal, PromotionProduct>(canUseTimes, fineRule));//添加切分
                                leftQuantity = leftQuantity - canUseTimes;
                            }
                            else
                            {
                                // Either no whole bundle fits or the spec sits on several lines,
                                // so the remainder goes to the rule in one piece and the loop
                                // ends.
                                splitRules.Add(new Tuple<decimal, PromotionProduct>(leftQuantity, fineRule));
                                leftQuantity = 0;
                            }
                        }
                        else //没有规则
                        {
                            // A null rule marks quantity left at its normal price.
                            splitRules.Add(new Tuple<decimal, PromotionProduct>(leftQuantity, null));//没有满足的直接切分剩余
                            leftQuantity = 0;
                        }
                    }
                    if (splitRules.Count > 0)
                    {
                        // One promotion order is created per eligible line and carries the
                        // ticket's identifiers. ByClassicCommodityChange finds it later by
                        // PromotionSn with GiftFlag false.
                        PromotionOrder promotionOrder = PromotionBusiness.NewPromotion(order,(PromotionType)PromotionType.组合);
                        promotionOrder.OnlineFlag = 1;
                        promotionOrder.Reason = $"组合特价:{attempt.ftOfOrder.ticket.Title}";
                        promotionOrder.Enabled = true;
                        promotionOrder.PromotionId = attempt.promotionId;
                        promotionOrder.PromotionMode = attempt.ftOfOrder.ticket.Mode;
                        promotionOrder.ScopeType = attempt.ftOfOrder.ticket.ScopeType;
                        promotionOrder.PromotionSn = attempt.ftOfOrder.ticket.Sn;
                        promotionOrder.PromotionPlan = attempt.ftOfOrder.ticket.Type;
                        promotionOrder.ScheduleId = attempt.ftOfOrder.ticket.ScheduleId;
                        promotionOrder.ScheduleSn = attempt.ftOfOrder.ticket.ScheduleSn;
                        promotionOrder.GiftFlag = false;
                        // Only the current line is listed, even when its spec appears on other
                        // lines.
                        promotionOrder.EffectItems = new List<OrderItem> { item };
                        List<Tuple<decimal, PromotionEntity>> splitList = new List<Tuple<decimal, PromotionEntity>>();

                        // Each split becomes a PromotionEntity keyed by the split quantity, whose
                        // single product is the split's rule (null for the normal-price
                        // remainder). That rule is also added to attempt.ApplyPromotionList.
                        splitRules.ForEach(x =>
                        {
                            PromotionEntity promotion = new PromotionEntity();
                            promotion.Ticket = attempt.ftOfOrder.ticket;
                            promotion.Products = new List<PromotionProduct> { x.Item2 };
                            promotion.Quantity = x.Item1;
                            splitList.Add(new Tuple<decimal, PromotionEntity>(x.Item1, promotion));
                            attempt.ApplyPromotionList.Add(x.Item2);
                        });
                       
                        promotionOrder.SplitList = splitList;
                        attempt.ftOfOrder.attendPromotions.Add(promotionOrder);
                    }
                }
            });
        }
        #endregion
        #region 差异促销
        /// <summary>
        /// 变价组合处理
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="attempt">促销</param>
        private void ByClassicCommodityChange(PromotionOrder order, PromotionAttempt attempt)
        {
            var strategy = attempt.ByStrategy(PromotionType.组合);

            var specRules = ObjectCopyUtil.DeepCloneByEmit(strategy.Speciaiities);

            // This takes the first non-gift record for the current ticket Sn. Without one there is
            // nothing to reprice.
            var changePrice = attempt.ftOfOrder.attendPromotions.Where(x => x.GiftFlag == false && x.PromotionSn == attempt.ftOfOrder.ticket.Sn).FirstOrDefault();
            if (changePrice.IsNull())
                return;
            // Iterating a snapshot lets splits be removed from SplitList inside the loop without
            // breaking the enumeration.
            foreach (var split in changePrice.SplitList.ToList())
            {
                //筛选规则
                var limitRule = specRules.Where(x => x.SpecId == split.Item2.Products.FirstOrDefault()?.SpecId && x.LowerQuantityLimit > 0 && x.LowerQuantityLimit <= split.Item2.Quantity);
                // A split qualifies when a rule for its product's spec has a positive
                // LowerQuantityLimit no greater than the split quantity. The first such rule in
                // list order supplies the price.
                if (limitRule.HasItes())
                {
                    //订单商品组合加载
                    PromotionOrder intercept = order.Clone();
                    // The repricing below is applied to the lines of the order's Clone() that
                    // match the split product's spec, category and brand.
                    intercept.Items = intercept.Items.Where(x => x.SpecId == split.Item2.Products.FirstOrDefault().SpecId && x.CategoryId == split.Item2.Products.FirstOrDefault().CategoryId && x.BrandId == split.Item2.Products.FirstOrDefault().BrandId).ToList();
                    intercept.OnlineFlag = 1;
                    intercept.Items.ForEach(x =>
                    {
                        // Original values are saved before they are overwritten, so each discount
                        // can be taken as the new value minus the old.
                        x.OriginSubtotal = x.Subtotal;
                        x.OriginUnitPrice = x.UnitPrice;
                        // SpecialPrice is spread over LowerQuantityLimit. A price of 10 for 3
                        // units at quantity 6 gives a subtotal of 20 and a unit price of 3.333…,
                        // and against an original subtotal of 30 both discount fields become -10.
                        x.Subtotal = limitRule.FirstOrDefault().SpecialPrice / limitRule.FirstOrDefault().LowerQuantityLimit * x.Quantity;
                        x.UnitPrice = x.Subtotal / x.Quantity;
                        x.IntegralDiscount = x.Subtotal - x.OriginSubtotal;
                        x.PromotionId = intercept.PromotionId;
                        x.PromotionIncomeFlag = intercept.OnlineFlag;
                        x.PromotionDiscount = x.Subtotal - x.OriginSubtotal;
                        x.PromotionPlan = intercept.PromotionPlan;
                    });
                    intercept.Reason = $"组合特价:{limitRule.FirstOrDefault().SpecCode}";
                    intercept.PromotionGiftProducts = null;
                    intercept.PromotionReason = limitRule.FirstOrDefault().SpecCode;
                    intercept.PromotionIntegral = limitRule.FirstOrDefault().SpecialPrice;
                    string promotionText = DataCommon.FormatText(DataCommon.GeneratePromotionText(split));
                    //生成单条特价促销
                    intercept.PromotionText = promotionText;
                    intercept.PromotionReason = DataCommon.GenerateOrderPromotionReason(split);
                    intercept.AttendPromotions = new List<PromotionOrder>();
                    // The repriced clone is recorded as a promotion of its own, and the split is
                    // dropped from the source record so it is handled once.
                    attempt.ftOfOrder.attendPromotions.Add(intercept);
                    changePrice.SplitList.Remove(split);
                }
            }
        }

        /// <summary>
        /// 差异商品组合折让处理
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="attempt">促销</param>
        private void ByClassicCommodityDiscount(PromotionOrder order, PromotionAttempt attempt)
        {
            // Order lines are not touched here. One split is recorded per Combined tier, keyed by
            // the tier's Amount, with the tier stored as the entity's Strategy.
            var strategy = attempt.ByStrategy(PromotionType.组合);
            Dictionary<string, List<PromotionGiftProduct>> gifMaps = new Dictionary<string, List<PromotionGiftProduct>>();
            strategy.Combineds.ForEach(c => {
                if (c.Attach.IsEmpty() == false && c.Attach.HasItes()
                && !gifMaps.ContainsKey(c.Id))
                {
                    gifMaps.Add(c.Id, c.Attach);
                }
            });
            PromotionOrder promotionOrder = PromotionBusiness.NewPromotion(order,PromotionType.组合);
            promotionOrder.OnlineFlag = 1;
            promotionOrder.Reason = $"组合折让特价:{attempt.ftOfOrder.ticket.Title}";
            promotionOrder.Enabled = true;
            promotionOrder.PromotionId = attempt.promotionId;
            promotionOrder.PromotionMode = attempt.ftOfOrder.ticket.Mode;
            promotionOrder.ScopeType = attempt.ftOfOrder.ticket.ScopeType;
            promotionOrder.PromotionSn = attempt.ftOfOrder.ticket.Sn;
            promotionOrder.PromotionPlan = attempt.ftOfOrder.ticket.Type;
            promotionOrder.ScheduleId = attempt.ftOfOrder.ticket.ScheduleId;
            promotionOrder.ScheduleSn = attempt.ftOfOrder.ticket.ScheduleSn;
            promotionOrder.GiftFlag = false;
            promotionOrder.PromotionGiftProducts = null;
            promotionOrder.EffectItems = new List<OrderItem>();
            List<Tuple<decimal, PromotionEntity>> splitList = new List<Tuple<decimal, PromotionEntity>>();

            strategy.Combineds.ForEach(x =>
            {
                PromotionEntity promotion = new PromotionEntity();
                promotion.Ticket = attempt.ftOfOrder.ticket;
                promotion.Strategy = x;
                splitList.Add(new Tuple<decimal, PromotionEntity>(x.Amount, promotion));
            });

            promotionOrder.SplitList = splitList;
            attempt.ftOfOrder.attendPromotions.Add(promotionOrder);
        }
        #endregion
        #endregion

        #region 满金额策略无差别处理
        /// <summary>
        /// 金额满减折让处理
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="attempt">促销</param>
        private void ByClassicPrice(PromotionOrder order, PromotionAttempt attempt)
        {
            // This follows the same recording scheme as ByClassicCommodityDiscount for the 满减
            // strategy and adds summary fields.
            var strategy = attempt.ByStrategy(PromotionType.满减);

            Dictionary<string, List<PromotionGiftProduct>> gifMaps = new Dictionary<string, List<PromotionGiftProduct>>();
            strategy.Combineds.ForEach(c => {
                if (c.Attach.IsEmpty() == false && c.Attach.HasItes()
                && !gifMaps.ContainsKey(c.Id))
                {
                    gifMaps.Add(c.Id, c.Attach);
                }
            });
            PromotionOrder promotionOrder = PromotionBusiness.NewPromotion(order,PromotionType.满减);
            promotionOrder.OnlineFlag = 1;
            // Every tier Amount is listed: tiers 50 and 100 give 满额折让>击中50,100 before
            // DataCommon.FormatText.
            string promotionText = DataCommon.FormatText(string.Format("满额折让>击中{0}", string.Join(",", strategy.Combineds.Select(x => x.Amount))));
            promotionOrder.PromotionText = promotionText;
            promotionOrder.Reason = $"满减折让:{attempt.ftOfOrder.ticket.Title}";
            promotionOrder.Enabled = true;
            promotionOrder.PromotionId = attempt.promotionId;
            promotionOrder.PromotionMode = attempt.ftOfOrder.ticket.Mode;
            promotionOrder.ScopeType = attempt.ftOfOrder.ticket.ScopeType;
            promotionOrder.PromotionSn = attempt.ftOfOrder.ticket.Sn;
            promotionOrder.PromotionPlan = attempt.ftOfOrder.ticket.Type;
            promotionOrder.ScheduleId = attempt.ftOfOrder.ticket.ScheduleId;
            promotionOrder.ScheduleSn = attempt.ftOfOrder.ticket.ScheduleSn;
            promotionOrder.GiftFlag = false;
            promotionOrder.PromotionGiftProducts = null;
            promotionOrder.EffectItems = new List<OrderItem>();
            List<Tuple<decimal, PromotionEntity>> splitList = new List<Tuple<decimal, PromotionEntity>>();

            strategy.Combineds.ForEach(x =>
            {
                PromotionEntity promotion = new PromotionEntity();
                promotion.Ticket = attempt.ftOfOrder.ticket;
                promotion.Strategy = x;              
                splitList.Add(new Tuple<decimal, PromotionEntity>(x.Amount, promotion));
            });

            promotionOrder.SplitList = splitList;
            // Reason and integral come from the tier with the largest Amount, and TotalAmount sums
            // every tier, so tiers 50 and 100 give an integral of 100 and a total of 150.
            promotionOrder.PromotionReason = strategy.Combineds.MaxBy(x => x.Amount).Name;
            promotionOrder.PromotionIntegral = strategy.Combineds.MaxBy(x => x.Amount).Amount;
            promotionOrder.TotalAmount = splitList.Sum(x => x.Item1);
            attempt.ftOfOrder.attendPromotions.Add(promotionOrder);
        }
        #endregion
    }
}
