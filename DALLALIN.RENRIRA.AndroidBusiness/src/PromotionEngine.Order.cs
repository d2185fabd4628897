/*
 * Recalculates the promotions of an order. It first clears the whole-order records it created
 * before (OnlineFlag 1) and all order-discount allocations. It then runs per-item promotions on
 * items that are not manually priced. After that it runs each cached whole-order plan in
 * descending Sn order: Attempt works on copies of the eligible items priced at their current
 * Price, drives the plan's rule steps through the strategies from NewAttempt, and turns lowered
 * unit prices into one allocated record. Totals are recomputed with OrderBusiness.Calculate after
 * every change, and the saved order discounts are reapplied at the end.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// 促销引擎：整单促销的调度
    /// </summary>
    public partial class PromotionEngine
    {
        /// <summary>
        /// 整单促销的方案类型（PromotionBusiness.Calculate 按这些方案把优惠分摊到明细）
        /// </summary>
        private static readonly string[] OrderPromotionPlans =
        {
            "p_t_s_ryx", "b_t_s_ryx", "c_t_s_ryx", "cab_t_m_ryx", "cob_t_m_ryx",
            "p_d_s_fullmoney", "b_d_s_fullmoney", "c_d_s_fullmoney", "a_d_s_fullmoney", "cab_d_m_fullmoney", "cob_d_m_fullmoney",
            "p_d_s_fullquantity", "b_d_s_fullquantity", "c_d_s_fullquantity", "a_d_s_fullquantity", "cab_d_m_fullquantity", "cob_d_m_fullquantity",
            "p_f_s_singlensm", "p_f_s_doublensm", "b_f_s_singlensm", "b_f_s_doublensm", "c_f_s_singlensm", "c_f_s_doublensm", "a_f_s_singlensm", "a_f_s_doublensm",
            "cab_f_m_singlensm", "cab_f_m_doublensm", "cob_f_m_singlensm", "cob_f_m_doublensm",
            "c_d_m_rxz", "b_d_m_rxz", "p_d_m_rxz",
            "p_f_s_npmgiftproduct", "b_f_s_npmgiftproduct", "c_f_s_npmgiftproduct", "a_f_s_npmgiftproduct", "cab_f_m_npmgiftproduct", "cob_f_m_npmgiftproduct",
            "cab_f_m_quantitygiftproduct", "cob_f_m_quantitygiftproduct",
            "b_f_s_giftlowerproduct", "c_f_s_giftlowerproduct", "a_f_s_giftlowerproduct", "p_f_m_giftlowerproduct", "cab_f_m_giftlowerproduct", "cob_f_m_giftlowerproduct",
            "p_t_s_tjzh",
        };

        /// <summary>
        /// 收银员手工定价的优惠类型
        /// </summary>
        public static readonly PromotionType[] ManualPriceTypes =
        {
            PromotionType.BargainCommodity, PromotionType.SaleW, PromotionType.ProductDiscount, PromotionType.DetailWipe,
            PromotionType.PromotionModel, PromotionType.PromotionTrans, PromotionType.Gifts,
        };

        /// <summary>
        /// 订单促销计算：逐行计算单品促销，再逐个计算生效的整单促销方案（优惠分摊到参与的明细，赠品记入订单的促销记录），最后汇总订单
        /// </summary>
        public static async Task CalculateOrder(OrderObject order)
        {
            // A null order or null Items leaves everything unchanged.
            if (order?.Items == null) return;
            if (order.Promotions == null) order.Promotions = new List<PromotionOrder>();

            //整单促销每次重算，整单折扣在最后重新分摊（含新加入的明细）
            order.Promotions.RemoveAll(x => x.OnlineFlag == 1);
            // Order discounts are saved before they are removed, so they can be reapplied once
            // every plan has run.
            var orderDiscounts = order.Promotions.FindAll(x => x.PromotionType == PromotionType.OrderDiscount);
            // Item-level allocations of whole-order promotions and order discounts are cleared, so
            // the recalculation does not stack on top of them.
            order.Items.ForEach(x => x.Promotions?.RemoveAll(p => p.PromotionType == PromotionType.PromotionOrder || p.PromotionType == PromotionType.OrderDiscount));
            order.Promotions.RemoveAll(x => x.PromotionType == PromotionType.OrderDiscount);

            //单品促销（计算中可能拆出新的明细）；手工定价（改价、议价、折扣、赠送）的明细不参与促销
            foreach (var item in order.Items.ToList())
            {
                // Binding rows get no per-item promotion.
                if (item.RowType == OrderRowType.Binding) continue;
                // Manually priced items lose any pending attended promotions and keep their manual
                // price.
                if (item.Promotions != null && item.Promotions.Exists(x => ManualPriceTypes.Contains(x.PromotionType)))
                {
                    item.AttendPromotions?.Clear();
                    continue;
                }
                // Skips snapshot items that an earlier Calculate call in this loop removed from
                // order.Items.
                if (order.Items.Contains(item))
                {
                    await Calculate(order, item);
                }
            }
            // Totals are refreshed before the whole-order plans read the item prices.
            OrderBusiness.Calculate(order);

            // A null cache yields no plans, and a ticket whose type is null never matches the
            // list.
            var entities = BusinessDataCache.Cache.PromotionEntitys?.FindAll(x => OrderPromotionPlans.Contains(x.Ticket?.Type)) ?? new List<PromotionEntity>();
            // Plans with a higher Sn run first, and totals are recalculated after each one, so
            // every later plan starts from refreshed totals.
            foreach (var entity in entities.OrderByDescending(x => x.Ticket.Sn))
            {
                try
                {
                    // Plans listed in CancelPromotionIds, and plans that fail the effect check,
                    // are skipped.
                    if (order.CancelPromotionIds != null && order.CancelPromotionIds.Contains(entity.Ticket.Id)) continue;
                    if (!CheckPromotionEffect(order, entity.Ticket)) continue;
                    // Only PromotionOrder records are allocated onto their EffectItems; records of
                    // any other type are only added to the order.
                    foreach (var promotionOrder in new PromotionEngine().Attempt(order, entity))
                    {
                        order.Promotions.Add(promotionOrder);
                        if (promotionOrder.PromotionType == PromotionType.PromotionOrder)
                        {
                            PromotionBusiness.Calculate(order, promotionOrder, promotionOrder.EffectItems);
                        }
                    }
                    OrderBusiness.Calculate(order);
                }
                catch (Exception ex)
                {
                    // A failing plan is logged with its Sn and the loop goes on to the next plan;
                    // any records it added before failing stay on the order.
                    LogUtil.Error(ex, $"整单促销<{entity.Ticket.Sn}>计算异常");
                }
            }
            // Each saved discount goes through ApplyOrderPromotion, which replaces any record of
            // the same type before allocating.
            orderDiscounts.ForEach(x => ApplyOrderPromotion(order, x));
        }

        /// <summary>
        /// 整单优惠（整单折扣、整单议价等）：去掉同类的优惠后按明细分摊，记入订单的促销记录
        /// </summary>
        public static void ApplyOrderPromotion(OrderObject order, PromotionOrder promotionOrder)
        {
            // Removing the same type first keeps one record per type; allocation runs before the
            // record is added, and totals are recomputed last.
            RemoveOrderPromotion(order, promotionOrder.PromotionType);
            PromotionBusiness.Calculate(order, promotionOrder);
            order.Promotions.Add(promotionOrder);
            OrderBusiness.Calculate(order);
        }

        /// <summary>
        /// 去掉订单上的一类整单优惠（订单记录与明细上的分摊）
        /// </summary>
        public static void RemoveOrderPromotion(OrderObject order, PromotionType promotionType)
        {
            // Null Promotions becomes an empty list, so later Add calls have a list to work on.
            if (order.Promotions == null) order.Promotions = new List<PromotionOrder>();
            order.Promotions.RemoveAll(x => x.PromotionType == promotionType);
            order.Items?.ForEach(x => x.Promotions?.RemoveAll(p => p.PromotionType == promotionType));
            // Totals are recomputed so the removed allocations no longer count.
            OrderBusiness.Calculate(order);
        }

        /// <summary>
        /// 计算一个整单促销方案：订单中参与的明细复制成促销计算单（单价为当前价格），按方案类型执行对应的规则；
        /// 规则改低的单价就是优惠，汇成一条整单促销记录（分摊到这些明细）；满赠类方案得到赠品记录
        /// </summary>
        private List<PromotionOrder> Attempt(OrderObject order, PromotionEntity entity)
        {
            var ticket = entity.Ticket;
            // Eligible items are those that are not binding or service rows, have a positive
            // quantity, carry no manual price type and are not blacklisted by the plan; they are
            // then passed through CheckSpecialPriceForPromotionFullAmount.
            var items = CheckSpecialPriceForPromotionFullAmount(order.Items.FindAll(x => x.RowType != OrderRowType.Binding && x.RowType != OrderRowType.Service
                && x.Quantity > 0 && !x.Promotions.Exists(p => ManualPriceTypes.Contains(p.PromotionType)) && CheckProductBlack(entity.ProductBlacks, x.SpecId)));
            var work = new PromotionOrder(order)
            {
                PromotionType = PromotionType.PromotionOrder,
                Member = order.Member,
                Items = items.Select(x =>
                {
                    // Each copy starts at the item's current Price with its origin fields equal to
                    // it, so a later drop in UnitPrice shows what the rules gave; for example,
                    // Price 12.5 and Quantity 3 give Subtotal 37.5.
                    var copy = ObjectCopyUtil.DeepCloneByEmit(x);
                    copy.UnitPrice = x.Price;
                    copy.Subtotal = OrderBusiness.ToRound(x.Price * x.Quantity);
                    copy.OriginUnitPrice = copy.UnitPrice;
                    copy.OriginSubtotal = copy.Subtotal;
                    copy.Attach = new List<PromotionGiftProduct>();
                    return copy;
                }).ToList(),
            };
            work.Amount = work.Items.Sum(x => x.Subtotal);
            work.NormalItems = work.Items;
            work.Products = new List<OrderItemProductEntity>();
            // NewAttempt builds the strategies that the rule steps below read.
            var attempt = NewAttempt(work, entity);

            // Each plan family runs its rule steps in a fixed order; the two gift families return
            // CalculateFullGift's records directly and skip the discount derivation below.
            switch (ticket.Type)
            {
                case "p_d_s_fullmoney":
                case "b_d_s_fullmoney":
                case "c_d_s_fullmoney":
                case "a_d_s_fullmoney":
                case "cab_d_m_fullmoney":
                case "cob_d_m_fullmoney":
                    //满金额：阶梯满金额满减
                    ByClassicPrice(work, attempt);
                    ByClassicStep(work, attempt);
                    break;
                case "p_d_s_fullquantity":
                case "b_d_s_fullquantity":
                case "c_d_s_fullquantity":
                case "a_d_s_fullquantity":
                case "cab_d_m_fullquantity":
                case "cob_d_m_fullquantity":
                    //满数量：数量阶梯满减
                    ByClassicCombinedReduce(work, attempt);
                    ByClassicStepQuantity(work, attempt);
                    break;
                case "c_d_m_rxz":
                case "b_d_m_rxz":
                case "p_d_m_rxz":
                    //任选：阶梯特价
                    ByClassicCombined(work, attempt);
                    break;
                case "p_t_s_tjzh":
                    //特价组合：分拆组合，再按组合价变价
                    Classic(work, attempt);
                    ByClassicCommodityChange(work, attempt);
                    ByClassicCommodityDiscount(work, attempt);
                    break;
                case "p_f_s_singlensm":
                case "p_f_s_doublensm":
                case "b_f_s_singlensm":
                case "b_f_s_doublensm":
                case "c_f_s_singlensm":
                case "c_f_s_doublensm":
                case "a_f_s_singlensm":
                case "a_f_s_doublensm":
                case "cab_f_m_singlensm":
                case "cab_f_m_doublensm":
                case "cob_f_m_singlensm":
                case "cob_f_m_doublensm":
                    //单品减：满件数的单品特价，再分拆特价（折让）
                    ByChargeSpeciaity(work, attempt);
                    ByChargeOff(new PromotionArgs(), attempt);
                    OverflowIntegral(work, attempt.ApplyPromotionList);
                    break;
                case "b_f_s_giftlowerproduct":
                case "c_f_s_giftlowerproduct":
                case "a_f_s_giftlowerproduct":
                case "p_f_m_giftlowerproduct":
                case "cab_f_m_giftlowerproduct":
                case "cob_f_m_giftlowerproduct":
                    //一二物：赠品分拆，按分拆的组合变价，满件数的赠送特价
                    ByClassicGiftro(work, attempt);
                    ByClassicCommodity(work, attempt);
                    ByChargeOffGift(new PromotionArgs(), attempt);
                    break;
                case "p_t_s_ryx":
                case "b_t_s_ryx":
                case "c_t_s_ryx":
                case "cab_t_m_ryx":
                case "cob_t_m_ryx":
                    //任意选：搭配赠送、搭配折让、数量搭配
                    ByClassicMixGift(work, attempt);
                    ByClassicMix(work, attempt);
                    break;
                case "cab_f_m_quantitygiftproduct":
                case "cob_f_m_quantitygiftproduct":
                    //满数量赠：阶梯数量满赠
                    ByClassicStepQuantityGift(work, attempt);
                    ByClassicCombinedGift(work, attempt);
                    return PromotionBusiness.CalculateFullGift(work, entity);
                default:
                    //满金额赠：阶梯满金额赠送
                    ByClassicStepGift(work, attempt);
                    ByClassicCombinedGift(work, attempt);
                    return PromotionBusiness.CalculateFullGift(work, entity);
            }

            //规则改低的单价即为优惠
            var effectItems = new List<OrderItem>();
            decimal discountAmount = 0m;
            foreach (var copy in work.Items)
            {
                // Each copy is paired with its live item by Id, and First throws if no item
                // matches.
                var item = items.First(x => x.Id == copy.Id);
                if (copy.UnitPrice < item.Price)
                {
                    effectItems.Add(item);
                    // The discount per item is the price drop times the quantity, rounded. Price
                    // 10, copy UnitPrice 8 and Quantity 3 give 6; unchanged or raised prices add
                    // nothing.
                    discountAmount += OrderBusiness.ToRound((item.Price - copy.UnitPrice) * item.Quantity);
                }
            }
            if (discountAmount <= 0m)
            {
                // When there is no positive discount an empty list is returned, so CalculateOrder
                // adds nothing for this plan.
                return new List<PromotionOrder>();
            }
            var records = attempt.ftOfOrder.attendPromotions.Concat(work.AttendPromotions ?? new List<PromotionOrder>()).ToList();
            var promotionOrder = PromotionBusiness.NewPromotion(order, PromotionType.PromotionOrder);
            // OnlineFlag 1 marks the record, so the next CalculateOrder removes it before
            // recalculating.
            promotionOrder.OnlineFlag = 1;
            promotionOrder.Enabled = true;
            promotionOrder.PromotionId = ticket.Id;
            promotionOrder.PromotionMode = ticket.Mode;
            promotionOrder.ScopeType = ticket.ScopeType;
            promotionOrder.PromotionSn = ticket.Sn;
            promotionOrder.PromotionPlan = ticket.Type;
            promotionOrder.ScheduleId = ticket.ScheduleId;
            promotionOrder.ScheduleSn = ticket.ScheduleSn;
            // Reason and PromotionText come from the last record with a non-empty value; Reason
            // falls back to the ticket title.
            promotionOrder.Reason = records.Select(x => x.Reason).LastOrDefault(x => !string.IsNullOrEmpty(x)) ?? ticket.Title;
            promotionOrder.PromotionText = records.Select(x => x.PromotionText).LastOrDefault(x => !string.IsNullOrEmpty(x));
            promotionOrder.DiscountAmount = discountAmount;
            promotionOrder.EffectItems = effectItems;
            return new List<PromotionOrder> { promotionOrder };
        }

        /// <summary>
        /// 促销尝试：方案的商品规则、黑名单、搭配规则、阶梯（商品规则及其赠品）作为各类策略
        /// </summary>
        private static PromotionAttempt NewAttempt(PromotionOrder work, PromotionEntity entity)
        {
            var ticket = entity.Ticket;
            var attempt = new PromotionAttempt()
            {
                promotionId = ticket.Id,
                ftOfOrder = new PromotionAttemptOrder() { order = work, ticket = ticket },
            };
            // One strategy is built per listed type, each with its own DeepCloneByEmit result of
            // the products, plus the blacklist as spec Ids, the mix rules and the combined rules.
            foreach (var type in new[] { PromotionType.特价, PromotionType.折扣, PromotionType.折让, PromotionType.赠送, PromotionType.搭配, PromotionType.组合, PromotionType.满减 })
            {
                var products = ObjectCopyUtil.DeepCloneByEmit(entity.Products ?? new List<PromotionProduct>());
                attempt.Strategies.Add(new PromotionStrategy()
                {
                    Type = type,
                    ticket = ticket,
                    Speciaiities = products,
                    blacks = (entity.ProductBlacks ?? new List<PromotionProductBlack>()).Select(x => new ProductSpec() { Id = x.SpecId }).ToList(),
                    Mixs = ObjectCopyUtil.DeepCloneByEmit(entity.MixRules ?? new List<PromotionMixRule>()),
                    Combineds = products.Select(x =>
                    {
                        // Each product is assigned as a combined rule and given the gift products
                        // whose RuleId equals its Id.
                        PromotionCombinedRule rule = x;
                        rule.Attach = (entity.GiftProducts ?? new List<PromotionGiftProduct>()).FindAll(g => g.RuleId == x.Id);
                        return rule;
                    }).ToList(),
                });
            }
            // Besides being in Strategies, the 特价 strategy is held in stategyOfSpeicaility on the
            // returned attempt.
            attempt.stategyOfSpeicaility = attempt.ByStrategy(PromotionType.特价);
            return attempt;
        }
    }
}
