/*
 * Three tiered mix steps turn matched quantity tiers into gift entries and price changes on the
 * order's lines. ByClassicMix runs only when attempt.ftOfOrder.attendPromotions already holds an
 * active 搭配 or 折扣 record with GiftFlag set. It adds that record's combined rules to the strategy's
 * Mixs and then matches each line on its own quantity. ByClassicMixGift gives away one unit on
 * each line that reaches a tier. ByClassicMixDiscount pools quantity through
 * DataCommon.SpuMapping, hangs 折让 records on the order's AttendPromotions and adds the chosen
 * rules to attempt.ApplyPromotionList.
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
        #region 数量搭配促销实现

        #region 阶梯搭配

        /// <summary>
        /// 数量搭配促销
        /// </summary>
        /// <param name="order">原销售单</param>
        /// <param name="attempt">促销参数</param>
        private void ByClassicMix(PromotionOrder order, PromotionAttempt attempt)
        {
            //加载整单优先特价
            var attendPromotion = attempt.ftOfOrder.attendPromotions.FirstOrDefault(x => x.OnlineFlag == 1 && (x.PromotionType == PromotionType.搭配 || x.PromotionType == PromotionType.折扣) && x.GiftFlag == true);
            // Only the first matching record is used, and any later record of the same kind is
            // ignored. Its splits supply extra rules below, so a record without splits ends the
            // step here.
            if (attendPromotion.IsNull() || attendPromotion.SplitList.IsEmpty())
                return;
            //加载策略
            PromotionStrategy strategy = attempt.ByStrategy(PromotionType.搭配);
            if (strategy.IsNull() || strategy.Mixs.IsEmpty() || attendPromotion.SplitList.IsEmpty())
                return;
            //加载打包规则列表
            List<PromotionMixRule> mixGroups = ObjectCopyUtil.DeepCloneByEmit(strategy.Mixs);
            // The strategy's Mixs are deep-copied, but the Combined rules appended from each split
            // are the record's own objects. The Amount write further down therefore reaches those
            // rules.
            if (attendPromotion.SplitList.HasItes())
                attendPromotion.SplitList.ForEach(x => { mixGroups = mixGroups.Concat(x.Item2.Combineds.SelectMany(c => c.Combined)).ToList(); });

            if (mixGroups.IsEmpty() || mixGroups.Count <= 0)
                return;
            //加载所有的商品的特例
            var blackSpecIds = strategy.HaveBlackList() ? strategy.blacks.Select(x => x.Id).ToList() : new List<string>();
            var whiteSpecIds = strategy.HaveWhiteList() ? strategy.whites.Select(x => x.Id).ToList() : new List<string>();
            //找到可以用无差别用特价的商品
            var whiteItems = order.Items.Where(x => blackSpecIds.Contains(x.SpecId) == false && (whiteSpecIds.Count > 0 ? whiteSpecIds.Contains(x.SpecId) : true) && mixGroups.Select(e => e.FinalId).Contains(x.SpecId)).ToList();

            // A line qualifies when it is not blacklisted, is whitelisted if a whitelist is set,
            // and its SpecId is the FinalId of some rule. With no qualifying line the step ends.
            if (whiteItems.IsNull() || whiteItems.Count <= 0)
                return;
            whiteItems.ForEach(item =>
            {
                // Each line is judged on its own quantity, so lines that share a spec are not
                // added together.
                decimal totalQuantity = item.Quantity;
                // This is the first line with this spec. The gift entry and the record are
                // attached to it, even while the current line is a later one of the same spec.
                var searchItems = order.Items.Where(x => x.SpecId == item.SpecId);
                // 更低的满足条件,并且用整单特价的商品列表
                var FineMixRule = mixGroups.FindAll(x => totalQuantity >= x.LowerQuantityLimit && x.FinalId == item.SpecId);
                if (!FineMixRule.IsEmpty() && FineMixRule.Count > 0)
                {
                    //使用数量最大的规则
                    var fineRule = FineMixRule.MaxBy(x => x.LowerQuantityLimit);
                    //当前可以匹配规则
                    decimal rules_quantity = fineRule.LowerQuantityLimit;//一个规则数量
                    // Example: quantity 7 with reachable limits 2 and 5 picks 5 by MaxBy, so
                    // canUseTimes is ToInt32(1.4) × 5 = 5. A chosen limit of 0 gives 0, and
                    // nothing is attached.
                    decimal canUseTimes = rules_quantity == 0
                        ? 0
                        : decimal.ToInt32(totalQuantity / rules_quantity) * rules_quantity; //可以匹配次数
                    fineRule.Amount = rules_quantity * fineRule.FinalPrice;//商品特价总价
                    //有可以匹配的规则 
                    if (canUseTimes != 0)
                    {
                        // One gift entry of one unit is added per matching line, however many
                        // bundles fit. This line passed the blacklist filter and its SpecId equals
                        // FinalId, so the blacklist test is false here and the entry names
                        // OriginId at price 0.
                        searchItems.FirstOrDefault().Attach.Add(new PromotionGiftProduct()
                        {
                            DetailId = blackSpecIds.Contains(fineRule.FinalId) ? fineRule.FinalId : fineRule.OriginId,
                            SpecValue = blackSpecIds.Contains(fineRule.FinalId) ? fineRule.FinalId : fineRule.OriginId,
                            RuleId = fineRule.Id,
                            ItemPriceAfter = blackSpecIds.Contains(fineRule.FinalId) ? fineRule.FinalPrice : 0,
                            ItemAfter = 1,
                        });
                        // The record is typed 赠送, although the strategy read above is 搭配.
                        var promotionOrder = PromotionBusiness.NewPromotion(order, PromotionType.赠送);
                        promotionOrder.OnlineFlag = 1;
                        // The record gets the first line's Attach list itself, so it also holds
                        // any entries added for earlier lines of the same spec.
                        promotionOrder.PromotionGiftProducts = searchItems.FirstOrDefault().Attach;
                        promotionOrder.ModifyGiftPrice(true);
                        // Every order line whose spec is the rule's FinalId is repriced to
                        // LowerPrice, not just this item's line.
                        order.Items.ForEach(x => { if (x.SpecId == fineRule.FinalId) { x.UnitPrice = fineRule.LowerPrice; } });
                        promotionOrder.PromotionId = attempt.promotionId;
                        // The list is created on first use so that repeated promotions add to it.
                        if (searchItems.FirstOrDefault().AttendPromotions == null)
                            searchItems.FirstOrDefault().AttendPromotions = new List<PromotionItem>();
                        // The record is kept on the line's AttendPromotions rather than on
                        // attempt.ftOfOrder.attendPromotions.
                        searchItems.FirstOrDefault().AttendPromotions.Add(promotionOrder);
                    }
                }
            });
        }
        #endregion

        #region 阶梯赠送

        /// <summary>
        /// 阶梯赠送处理
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="attempt">促销参数</param>
        private void ByClassicMixGift(PromotionOrder order, PromotionAttempt attempt)
        {           //加载所有的商品的特例
            // The strategy is not checked for null here. Only the highest rule for a line's spec
            // whose limit the line reaches adds a gift entry.
            var strategy = attempt.ByStrategy(PromotionType.折让);
            // Both id lists come out empty when the strategy has none. An empty whitelist lets
            // every spec take part.
            var blackSpecIds = strategy.HaveBlackList() ? strategy.blacks.Select(x => x.Id).ToList() : new List<string>();
            var whiteSpecIds = strategy.HaveWhiteList() ? strategy.whites.Select(x => x.Id).ToList() : new List<string>();
            // A line must also carry a SpecId that appears among the 折让 rules.
            order.Items.Where(x => blackSpecIds.Contains(x.SpecId) == false && (whiteSpecIds.Count > 0 ? whiteSpecIds.Contains(x.SpecId) : true) && strategy.Speciaiities.Select(e => e.SpecId).Contains(x.SpecId)).ToList().ForEach(x =>
            {
                // Sorting by limit in descending order and taking one keeps only the highest tier
                // that this line's own quantity reaches. For quantity 5 with limits 2 and 4, that
                // is 4.
                strategy.Speciaiities.FindAll(c => c.SpecId == x.SpecId && x.Quantity >= c.LowerQuantityLimit).OrderByDescending(c => c.LowerQuantityLimit).Take(1).ToList().ForEach(speciaitity =>
                {
                    // The entry records one unit whose after-price is the line's OriginUnitPrice,
                    // a value this method reads but does not set. The repricing below spreads one
                    // free unit over the line. For example, OriginUnitPrice 12 with quantity 4
                    // gives 12 × 3 / 4 = 9, for a total of 36. Quantity 1 gives 0.
                    x.Attach.Add(new PromotionGiftProduct()
                    {
                        DetailId = speciaitity.SpecId,
                        SpecValue = speciaitity.SpecCode,
                        RuleId = speciaitity.Id,
                        ItemPriceBefor = 0,
                        ItemBefor = 1,
                        ItemPriceAfter = x.OriginUnitPrice,
                        ItemAfter = 1,
                    });
                    // One unit of the line becomes free once any one rule matches. Only one
                    // rule is applied per line.
                    x.UnitPrice = x.OriginUnitPrice * (x.Quantity - 1) / x.Quantity;
                    // Titles are joined with ';' after any text the line already
                    // carries.
                    x.AttachPromotion = x.AttachPromotion + $"搭配赠送:{strategy.ticket.Title};";
                });
            });
        }
        #endregion

        #region 阶梯折让
        /// <summary>
        /// 阶梯折让处理
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="attempt">促销参数</param>
        private void ByClassicMixDiscount(PromotionOrder order, PromotionAttempt attempt)
        {
            // No order line price is changed in this method. Its effect is carried only by the
            // gift entry on each record it creates.
            var strategy = attempt.ByStrategy(PromotionType.折让);
            var blackSpecIds = strategy.HaveBlackList() ? strategy.blacks.Select(x => x.Id).ToList() : new List<string>();
            var whiteSpecIds = strategy.HaveWhiteList() ? strategy.whites.Select(x => x.Id).ToList() : new List<string>();
            // DistinctBy keeps one rule per SpecId, so each spec gets at most one record, even
            // when it has several tiers.
            strategy.Speciaiities.DistinctBy(x => x.SpecId).ToList().ForEach(item =>
            {
                decimal totalQuantity;
                // The pooled quantity is the sum of DataCommon.SpuMapping over every rule paired
                // with this spec's rule, with the black and white lists passed along.
                totalQuantity = strategy.Speciaiities.Sum(x => DataCommon.SpuMapping(blackSpecIds, whiteSpecIds, x, item, order.Items));
                // 更低的满足条件,并且用整单特价的商品列表
                var FineRules = strategy.Speciaiities.FindAll(x => totalQuantity >= x.LowerQuantityLimit && x.SpecId == item.SpecId);
                if (!FineRules.IsEmpty() && FineRules.Count > 0)
                {
                    // The highest limit reached wins. With a pooled 9 and limits 3 and 8, the 8
                    // rule is taken.
                    var fineRule = FineRules.MaxBy(x => x.LowerQuantityLimit);
                    //当前可以匹配规则
                    decimal rules_quantity = fineRule.LowerQuantityLimit;//一个规则数量
                    decimal canUseTimes = rules_quantity == 0 ? 0 : decimal.ToInt32(totalQuantity / rules_quantity) * rules_quantity; //可以匹配次数                    
                    //特价促销记录赋予订单
                    PromotionOrder promotionOrder = PromotionBusiness.NewPromotion(order, PromotionType.折让);
                    // The gift entry stands for one unit of FinalId at FinalPrice.
                    PromotionGiftProduct giftRule = new PromotionGiftProduct();
                    giftRule.DetailId = fineRule.FinalId;
                    giftRule.RuleId = fineRule.Id;
                    giftRule.ItemPriceAfter = fineRule.FinalPrice;
                    giftRule.ItemAfter = 1;
                    promotionOrder.OnlineFlag = 1;
                    // Assumes NewPromotion creates the gift list. A null list would throw here.
                    promotionOrder.PromotionGiftProducts.Add(giftRule);
                    promotionOrder.ModifyGiftPrice(true);
                    promotionOrder.PromotionId = attempt.promotionId;
                    promotionOrder.ScheduleId = attempt.ftOfOrder.ticket.ScheduleId;
                    promotionOrder.ScheduleSn = attempt.ftOfOrder.ticket.ScheduleSn;
                    // The list is created on first use. Records go onto the order passed in, not
                    // onto attendPromotions.
                    if (order.AttendPromotions == null)
                        order.AttendPromotions = new List<PromotionOrder>();
                    order.AttendPromotions.Add(promotionOrder);
                    // The live strategy rule is collected here, not a copy.
                    attempt.ApplyPromotionList.Add(fineRule);
                }
            });
        }
        #endregion
        #endregion
    }
}
