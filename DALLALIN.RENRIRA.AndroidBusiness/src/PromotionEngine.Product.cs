/*
 * Four promotion steps choose per-spec special-price rules from a strategy and write them onto
 * order lines and promotion records. ByChargeSpeciaity and ByChargeOffGift pool quantity through
 * DataCommon.SpuMapping, take the highest limit reached once per spec, and reprice every line of
 * that spec. ByChargeOffGift also records a 赠送 promotion with one split. ByClassicGiftro splits
 * each eligible line into tier chunks and records them as active non-gift 组合 promotions on
 * attempt.ftOfOrder.attendPromotions. ByClassicCommodity returns early unless such a record is
 * already there, and otherwise reprices lines that reach a whole multiple. All four steps add the
 * rules they apply to attempt.ApplyPromotionList.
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
        #region 单品特价
        /// <summary>
        /// 自动验证特价
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="attempt">促销策略</param>
        private void ByChargeSpeciaity(PromotionOrder order, PromotionAttempt attempt)
        {
            PromotionStrategy stategy = attempt.ByStrategy(PromotionType.特价);
            if (stategy.IsNull() || stategy.Speciaiities.IsEmpty())
            {
                return;
            }
            // These are ids from the strategy's black and white lists. Each is an empty list when
            // the strategy has none, and both are passed to SpuMapping.
            var blackSpecIds = stategy.HaveBlackList() ? stategy.blacks.Select(x => x.Id).ToList() : new List<string>();
            var whiteSpecIds = stategy.HaveWhiteList() ? stategy.whites.Select(x => x.Id).ToList() : new List<string>();
            // This set tracks specs already repriced. The outer loop runs once per rule, so
            // without it a spec with three tiers would be repriced three times.
            var doneSpecIds = new HashSet<string>();
            // Every special rule is matched against a quantity pooled through SpuMapping, and
            // prices are changed directly on the order lines.
            stategy.Speciaiities.ForEach(item =>
            {

                decimal totalQuantity;
                // The quantity is pooled over every rule paired with the current one, with the
                // black and white lists passed to SpuMapping.
                totalQuantity = stategy.Speciaiities.Sum(x => DataCommon.SpuMapping(blackSpecIds, whiteSpecIds, x, item, order.Items));
                // 更低的满足条件,并且用整单特价的商品列表
                var FineRules = stategy.Speciaiities.FindAll(x => totalQuantity >= x.LowerQuantityLimit && x.SpecId == item.SpecId);
                if (!FineRules.IsEmpty() && FineRules.Count > 0)
                {
                    // This is the highest tier reached for this spec. With a pooled 7 and limits 3
                    // and 6, the 6 rule is taken.
                    var fineRule = FineRules.MaxBy(x => x.LowerQuantityLimit);
                    // Inside the ForEach lambda, return moves on to the next rule. Later rules of
                    // a spec that is already repriced change nothing.
                    if (!doneSpecIds.Add(fineRule.SpecId))
                        return;
                    //当前可以匹配规则
                    decimal rules_quantity = fineRule.LowerQuantityLimit;//一个规则数量
                    // Worked out but not used below. Every line of the spec is repriced no matter
                    // how many whole multiples fit.
                    decimal canUseTimes = rules_quantity == 0 ? 0 : decimal.ToInt32(totalQuantity / rules_quantity) * rules_quantity; //可以匹配次数
                    // This changes the strategy's own rule object, because no copy is taken in
                    // this method.
                    fineRule.Amount = rules_quantity * fineRule.SpecialPrice;//商品特价总价

                    // All lines of the spec are repriced together, whatever their individual
                    // quantities.
                    var specItem = order.Items.Where(x => x.SpecId == fineRule.SpecId).ToList();
                    specItem.ForEach(item =>
                    {
                        // The Origin fields are overwritten with the line's current price and
                        // subtotal before the special price is written.
                        item.OriginUnitPrice = item.UnitPrice;
                        item.OriginSubtotal = item.Subtotal;
                        item.UnitPrice = fineRule.SpecialPrice;
                        // For example, special price 4.5 over quantity 6 gives a subtotal of 27.
                        item.Subtotal = item.UnitPrice * item.Quantity;
                        // The line is stamped with this attempt's promotion id and the ticket's
                        // Type.
                        item.PromotionId = attempt.promotionId;
                        item.PromotionPlan = attempt.ftOfOrder.ticket.Type;
                        // Sits inside the per-line loop, so the same rule is added once for each
                        // matching order line.
                        attempt.ApplyPromotionList.Add(fineRule);
                    });

                }
            });
        }
        #endregion
        #region 组合策略
        /// <summary>
        /// 整单优先级特价处理组合商品
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="attempt">促销</param>
        private void ByClassicCommodity(PromotionOrder order, PromotionAttempt attempt)
        {
            //加载整单优先特价
            var attendPromotion = attempt.ftOfOrder.attendPromotions.FirstOrDefault(x => x.OnlineFlag == 1 && x.PromotionType == PromotionType.组合 && x.GiftFlag == false);
            // Runs only after an earlier pass has recorded an active non-gift combination record,
            // so this step depends on that order of calls.
            if (attendPromotion.IsNull() || attendPromotion.OnlineFlag != 1)
                return;
            //加载组合策略
            var strategy = attempt.ByStrategy(PromotionType.组合);

            // Rules come from the record's splits, with a copy taken, plus the live strategy
            // rules. A split with a null product is skipped here.
            var specRules = ObjectCopyUtil.DeepCloneByEmit(attendPromotion.SplitList).Select(x => x.Item2.Products.FirstOrDefault()).Where(x => x != null);
            // Concat is lazy, so the strategy rules it includes are the live objects, and the
            // Amount write below changes them.
            specRules = specRules.Concat(strategy.Speciaiities);
            //加载所有的商品的特例
            var blackSpecIds = strategy.HaveBlackList() ? strategy.blacks.Select(x => x.Id).ToList() : new List<string>();
            var whiteSpecIds = strategy.HaveWhiteList() ? strategy.whites.Select(x => x.Id).ToList() : new List<string>();
            //找到可以用无差别用特价的商品
            var whiteItems = order.Items.Where(x => blackSpecIds.Contains(x.SpecId) == false && (whiteSpecIds.Count > 0 ? whiteSpecIds.Contains(x.SpecId) : true) && specRules.Select(e => e.SpecId).Contains(x.SpecId)).ToList();

            // A line qualifies when it is not blacklisted, is whitelisted if a whitelist is set,
            // and some rule from either source has its SpecId. With no such line the step ends.
            if (whiteItems.IsNull() || whiteItems.Count <= 0)
                return;
            whiteItems.ForEach(item =>
            {
                // Only this line's own quantity counts here, unlike the pooled quantity in
                // ByChargeSpeciaity.
                decimal totalQuantity = item.Quantity;
                // This is counted below, and the price changes only when exactly one order line
                // has this spec. If two lines share a spec, neither is repriced.
                var searchItems = order.Items.Where(x => x.SpecId == item.SpecId);
                // 更低的满足条件,并且用整单特价的商品列表
                var FineRules = specRules.ToList().FindAll(x => totalQuantity >= x.LowerQuantityLimit && x.SpecId == item.SpecId).OrderByDescending(x=>x.LowerQuantityLimit).FirstOrDefault();
                // FineRules holds the single rule with the highest limit this line reaches, taken
                // from the split copies and the live strategy rules alike. It is null when no
                // limit is reached.
                if (!FineRules.IsNull())
                {
                    var fineRule = FineRules;
                    //当前可以匹配规则
                    decimal rules_quantity = fineRule.LowerQuantityLimit;//一个规则数量
                    // A limit of 4 with quantity 10 gives ToInt32(2.5) × 4 = 8, so the line is
                    // repriced. A chosen rule with limit 0 gives 0, and that line keeps its price.
                    decimal canUseTimes = rules_quantity == 0
                        ? 0
                        : decimal.ToInt32(totalQuantity / rules_quantity) * rules_quantity; //可以匹配次数
                    // If the chosen rule came from the strategy, this write lands on the live
                    // strategy object. If it came from a split, it lands on the copy.
                    fineRule.Amount = rules_quantity * fineRule.SpecialPrice;//商品特价总价
                    //有可以匹配的规则 
                    if (canUseTimes != 0 && searchItems.Count() == 1)
                    {
                        // Exactly one line has this spec, so specItem is that one line.
                        var specItem = searchItems.Where(x => x.SpecId == item.SpecId).ToList();
                        specItem.ForEach(item =>
                        {
                            // The whole line takes the special price, even though canUseTimes may
                            // cover fewer units. In the example above, 8 units are covered but all
                            // 10 are repriced.
                            item.OriginUnitPrice = item.UnitPrice;
                            item.OriginSubtotal = item.Subtotal;
                            item.UnitPrice = fineRule.SpecialPrice;
                            item.Subtotal = item.UnitPrice*item.Quantity;
                            item.PromotionId = attempt.promotionId;
                            item.PromotionPlan = attempt.ftOfOrder.ticket.Type;
                        });
                        // The rule is collected once for the repriced line, not once per line as
                        // in ByChargeSpeciaity.
                        attempt.ApplyPromotionList.Add(fineRule);
                    }
                }
            });
        }
        #endregion

        #region 赠品赠送
        /// <summary>
        /// 打赠送单品
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="attempt">促销</param>
        private void ByClassicGiftro(PromotionOrder order, PromotionAttempt attempt)
        {
            //加载所有的商品的特例
            var strategy = attempt.ByStrategy(PromotionType.赠送);
            var blackSpecIds = strategy.HaveBlackList() ? strategy.blacks.Select(x => x.Id).ToList() : new List<string>();
            var whiteSpecIds = strategy.HaveWhiteList() ? strategy.whites.Select(x => x.Id).ToList() : new List<string>();
            //找到可以用无差别用的商品
            var whiteItems = order.Items.Where(x => blackSpecIds.Contains(x.SpecId) == false && (whiteSpecIds.Count > 0 ? whiteSpecIds.Contains(x.SpecId) : true) && strategy.Speciaiities.Select(e => e.SpecId).Contains(x.SpecId)).ToList();

            if (whiteItems.IsNull() || whiteItems.Count <= 0)
                return;
            // Lines that share a spec are each processed, and each gets its own record.
            whiteItems.ForEach(item =>
            {
                // A deep copy per item so that the Amount writes stay local.
                List<PromotionProduct> specRules = ObjectCopyUtil.DeepCloneByEmit(strategy.Speciaiities);
                decimal totalQuantity = item.Quantity;
                // When this finds more than one line, every pass takes the whole remaining
                // quantity in one piece.
                var searchItems = order.Items.Where(x => x.SpecId == item.SpecId);
                //加载可以用的特价商品列表
                if (!specRules.IsEmpty() && specRules.Count > 0 || whiteItems.Count() > 1)
                {
                    //创建分拆单
                    List<Tuple<decimal, PromotionProduct>> splitRules = new List<Tuple<decimal, PromotionProduct>>();
                    // Example with one eligible line whose rules are listed with limits 3 then 5:
                    // quantity 7 first matches both, takes 3 and splits off 6. The remaining 1
                    // matches nothing and becomes a null split.
                    decimal leftQuantity = totalQuantity;
                    // Same splitting rule as Classic. The split quantities add up to the item
                    // quantity and the loop always ends.
                    while (leftQuantity > 0)
                    {
                        // 更低的满足条件,并且用整单特价的商品列表
                        var FineRules = specRules.FindAll(x => leftQuantity >= x.LowerQuantityLimit && x.SpecId == item.SpecId);
                        if (whiteItems.Count() > 1)
                        {
                            // The combined sum does not change between passes. With lines of 2 and
                            // 4 and a limit of 5, the line of 2 qualifies on the total of 6. Its
                            // canUseTimes is ToInt32(0.4) × 5 = 0, so all 2 units go into one
                            // split under that rule.
                            FineRules = specRules.FindAll(x => whiteItems.Sum(c => c.Quantity) >= x.LowerQuantityLimit && x.SpecId == item.SpecId);
                        }
                        if (!FineRules.IsEmpty() && FineRules.Count > 0)
                        {
                            // This takes the first rule in list order, not the highest tier, so
                            // reordering Speciaiities changes the split.
                            var fineRule = FineRules.FirstOrDefault(x => x.SpecId == item.SpecId);
                            //当前可以匹配规则
                            decimal rules_quantity = fineRule.LowerQuantityLimit;//一个规则数量
                            decimal canUseTimes = rules_quantity == 0
                                ? 0
                                : decimal.ToInt32(leftQuantity / rules_quantity) * rules_quantity; //可以匹配次数
                            // The write goes to this line's copy, so the strategy's rules keep
                            // their Amount. For example, a limit of 4 at 2.5 gives 10.
                            fineRule.Amount = rules_quantity * fineRule.SpecialPrice;//商品特价总价
                            //有可以匹配的规则 
                            if (canUseTimes != 0 && searchItems.Count() == 1)
                            {
                                splitRules.Add(new Tuple<decimal, PromotionProduct>(canUseTimes, fineRule));//添加切分
                                leftQuantity = leftQuantity - canUseTimes;
                            }
                            else
                            {
                                // This branch is also reached when canUseTimes is 0 because the
                                // limit is 0.
                                splitRules.Add(new Tuple<decimal, PromotionProduct>(leftQuantity, fineRule));
                                leftQuantity = 0;
                            }
                        }
                        else //没有规则
                        {
                            // A null-rule split covers units that no tier reaches. It is still
                            // added to ApplyPromotionList.
                            splitRules.Add(new Tuple<decimal, PromotionProduct>(leftQuantity, null));//没有满足的直接切分剩余
                            leftQuantity = 0;
                        }
                    }
                    // A line with quantity 0 or less never enters the loop, so it gets no record.
                    if (splitRules.Count > 0)
                    {
                        // Recorded under the combination type, not the gift type, even though the
                        // strategy is the gift one.
                        PromotionOrder promotionOrder = PromotionBusiness.NewPromotion(attempt.ftOfOrder.order, PromotionType.组合);
                        // The identity fields are copied from the attempt's ticket, the same set
                        // that ByChargeOff writes.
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
                        // GiftFlag false, the 组合 type and OnlineFlag 1 are the values
                        // ByClassicCommodity filters on when it looks for a record to build on.
                        promotionOrder.GiftFlag = false;
                        // Each record covers only the line it was built for.
                        promotionOrder.EffectItems = new List<OrderItem> { item };
                        List<Tuple<decimal, PromotionEntity>> splitList = new List<Tuple<decimal, PromotionEntity>>();


                        splitRules.ForEach(x =>
                        {
                            PromotionEntity promotion = new PromotionEntity();
                            promotion.Ticket = attempt.ftOfOrder.ticket;
                            // Products may hold a single null for units that no tier reached.
                            // ByClassicCommodity drops such entries when it reads the splits.
                            promotion.Products = new List<PromotionProduct> { x.Item2 };
                            splitList.Add(new Tuple<decimal, PromotionEntity>(x.Item1, promotion));
                            attempt.ApplyPromotionList.Add(x.Item2);
                        });

                        promotionOrder.SplitList = splitList;
                        // The record goes to the attempt's shared list, where later steps in the
                        // same attempt can find it.
                        attempt.ftOfOrder.attendPromotions.Add(promotionOrder);
                    }
                }
            });
        }
        #endregion
        #region 折让折扣

        /// <summary>
        /// 折让折扣操作
        /// </summary>
        /// <param name="args">促销参数</param>
        /// <param name="attempt">促销</param>
        private void ByChargeOffGift(PromotionArgs args, PromotionAttempt attempt)
        {
            //加载变价特例
            PromotionStrategy stategy = attempt.ByStrategy(PromotionType.赠送);
            // With no 赠送 strategy or no rules, nothing is repriced or recorded.
            if (stategy.IsNull() || stategy.Speciaiities.IsEmpty())
                return;

            var blackSpecIds = stategy.HaveBlackList() ? stategy.blacks.Select(x => x.Id).ToList() : new List<string>();
            var whiteSpecIds = stategy.HaveWhiteList() ? stategy.whites.Select(x => x.Id).ToList() : new List<string>();
            // This set holds specs already handled, so one rule is applied per spec even when
            // several tiers are listed.
            var doneSpecIds = new HashSet<string>();
            stategy.Speciaiities.ForEach(item =>
            {
                decimal totalQuantity;
                // Quantity pooled through SpuMapping from the attempt's own order, not from the
                // args.
                totalQuantity = stategy.Speciaiities.Sum(x => DataCommon.SpuMapping(blackSpecIds, whiteSpecIds, x, item, attempt.ftOfOrder.order.Items));
                // 更低的满足条件,并且用整单特价的商品列表
                var FineRules = stategy.Speciaiities.FindAll(x => totalQuantity >= x.LowerQuantityLimit && x.SpecId == item.SpecId);
                if (!FineRules.IsEmpty() && FineRules.Count > 0)
                {
                    // The rule with the largest limit among all qualifying ones of this spec. Each
                    // spec is handled only once across the outer loop.
                    var fineRule = FineRules.MaxBy(x => x.LowerQuantityLimit);
                    // Return inside the lambda skips to the next rule.
                    if (!doneSpecIds.Add(fineRule.SpecId))
                        return;
                    //当前可以匹配规则
                    decimal rules_quantity = fineRule.LowerQuantityLimit;//一个规则数量
                    // This value is stored as the split quantity. For example, a pooled 9 with a
                    // limit of 4 gives ToInt32(2.25) × 4 = 8.
                    decimal canUseTimes = rules_quantity == 0 ? 0 : decimal.ToInt32(totalQuantity / rules_quantity) * rules_quantity; //可以匹配次数
                    // No copy is taken in this method, so the Amount lands on the strategy's own
                    // rule.
                    fineRule.Amount = rules_quantity * fineRule.SpecialPrice;//商品特价总价
                    var specItems = attempt.ftOfOrder.order.Items.Where(x => x.SpecId == fineRule.SpecId).ToList();
                    // Every line of the chosen rule's spec is repriced at its special price.
                    specItems.ForEach(x =>
                    {
                        x.OriginSubtotal = x.Subtotal;
                        x.OriginUnitPrice = x.UnitPrice;
                        x.UnitPrice = fineRule.SpecialPrice;
                        x.Subtotal = x.UnitPrice * x.Quantity;
                    });
                    // The record is built on attempt.ftOfOrder.order, the same order whose lines
                    // were just repriced.
                    PromotionOrder promotionOrder = PromotionBusiness.NewPromotion(attempt.ftOfOrder.order, PromotionType.赠送);
                    promotionOrder.OnlineFlag = 1;
                    promotionOrder.Reason = $"赠送特价:{attempt.ftOfOrder.ticket.Title}";
                    promotionOrder.Enabled = true;
                    promotionOrder.PromotionId = attempt.promotionId;
                    promotionOrder.PromotionMode = attempt.ftOfOrder.ticket.Mode;
                    promotionOrder.ScopeType = attempt.ftOfOrder.ticket.ScopeType;
                    promotionOrder.PromotionSn = attempt.ftOfOrder.ticket.Sn;
                    promotionOrder.PromotionPlan = attempt.ftOfOrder.ticket.Type;
                    promotionOrder.ScheduleId = attempt.ftOfOrder.ticket.ScheduleId;
                    promotionOrder.ScheduleSn = attempt.ftOfOrder.ticket.ScheduleSn;
                    promotionOrder.GiftFlag = false;
                    // Although the type is 赠送, the record carries no gift products. The price
                    // change on the lines is its effect.
                    promotionOrder.PromotionGiftProducts = null;
                    promotionOrder.EffectItems = specItems;
                    // One split pairs the whole-multiple quantity with the chosen rule.
                    Tuple<decimal,PromotionEntity> splitTuple = new Tuple<decimal, PromotionEntity>(canUseTimes, new PromotionEntity() { Products = new List<PromotionProduct>() { fineRule }, Ticket = attempt.ftOfOrder.ticket });
                    promotionOrder.SplitList = new List<Tuple<decimal, PromotionEntity>>() { splitTuple };
                    attempt.ftOfOrder.attendPromotions.Add(promotionOrder);
                    // The rule is collected once per spec.
                    attempt.ApplyPromotionList.Add(fineRule);
                }
            });
        }
        #endregion
    }
}
