/*
 * Four tier steps compare a pooled figure from DataCommon.SpuMapping with each rule's
 * LowerAmountLimit. Each step reprices every order line of the spec to the highest tier reached
 * and hangs one record per spec on the order's AttendPromotions. ByClassicStep and
 * ByClassicStepQuantity read the 折让 strategy, and ByClassicStepGift and ByClassicStepQuantityGift
 * read the 赠送 strategy. ByClassicStep and ByClassicStepGift end early when no order line carries a
 * rule spec, and the two quantity steps have no such gate. Each record's single split holds the
 * rule's Amount rather than a quantity, and TotalAmount repeats that Amount.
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

        #region 阶梯满金额满减逻辑

        /// <summary>
        /// 阶梯满金额满减
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="attempt">促销</param>
        private void ByClassicStep(PromotionOrder order, PromotionAttempt attempt)
        {
            //加载所有的商品的特例
            var strategy = attempt.ByStrategy(PromotionType.折让);
            // Both id lists are empty when the strategy has none. They are used only by the
            // eligibility filter and by SpuMapping.
            var blackSpecIds = strategy.HaveBlackList() ? strategy.blacks.Select(x => x.Id).ToList() : new List<string>();
            var whiteSpecIds = strategy.HaveWhiteList() ? strategy.whites.Select(x => x.Id).ToList() : new List<string>();
            //找到可以用无差别用特价的商品
            var whiteItems = order.Items.Where(x => blackSpecIds.Contains(x.SpecId) == false && (whiteSpecIds.Count > 0 ? whiteSpecIds.Contains(x.SpecId) : true) && strategy.Speciaiities.Select(e => e.SpecId).Contains(x.SpecId)).ToList();

            // This check only decides whether the step runs at all. The loop below walks every
            // distinct rule spec, not only these lines.
            if (whiteItems.IsNull() || whiteItems.Count <= 0)
                return;
            // DistinctBy keeps the first rule per SpecId, so each spec gets at most one record per
            // call.
            strategy.Speciaiities.DistinctBy(x => x.SpecId).ToList().ForEach(item =>
            {
                decimal totalQuantity = 0;
                // The pooled figure from SpuMapping is compared with LowerAmountLimit below, not
                // with a quantity limit.
                totalQuantity = strategy.Speciaiities.Sum(x => DataCommon.SpuMapping(blackSpecIds, whiteSpecIds, x, item, order.Items));
                // 更低的满足条件,并且用整单特价的商品列表
                var FineRules = strategy.Speciaiities.FindAll(x => totalQuantity >= x.LowerAmountLimit && x.SpecId == item.SpecId);
                // Example: a pooled 250 against this spec's limits 100, 200 and 300 keeps 100 and
                // 200, and the last after ascending order is 200.
                if (!FineRules.IsEmpty() && FineRules.Count > 0)
                {
                    // Ascending by limit and then the last one gives the highest tier reached.
                    var fineRule = FineRules.OrderBy(x => x.LowerAmountLimit).LastOrDefault(x => x.SpecId == item.SpecId);//使用数量最大的规则
                    if (!DataCommon.IsNull(fineRule))
                    {
                        //当前可以匹配规则
                        decimal amount_quantity = fineRule.Amount;//一个规则数量
                        // Worked out but not used below. A LowerAmountLimit of 0 with a non-zero
                        // Amount would divide by zero here.
                        decimal canUseCause = amount_quantity == 0
                            ? 0
                            : decimal.ToInt32(totalQuantity / fineRule.LowerAmountLimit) * amount_quantity; //可以匹配次数
                        // Every line of the chosen spec takes SpecialPrice, and the earlier price
                        // and subtotal are kept in the Origin fields.
                        var items = order.Items.Where(x => x.SpecId == fineRule.SpecId).ToList();
                        items.ForEach(x => {

                            x.OriginSubtotal = x.Subtotal;
                            x.OriginUnitPrice = x.UnitPrice;
                            x.UnitPrice = fineRule.SpecialPrice;
                            x.Subtotal = x.UnitPrice * x.Quantity;
                        });
                        //特价促销记录赋予订单
                        PromotionOrder promotionOrder = PromotionBusiness.NewPromotion(order,(PromotionType)fineRule.Type);
                        // The record's type comes from the rule's own Type field cast to
                        // PromotionType, not from the strategy.
                        promotionOrder.OnlineFlag = 1;
                        promotionOrder.PromotionId = attempt.promotionId;
                        promotionOrder.ScheduleId = attempt.ftOfOrder.ticket.ScheduleId;
                        promotionOrder.ScheduleSn = attempt.ftOfOrder.ticket.ScheduleSn;
                        // PromotionMode is set to the literal "1" instead of the ticket's Mode.
                        promotionOrder.PromotionMode = "1";
                        promotionOrder.EffectItems = items;
                        promotionOrder.Reason = $"满金额减:{strategy.ticket.Title}";
                        promotionOrder.PromotionReason = fineRule.Name;
                        // TotalAmount and the split both use the tier's Amount. For example, a
                        // tier with Amount 20 gives TotalAmount 20 and one split keyed 20.
                        promotionOrder.TotalAmount = fineRule.Amount;
                        // The split holds the tier's Amount, not a quantity.
                        Tuple<decimal, PromotionEntity> splitTuple = new Tuple<decimal, PromotionEntity>(fineRule.Amount, new PromotionEntity() { Strategy = fineRule, Ticket = attempt.ftOfOrder.ticket });
                        promotionOrder.SplitList = new List<Tuple<decimal, PromotionEntity>>() { splitTuple };
                        // The list is created on first use so that each spec's record is added to
                        // the same list on the order.
                        if (order.AttendPromotions == null)
                            order.AttendPromotions = new List<PromotionOrder>();
                        order.AttendPromotions.Add(promotionOrder);
                    }
                }
            });
        }

        /// <summary>
        /// 阶梯满金额赠送
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="attempt">促销</param>
        private void ByClassicStepGift(PromotionOrder order, PromotionAttempt attempt)
        {
            //加载所有的商品的特例
            var strategy = attempt.ByStrategy(PromotionType.赠送);
            var blackSpecIds = strategy.HaveBlackList() ? strategy.blacks.Select(x => x.Id).ToList() : new List<string>();
            var whiteSpecIds = strategy.HaveWhiteList() ? strategy.whites.Select(x => x.Id).ToList() : new List<string>();
            //找到可以用无差别用的商品
            var whiteItems = order.Items.Where(x => blackSpecIds.Contains(x.SpecId) == false && (whiteSpecIds.Count > 0 ? whiteSpecIds.Contains(x.SpecId) : true) && strategy.Speciaiities.Select(e => e.SpecId).Contains(x.SpecId)).ToList();

            // This is the same gate as in ByClassicStep: without an eligible line nothing runs.
            if (whiteItems.IsNull() || whiteItems.Count <= 0)
                return;
            strategy.Speciaiities.DistinctBy(x => x.SpecId).ToList().ForEach(item =>
            {
                decimal totalQuantity = 0;
                totalQuantity = strategy.Speciaiities.Sum(x => DataCommon.SpuMapping(blackSpecIds, whiteSpecIds, x, item, order.Items));
                // 更低的满足条件,并且用整单特价的商品列表
                var FineRules = strategy.Speciaiities.FindAll(x => totalQuantity >= x.LowerAmountLimit && x.SpecId == item.SpecId);
                if (!FineRules.IsEmpty() && FineRules.Count > 0)
                {
                    // For example, a pooled 80 against limits 50 and 100 keeps only 50, which
                    // becomes the rule.
                    var fineRule = FineRules.OrderBy(x => x.LowerAmountLimit).LastOrDefault(x => x.SpecId == item.SpecId);//使用数量最大的规则
                    if (!DataCommon.IsNull(fineRule))
                    {
                        //当前可以匹配规则
                        decimal amount_quantity = fineRule.Amount;//一个规则数量
                        // Not used after this. The same divide-by-zero risk applies when
                        // LowerAmountLimit is 0.
                        decimal canUseCause = amount_quantity == 0
                            ? 0
                            : decimal.ToInt32(totalQuantity / fineRule.LowerAmountLimit) * amount_quantity; //可以匹配次数
                        // Lines are repriced even though this is the 赠送 strategy, and no gift
                        // product is added to the record.
                        var items = order.Items.Where(x => x.SpecId == fineRule.SpecId).ToList();
                        items.ForEach(x => {
                            x.OriginSubtotal = x.Subtotal;
                            x.OriginUnitPrice = x.UnitPrice;
                            x.UnitPrice = fineRule.SpecialPrice;
                            x.Subtotal = x.UnitPrice * x.Quantity;
                        });
                        //特价促销记录赋予订单
                        PromotionOrder promotionOrder = PromotionBusiness.NewPromotion(order, (PromotionType)fineRule.Type);                       
                        // As in ByClassicStep, the record's type was taken from the rule's Type
                        // field.
                        promotionOrder.OnlineFlag = 1;
                        promotionOrder.PromotionId = attempt.promotionId;
                        promotionOrder.ScheduleId = attempt.ftOfOrder.ticket.ScheduleId;
                        promotionOrder.ScheduleSn = attempt.ftOfOrder.ticket.ScheduleSn;
                        promotionOrder.PromotionMode = "1";
                        promotionOrder.EffectItems = items;
                        // PromotionReason below carries the tier's Name, while Reason carries the
                        // ticket title.
                        promotionOrder.Reason = $"阶梯赠送:{strategy.ticket.Title}";
                        promotionOrder.PromotionReason = fineRule.Name;
                        promotionOrder.TotalAmount = fineRule.Amount;
                        Tuple<decimal, PromotionEntity> splitTuple = new Tuple<decimal, PromotionEntity>(fineRule.Amount, new PromotionEntity() { Strategy = fineRule, Ticket = attempt.ftOfOrder.ticket });
                        promotionOrder.SplitList = new List<Tuple<decimal, PromotionEntity>>() { splitTuple };
                        if (order.AttendPromotions == null)
                            order.AttendPromotions = new List<PromotionOrder>();
                        order.AttendPromotions.Add(promotionOrder);
                    }
                }
            });
        }
        #endregion

        #region 数量阶梯满减逻辑
        /// <summary>
        /// 数量阶梯折扣满减策略
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="attempt">促销</param>
        private void ByClassicStepQuantity(PromotionOrder order, PromotionAttempt attempt)
        {
            //加载所有的商品的特例
            var strategy = attempt.ByStrategy(PromotionType.折让);
            var blackSpecIds = strategy.HaveBlackList() ? strategy.blacks.Select(x => x.Id).ToList() : new List<string>();
            var whiteSpecIds = strategy.HaveWhiteList() ? strategy.whites.Select(x => x.Id).ToList() : new List<string>();
            // This step uses the same 折让 strategy as ByClassicStep, but does not first check that
            // any order line carries a rule spec.
            strategy.Speciaiities.DistinctBy(x => x.SpecId).ToList().ForEach(item =>
            {
                decimal totalQuantity = 0;
                totalQuantity = strategy.Speciaiities.Sum(x => DataCommon.SpuMapping(blackSpecIds, whiteSpecIds, x, item, order.Items));
                // 更低的满足条件,并且用整单特价的商品列表
                var FineRules = strategy.Speciaiities.FindAll(x => totalQuantity >= x.LowerAmountLimit);
                // FineRules also holds other specs' rules whose limit is reached. LastOrDefault
                // below keeps only this spec's rules, so the chosen rule matches the one
                // ByClassicStep would pick.
                if (!FineRules.IsEmpty() && FineRules.Count > 0)
                {
                    // If this spec reaches none of its limits, the result is null and the spec is
                    // skipped, even though FineRules is not empty.
                    var fineRule = FineRules.OrderBy(x => x.LowerAmountLimit).LastOrDefault(x => x.SpecId == item.SpecId);//使用数量最大的规则
                    if (!DataCommon.IsNull(fineRule))
                    {
                        //当前可以匹配规则
                        decimal amount_quantity = fineRule.Amount;//一个规则数量
                        // Not used. It divides by LowerAmountLimit whenever Amount is non-zero.
                        decimal canUseCause = amount_quantity == 0
                            ? 0
                            : decimal.ToInt32(totalQuantity / fineRule.LowerAmountLimit) * amount_quantity; //可以匹配次数
                        // All lines of the spec move to SpecialPrice, with the old price and
                        // subtotal saved in the Origin fields.
                        var items = order.Items.Where(x => x.SpecId == fineRule.SpecId).ToList();
                        items.ForEach(x => {
                            x.OriginSubtotal = x.Subtotal;
                            x.OriginUnitPrice = x.UnitPrice;
                            x.UnitPrice = fineRule.SpecialPrice;
                            x.Subtotal = x.UnitPrice * x.Quantity;
                        });
                        //特价促销记录赋予订单
                        PromotionOrder promotionOrder =new PromotionOrder(order);
                        // The record is built with the PromotionOrder constructor instead of
                        // PromotionBusiness.NewPromotion, and no PromotionType is assigned in this
                        // method.
                        promotionOrder.OnlineFlag = 1;
                        promotionOrder.PromotionId = attempt.promotionId;
                        promotionOrder.ScheduleId = attempt.ftOfOrder.ticket.ScheduleId;
                        promotionOrder.ScheduleSn = attempt.ftOfOrder.ticket.ScheduleSn;
                        promotionOrder.PromotionMode = "1";
                        promotionOrder.EffectItems = items;
                        promotionOrder.Reason = $"满数量折扣:{strategy.ticket.Title}";
                        promotionOrder.PromotionReason = fineRule.Name;
                        promotionOrder.TotalAmount = fineRule.Amount;
                        Tuple<decimal, PromotionEntity> splitTuple = new Tuple<decimal, PromotionEntity>(fineRule.Amount, new PromotionEntity() { Strategy = fineRule, Ticket = attempt.ftOfOrder.ticket });
                        promotionOrder.SplitList = new List<Tuple<decimal, PromotionEntity>>() { splitTuple };
                        if (order.AttendPromotions == null)
                            order.AttendPromotions = new List<PromotionOrder>();
                        // The record is added to the order passed in, not to
                        // attempt.ftOfOrder.attendPromotions.
                        order.AttendPromotions.Add(promotionOrder);
                    }
                }
            });
        }        

        /// <summary>
        /// 阶梯数量满赠
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="attempt">促销</param>
        private void ByClassicStepQuantityGift(PromotionOrder order, PromotionAttempt attempt)
        {
            //加载所有的商品的特例
            var strategy = attempt.ByStrategy(PromotionType.赠送);
            var blackSpecIds = strategy.HaveBlackList() ? strategy.blacks.Select(x => x.Id).ToList() : new List<string>();
            var whiteSpecIds = strategy.HaveWhiteList() ? strategy.whites.Select(x => x.Id).ToList() : new List<string>();
            // There is no eligibility gate, so every distinct spec among the 赠送 rules is tried.
            strategy.Speciaiities.DistinctBy(x => x.SpecId).ToList().ForEach(item =>
            {
                decimal totalQuantity = 0;
                totalQuantity = strategy.Speciaiities.Sum(x => DataCommon.SpuMapping(blackSpecIds, whiteSpecIds, x, item, order.Items));
                // 更低的满足条件,并且用整单特价的商品列表
                var FineRules = strategy.Speciaiities.FindAll(x => totalQuantity >= x.LowerAmountLimit);
                // Other specs' rules can make this list non-empty. The spec check happens in
                // LastOrDefault below.
                if (!FineRules.IsEmpty() && FineRules.Count > 0)
                {
                    // The highest limit of this spec that was reached wins. With limits 5 and 10
                    // and a pooled 12, the 10 rule is taken.
                    var fineRule = FineRules.OrderBy(x => x.LowerAmountLimit).LastOrDefault(x => x.SpecId == item.SpecId);//使用数量最大的规则
                    if (!DataCommon.IsNull(fineRule))
                    {
                        //当前可以匹配规则
                        decimal amount_quantity = fineRule.Amount;//一个规则数量
                        decimal canUseCause = amount_quantity == 0
                            ? 0
                            : decimal.ToInt32(totalQuantity / fineRule.LowerAmountLimit) * amount_quantity; //可以匹配次数
                        // The lines are repriced to the tier's SpecialPrice, and no gift product
                        // is attached.
                        var items = order.Items.Where(x => x.SpecId == fineRule.SpecId).ToList();
                        items.ForEach(x => {

                            x.OriginSubtotal = x.Subtotal;
                            x.OriginUnitPrice = x.UnitPrice;
                            x.UnitPrice = fineRule.SpecialPrice;
                            x.Subtotal = x.UnitPrice * x.Quantity;
                        });
                        //特价促销记录赋予订单
                        PromotionOrder promotionOrder = new PromotionOrder(order);
                        // Like ByClassicStepQuantity, the record comes from the PromotionOrder
                        // constructor, and no type is set here.
                        promotionOrder.OnlineFlag = 1;
                        promotionOrder.PromotionId = attempt.promotionId;
                        promotionOrder.ScheduleId = attempt.ftOfOrder.ticket.ScheduleId;
                        promotionOrder.ScheduleSn = attempt.ftOfOrder.ticket.ScheduleSn;
                        promotionOrder.PromotionMode = "1";
                        promotionOrder.EffectItems = items;
                        // The Reason prefix is the same as in ByClassicStepGift, and
                        // PromotionReason carries the tier's Name.
                        promotionOrder.Reason = $"阶梯赠送:{strategy.ticket.Title}";
                        promotionOrder.PromotionReason = fineRule.Name;
                        promotionOrder.TotalAmount = fineRule.Amount;
                        Tuple<decimal, PromotionEntity> splitTuple = new Tuple<decimal, PromotionEntity>(fineRule.Amount, new PromotionEntity() { Strategy = fineRule, Ticket = attempt.ftOfOrder.ticket });
                        promotionOrder.SplitList = new List<Tuple<decimal, PromotionEntity>>() { splitTuple };
                        if (order.AttendPromotions == null)
                            order.AttendPromotions = new List<PromotionOrder>();
                        // Each spec that reaches a tier adds one record to the order's
                        // AttendPromotions.
                        order.AttendPromotions.Add(promotionOrder);
                    }
                }
            });
        }
        #endregion
    }
}
