/*
 * Applies special-price (特价), tiered reduction (折扣) and tiered gift (赠送) strategies and appends
 * the results to attempt.ftOfOrder.attendPromotions. OverflowIntegral and OverflowIntegralGift set
 * a gift's post-gift price from the special-price rule for its spec. ByChargeOff works in two
 * phases: it first splits each eligible line into rule bundles and records them as Classic does.
 * It then takes the first record sharing the applied rules' PromotionSn, turns each priced split
 * into a repriced order clone, removes that split and lowers the order Amount. ByClassicCombined
 * picks the highest tier reached per spec and reprices the order's own lines, while the reduce and
 * gift methods only record their tiers.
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
        #region 订单日期策略无差别特价特例
        /// <summary>
        /// 归整整单特价
        /// </summary>
        /// <param name="order">原销售单</param>
        /// <param name="specRules">匹配的商品特价规则</param>
        private void OverflowIntegral(PromotionOrder order, List<PromotionProduct> specRules)
        {
            // An order without gift products is left unchanged. Otherwise every gift is checked,
            // because all filters are passed as null.
            if (order.PromotionGiftProducts == null || order.PromotionGiftProducts.Count <= 0)
                return;
            OverflowIntegralGift(order.PromotionGiftProducts, specRules, null, null, null);
        }

        /// <summary>
        /// 归整赠品特价：赠品规格有特价规则时，赠品的赠后价格取规则特价
        /// </summary>
        /// <param name="giftProducts">赠品</param>
        /// <param name="specRules">匹配的商品特价规则</param>
        /// <param name="blackSpecIds">不参与的规格，空时不限</param>
        /// <param name="whiteSpecIds">只参与的规格，空时不限</param>
        /// <param name="items">赠品须在其中的明细，空时不限</param>
        private void OverflowIntegralGift(List<PromotionGiftProduct> giftProducts, List<PromotionProduct> specRules, List<string> blackSpecIds, List<string> whiteSpecIds, List<OrderItem> items)
        {
            // Filters are compared with gift.DetailId, treated as a spec ID. A null blacklist, or
            // a null or empty whitelist, sets no limit. A non-null items list, even an empty one,
            // skips each gift whose DetailId matches no line SpecId.
            if (giftProducts == null || specRules == null)
                return;
            foreach (var gift in giftProducts)
            {
                if (blackSpecIds != null && blackSpecIds.Contains(gift.DetailId))
                    continue;
                if (whiteSpecIds != null && whiteSpecIds.Count > 0 && !whiteSpecIds.Contains(gift.DetailId))
                    continue;
                if (items != null && !items.Exists(x => x.SpecId == gift.DetailId))
                    continue;
                // The first rule for the spec sets the post-gift price, and a gift without a rule
                // keeps its ItemPriceAfter.
                var specRule = specRules.FirstOrDefault(x => x.SpecId == gift.DetailId);
                if (specRule != null)
                {
                    gift.ItemPriceAfter = specRule.SpecialPrice;
                }
            }
        }

        /// <summary>
        /// 自动验证折让
        /// </summary>
        /// <param name="args">折让参数</param>
        /// <param name="attempt">处理参数</param>
        private void ByChargeOff(PromotionArgs args, PromotionAttempt attempt)
        {
            //加载变价特例
            PromotionStrategy stategy = attempt.ByStrategy(PromotionType.特价);
            // Without a 特价 strategy or its rules there is nothing to price, and the order is left
            // as it is.
            if (stategy.IsNull() || stategy.Speciaiities.IsEmpty())
                return;
            // This holds each spec ID that has a rule. When a SpecId repeats, the first rule is
            // kept.
            Dictionary<string, object> productList = new();
            List<PromotionProduct> ApplyPromotionList = new List<PromotionProduct>();
            //加载所有的商品的特例
            stategy.Speciaiities.ForEach(x => { if (!productList.ContainsKey(x.SpecId)) { productList.Add(x.SpecId, x); } });
            //找到可以用整单特价的商品
            var whiteItems = attempt.ftOfOrder.order.Items.Where(x => productList.ContainsKey(x.SpecId));
            // whiteItems is a lazy query over the order lines, and it runs again on each Count()
            // and Sum() below.
            foreach (var item in whiteItems)
            {
                // The rules used for splitting are cloned from attempt.stategyOfSpeicaility, not
                // from the strategy that chose the lines above.
                var specRules = ObjectCopyUtil.DeepCloneByEmit(attempt.stategyOfSpeicaility.Speciaiities);

                decimal totalQuantity = item.Quantity;
                var searchItems = attempt.ftOfOrder.order.Items.Where(x => x.SpecId == item.SpecId);
                //加载可以用的特价商品列表
                if (!specRules.IsEmpty() && specRules.Count > 0)
                {
                    // This is checked against rules of every spec, so one low threshold anywhere
                    // lets the line be split. With several eligible lines the split runs anyway.
                    var quantityRules = specRules.FindAll(x => totalQuantity >= x.LowerQuantityLimit);
                    if (!quantityRules.IsEmpty() && quantityRules.Count > 0 || whiteItems.Count() > 1)
                    {
                        //创建分拆单
                        List<Tuple<decimal, PromotionProduct>> splitRules = new List<Tuple<decimal, PromotionProduct>>();
                        // Splitting works as in Classic, and each pass either removes a positive
                        // multiple or ends the loop by setting leftQuantity to 0.
                        decimal leftQuantity = totalQuantity;
                        while (leftQuantity > 0)
                        {
                            // 更低的满足条件,并且用整单特价的商品列表
                            var FineRules = specRules.FindAll(x => leftQuantity >= x.LowerQuantityLimit && x.SpecId == item.SpecId);
                            // With several eligible lines, their combined quantity decides the
                            // match, so a short remainder can still pick up the rule through the
                            // else branch.
                            if (whiteItems.Count() > 1)
                            {
                                FineRules = specRules.FindAll(x => whiteItems.Sum(c => c.Quantity) >= x.LowerQuantityLimit && x.SpecId == item.SpecId);
                            }
                            if (!FineRules.IsEmpty() && FineRules.Count > 0)
                            {
                                var fineRule = FineRules.FirstOrDefault(x => x.SpecId == item.SpecId);
                                //当前可以匹配规则
                                decimal rules_quantity = fineRule.LowerQuantityLimit;//一个规则数量
                                // This truncates to whole bundles: left 10 and limit 4 give 10 / 4
                                // = 2.5, then 2, then 8. A zero limit gives 0.
                                decimal canUseTimes = rules_quantity == 0
                                    ? 0
                                    : decimal.ToInt32(leftQuantity / rules_quantity) * rules_quantity; //可以匹配次数
                                fineRule.Amount = rules_quantity * fineRule.SpecialPrice;//商品特价总价
                                //有可以匹配的规则 
                                if (canUseTimes != 0 && searchItems.Count() == 1)
                                {
                                    // The bundled quantity is split off and the remainder is tried
                                    // again in the next pass.
                                    splitRules.Add(new Tuple<decimal, PromotionProduct>(canUseTimes, fineRule));//添加切分
                                    leftQuantity = leftQuantity - canUseTimes;
                                }
                                else
                                {
                                    // The spec is on several lines or no whole bundle fits, so all
                                    // of the remainder goes to the rule.
                                    splitRules.Add(new Tuple<decimal, PromotionProduct>(leftQuantity, fineRule));
                                    leftQuantity = 0;
                                }
                            }
                            else //没有规则
                            {
                                // The unmatched remainder is kept with a null rule, and the second
                                // phase skips it.
                                splitRules.Add(new Tuple<decimal, PromotionProduct>(leftQuantity, null));//没有满足的直接切分剩余
                                leftQuantity = 0;
                            }
                        }
                        if (splitRules.Count > 0)
                        {
                            // One promotion order is created per eligible line, and the second
                            // phase below consumes its splits.
                            PromotionOrder promotionOrder = PromotionBusiness.NewPromotion(attempt.ftOfOrder.order, PromotionType.特价);
                            promotionOrder.OnlineFlag = 1;
                            promotionOrder.Reason = "组合特价";
                            promotionOrder.Enabled = true;
                            promotionOrder.PromotionId = attempt.promotionId;
                            promotionOrder.PromotionMode = attempt.ftOfOrder.ticket.Mode;
                            promotionOrder.ScopeType = attempt.ftOfOrder.ticket.ScopeType;
                            promotionOrder.PromotionSn = attempt.ftOfOrder.ticket.Sn;
                            promotionOrder.PromotionPlan = attempt.ftOfOrder.ticket.Type;
                            promotionOrder.ScheduleId = attempt.ftOfOrder.ticket.ScheduleId;
                            promotionOrder.ScheduleSn = attempt.ftOfOrder.ticket.ScheduleSn;
                            promotionOrder.GiftFlag = false;
                            promotionOrder.EffectItems = new List<OrderItem> { item };
                            List<Tuple<decimal, PromotionEntity>> splitList = new List<Tuple<decimal, PromotionEntity>>();


                            // Unlike Classic, Quantity is not set on the entity, and null rules
                            // are kept out of the local ApplyPromotionList. Only priced splits
                            // reach the second phase.
                            splitRules.ForEach(x =>
                            {
                                PromotionEntity promotion = new PromotionEntity();
                                promotion.Ticket = attempt.ftOfOrder.ticket;
                                promotion.Products = new List<PromotionProduct> { x.Item2 };
                                splitList.Add(new Tuple<decimal, PromotionEntity>(x.Item1, promotion));
                                if (x.Item2 != null)
                                    ApplyPromotionList.Add(x.Item2);
                            });

                            promotionOrder.SplitList = splitList;
                            attempt.ftOfOrder.attendPromotions.Add(promotionOrder);
                        }
                    }
                }
            }

            // If no split got a rule, no line is repriced.
            if (ApplyPromotionList.Count <= 0)
                return;
            // Records are matched by the PromotionSn of the first applied rule, and the first
            // entry with that Sn in attendPromotions is used.
            List<PromotionOrder> calssicOrder = attempt.ftOfOrder.attendPromotions.Where(x => x.PromotionSn == ApplyPromotionList.FirstOrDefault().PromotionSn).ToList();
            //分拆拆单
            var changePrice = calssicOrder.FirstOrDefault();
            if (changePrice == null)
                return;
            // Iterating a snapshot lets splits be removed inside the loop.
            foreach (var split in changePrice.SplitList.ToList())
            {                              
                // A split with a null rule keeps its normal price and is left as it is.
                if (split.Item2.Products.FirstOrDefault() == null)
                    continue;
                // Each priced split works on a Clone() of the order, reduced to the lines of the
                // split's spec.
                PromotionOrder intercept = attempt.ftOfOrder.order.Clone();
                intercept.OnlineFlag = 1;
                intercept.Items = intercept.Items.Where(x => x.SpecId == split.Item2.Products.FirstOrDefault().SpecId).ToList();
                intercept.Items.ForEach(x => {
                    x.OriginUnitPrice = x.UnitPrice;
                    x.OriginSubtotal = x.Subtotal;
                    // Each kept line is sold at the rule's SpecialPrice per unit. Unit price 12,
                    // quantity 3 and special price 9 give a subtotal of 27 and a PromotionDiscount
                    // of -9.
                    x.UnitPrice = split.Item2.Products.FirstOrDefault().SpecialPrice;
                    x.Subtotal = split.Item2.Products.FirstOrDefault().SpecialPrice * x.Quantity;
                    x.PromotionId = intercept.PromotionId;
                    x.PromotionIncomeFlag = intercept.OnlineFlag;
                    x.PromotionDiscount = x.Subtotal - x.OriginSubtotal;
                    x.PromotionPlan = intercept.PromotionPlan;
                });
                intercept.Reason = $"特价:{split.Item2.Products.FirstOrDefault().SpecCode}";
                intercept.PromotionGiftProducts = null;
                intercept.PromotionReason = split.Item2.Products.FirstOrDefault().SpecCode;
                intercept.PromotionIntegral = split.Item2.Products.FirstOrDefault().SpecialPrice;

                string promotionText = DataCommon.FormatText(DataCommon.GeneratePromotionText(split));
                //生成单条特价促销
                intercept.PromotionText = promotionText;
                intercept.PromotionReason = DataCommon.GenerateOrderPromotionReason(split);
                intercept.AttendPromotions = new List<PromotionOrder>();
                // The repriced clone is recorded, the split is dropped from the source record, and
                // split.Item1 is subtracted from the order Amount.
                attempt.ftOfOrder.attendPromotions.Add(intercept);
                changePrice.SplitList.Remove(split);
                attempt.ftOfOrder.order.Amount = attempt.ftOfOrder.order.Amount - split.Item1;
            }
        }
        #endregion
        #region 阶梯特价
        /// <summary>
        /// 阶梯特价抽象
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="attempt">促销</param>
        private void ByClassicCombined(PromotionOrder order, PromotionAttempt attempt)
        {
            // Without a 特价 strategy or its rules, no tier pricing happens.
            var strategy = attempt.ByStrategy(PromotionType.特价);
            if (strategy.IsNull() || strategy.Speciaiities.IsEmpty())
                return;
            var blackSpecIds = strategy.HaveBlackList() ? strategy.blacks.Select(x => x.Id).ToList() : new List<string>();
            var whiteSpecIds = strategy.HaveWhiteList() ? strategy.whites.Select(x => x.Id).ToList() : new List<string>();
            // Each spec is priced and recorded once, even when it has several tier rules.
            var handledSpecIds = new HashSet<string>();
            // Rules are walked in list order, and each rule computes a quantity for its own spec.
            strategy.Speciaiities.ForEach(item =>
            {
                decimal totalQuantity = 0;
                // The quantity is the sum of DataCommon.SpuMapping over every rule, with this rule
                // as the reference, using the black and white lists and the order lines.
                totalQuantity = strategy.Speciaiities.Sum(x => DataCommon.SpuMapping(blackSpecIds, whiteSpecIds, x, item, order.Items));
                // 更低的满足条件,并且用整单特价的商品列表
                var FineRules = strategy.Speciaiities.FindAll(x => totalQuantity >= x.LowerQuantityLimit);
                // FineRules holds tiers of any spec that were reached, so it can be non-empty
                // while this spec has none. The spec filter is applied in the next step.
                if (!FineRules.IsEmpty() && FineRules.Count > 0)
                {
                    // Sorting ascending and taking the last match picks the highest tier reached.
                    // Tiers 1→10, 5→8 and 10→7 with quantity 7 pick the 5-unit tier at price 8.
                    // OrderBy is stable, so among equal limits the later rule wins.
                    var fineRule = FineRules.OrderBy(x => x.LowerQuantityLimit).LastOrDefault(x => x.SpecId == item.SpecId);//使用数量最大的规则
                    // handledSpecIds.Add returns false for a spec already priced. The first rule
                    // of a spec to qualify decides its price, and later rules of that spec are
                    // skipped.
                    if (!DataCommon.IsNull(fineRule) && handledSpecIds.Add(fineRule.SpecId))
                    {
                        decimal rulesQuantity = fineRule.LowerQuantityLimit;//一个规则数量
                        // This counts whole tier multiples: quantity 7 at the 5-unit tier gives 5.
                        decimal canUseTimes = rulesQuantity == 0 ? 0 : decimal.ToInt32(totalQuantity / rulesQuantity) * rulesQuantity; //可以匹配次数                        
                        var specItems = order.Items.Where(x => x.SpecId == fineRule.SpecId).ToList();
                        // Unlike the split methods, this reprices the order's own lines for the
                        // spec and saves their original values first.
                        specItems.ForEach(x => {
                            x.OriginSubtotal = x.Subtotal;
                            x.OriginUnitPrice = x.UnitPrice;
                            x.UnitPrice = fineRule.SpecialPrice;
                            x.Subtotal = x.UnitPrice * x.Quantity;
                        });
                        PromotionOrder promotionOrder = PromotionBusiness.NewPromotion(order,PromotionType.特价);
                        promotionOrder.OnlineFlag = 1;
                        promotionOrder.Reason = $"阶梯特价:{strategy.ticket.Title}";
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
                        // The repriced lines are the affected items, and the single split pairs
                        // the tier multiple with the chosen rule.
                        promotionOrder.EffectItems = specItems;
                        Tuple<decimal,PromotionEntity> splitTuple = new Tuple<decimal, PromotionEntity>(canUseTimes, new PromotionEntity() { Products = new List<PromotionProduct>() { fineRule }, Ticket = attempt.ftOfOrder.ticket });
                        promotionOrder.SplitList = new List<Tuple<decimal, PromotionEntity>>() { splitTuple };
                        //设置促销ID

                        attempt.ftOfOrder.attendPromotions.Add(promotionOrder);
                    }
                }
            });
        }
        #endregion

        #region 阶梯满减
        /// <summary>
        /// 阶梯满减折让
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="attempt">促销</param>
        private void ByClassicCombinedReduce(PromotionOrder order, PromotionAttempt attempt)
        {
            // At least one tier is required, so the largest-Amount lookups below have an element.
            var strategy = attempt.ByStrategy(PromotionType.折扣);
            if (strategy.IsNull() || strategy.Combineds.IsEmpty())
                return;

            Dictionary<string, List<PromotionGiftProduct>> gifMaps = new Dictionary<string, List<PromotionGiftProduct>>();
            strategy.Combineds.ForEach(c =>
            {
                if (c.Attach.IsEmpty() == false && c.Attach.HasItes()
                && !gifMaps.ContainsKey(c.Id))
                {
                    gifMaps.Add(c.Id, c.Attach);
                }
            });
            // Order lines are not touched. One split is recorded per tier, keyed by its Amount.
            PromotionOrder promotionOrder = PromotionBusiness.NewPromotion(order,PromotionType.折扣);
            promotionOrder.OnlineFlag = 1;
            // Every tier Amount is listed: tiers 100 and 200 give 阶梯组合:击中<100,200> before
            // formatting.
            string promotionText = DataCommon.FormatText(string.Format("阶梯组合:击中<{0}>", string.Join(",", strategy.Combineds.Select(x => x.Amount))));
            promotionOrder.PromotionText = promotionText;
            promotionOrder.Reason = $"阶梯满减:{strategy.ticket.Title}";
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
            // With tiers 100 and 200, the reason comes from the 200 tier, PromotionIntegral is 200
            // and TotalAmount is 300.
            promotionOrder.PromotionReason = strategy.Combineds.MaxBy(x => x.Amount).Name;
            promotionOrder.PromotionIntegral = strategy.Combineds.MaxBy(x => x.Amount).Amount;
            promotionOrder.TotalAmount = splitList.Sum(x => x.Item1);
            //设置促销ID
            attempt.ftOfOrder.attendPromotions.Add(promotionOrder);
        }
        #endregion

        #region 阶梯满赠

        /// <summary>
        /// 阶梯满赠处理
        /// </summary>
        /// <param name="order"></param>
        /// <param name="attempt"></param>
        private void ByClassicCombinedGift(PromotionOrder order, PromotionAttempt attempt)
        {
            // At least one tier is required, so the largest-Amount lookups below have an element.
            var strategy = attempt.ByStrategy(PromotionType.赠送);
            if (strategy.IsNull() || strategy.Combineds.IsEmpty())
                return;

            // Gift tiers are recorded in the same way as the reduce tiers. GiftFlag stays false,
            // and no gift products are attached to this promotion.
            PromotionOrder promotionOrder = PromotionBusiness.NewPromotion(order,PromotionType.赠送);
            promotionOrder.OnlineFlag = 1;
            string promotionText = DataCommon.FormatText(string.Format("阶梯满赠:击中<{0}>", string.Join(",", strategy.Combineds.Select(x => x.Amount))));
            promotionOrder.PromotionText = promotionText;
            promotionOrder.Reason = $"阶梯满赠:{strategy.ticket.Title}";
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
            // The tier with the largest Amount supplies the reason and integral, and TotalAmount
            // sums every tier Amount.
            promotionOrder.PromotionReason = strategy.Combineds.MaxBy(x => x.Amount).Name;
            promotionOrder.PromotionIntegral = strategy.Combineds.MaxBy(x => x.Amount).Amount;
            promotionOrder.TotalAmount = splitList.Sum(x => x.Item1);
            //设置促销ID
            attempt.ftOfOrder.attendPromotions.Add(promotionOrder);
        }
        #endregion
    }
}
