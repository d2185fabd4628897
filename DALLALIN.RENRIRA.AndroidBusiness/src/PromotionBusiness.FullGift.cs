/*
 * Computes full-gift promotion records for one working promotion order. A fresh PromotionBusiness
 * instance holds the per-call state: the order, the ticket, products keyed by product, whitelisted
 * specs and gift products. The ticket type picks the path: mix rules by quantity or by amount, per
 * brand, per category, or otherwise the highest product amount threshold reached. Each path calls
 * that instance's handlers, which fill its attendPromotions. Only records with a gift line of
 * positive quantity are returned, each stamped with a new Id, the order's ids and the ticket
 * title.
 */
using DALLALIN.RENRIRA.AndroidModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public partial class PromotionBusiness
    {
        /// <summary>
        /// 满赠方案：以促销计算单为上下文，按方案类型计算满足的倍数并生成赠品记录（赠品数量为倍数乘每份数量）
        /// </summary>
        /// <param name="order">促销计算单（参与的明细）</param>
        /// <param name="entity">促销方案</param>
        /// <returns>满赠记录，没有满足时为空</returns>
        public static List<PromotionOrder> CalculateFullGift(PromotionOrder order, PromotionEntity entity)
        {
            var ticket = entity.Ticket;
            var products = entity.Products ?? new List<PromotionProduct>();
            // Every handler called below shares this instance's state, which lasts only for this
            // call; productList keeps the first product per ProductId, or per Id when ProductId is
            // null.
            var calculator = new PromotionBusiness()
            {
                order = order,
                ticket = ticket,
                promotionId = ticket.Id,
                productList = products.GroupBy(x => x.ProductId ?? x.Id).ToDictionary(x => x.Key, x => x.First()),
                whiteSpecIds = products.Select(x => x.SpecId).Where(x => !string.IsNullOrEmpty(x)).ToList(),
                combinationGiftProducts = ObjectCopyUtil.DeepCloneByEmit(entity.GiftProducts ?? new List<PromotionGiftProduct>()),
            };
            // Null Products is replaced with an empty list and NormalItems falls back to Items, so
            // the handlers always find a list to read.
            if (order.Products == null) order.Products = new List<OrderItemProductEntity>();
            if (order.NormalItems == null) order.NormalItems = order.Items;
            var blackSpecIds = (entity.ProductBlacks ?? new List<PromotionProductBlack>()).Select(x => x.SpecId).ToList();
            // With no whitelisted specs every item qualifies, otherwise only items of whitelisted
            // specs; this filtered list is read only by the default branch.
            var items = order.Items.FindAll(x => calculator.whiteSpecIds.Count == 0 || calculator.whiteSpecIds.Contains(x.SpecId));
            switch (ticket.Type)
            {
                case "cab_f_m_quantitygiftproduct":
                case "cob_f_m_quantitygiftproduct":
                    //满数量赠：搭配规则的数量
                    foreach (var mix in entity.MixRules ?? new List<PromotionMixRule>())
                    {
                        // Quantity is summed over all order items except blacklisted specs; a mix
                        // rule whose LowerQuantityLimit is above it is skipped, for example a
                        // limit of 5 with 3 units.
                        var totalQuantity = order.Items.Where(x => !blackSpecIds.Contains(x.SpecId)).Sum(x => x.Quantity);
                        if (totalQuantity < mix.LowerQuantityLimit) continue;
                        // The blacklist overload is called only when at least one spec is
                        // blacklisted.
                        if (blackSpecIds.Count > 0)
                        {
                            calculator.HandleSpecialPriceAndFullReductionMixPromotionlineFullReductionByQuantity(mix, totalQuantity, blackSpecIds);
                        }
                        else
                        {
                            calculator.HandleSpecialPriceAndFullReductionMixPromotionlineFullReductionByQuantity(mix, totalQuantity);
                        }
                    }
                    break;
                case "cab_f_m_npmgiftproduct":
                case "cob_f_m_npmgiftproduct":
                    //搭配满金额赠
                    foreach (var mix in entity.MixRules ?? new List<PromotionMixRule>())
                    {
                        // Every mix rule is passed to the amount handler together with the
                        // subtotal of the non-blacklisted items.
                        var totalAmount = order.Items.Where(x => !blackSpecIds.Contains(x.SpecId)).Sum(x => x.Subtotal);
                        if (blackSpecIds.Count > 0)
                        {
                            calculator.HandleSpecialPriceAndFullReductionMixPromotionlineFullReduction(mix, totalAmount, blackSpecIds);
                        }
                        else
                        {
                            calculator.HandleSpecialPriceAndFullReductionMixPromotionlineFullReduction(mix, totalAmount);
                        }
                    }
                    break;
                case "b_f_s_npmgiftproduct":
                    //品牌满金额赠
                    foreach (var brandId in (entity.Brands ?? new List<PromotionBrand>()).Select(x => x.BrandId).Distinct())
                    {
                        //各档金额不随数据下载，缺省为满足金额
                        var brandRules = ObjectCopyUtil.DeepCloneByEmit(entity.Brands.FindAll(x => x.BrandId == brandId));
                        // Rules without Amounts get a single tier equal to their LowerAmountLimit,
                        // so a limit of 100 gives Amounts [100].
                        brandRules.ForEach(x => x.Amounts ??= new List<decimal> { x.LowerAmountLimit });
                        var totalAmount = order.Items.Where(x => x.BrandId == brandId && !blackSpecIds.Contains(x.SpecId)).Sum(x => x.Subtotal);
                        // Picks the highest threshold the brand total reaches. Thresholds 100 and
                        // 200 with a total of 250 give the 200 rule, and a total of 80 gives none,
                        // so that brand is skipped.
                        var fineRule = brandRules.FindAll(x => x.LowerAmountLimit <= totalAmount).OrderByDescending(x => x.LowerAmountLimit).FirstOrDefault();
                        // Both handlers run only for a positive total; the brand rule handler gets
                        // all tiers, and the gift step gets the chosen rule.
                        if (totalAmount > 0 && fineRule != null)
                        {
                            calculator.HandleBrandRule(brandRules, totalAmount, blackSpecIds, brandId);
                            calculator.GetFullGiftSpecialBrand(fineRule, totalAmount, brandId, blackSpecIds, brandRules);
                        }
                    }
                    break;
                case "c_f_s_npmgiftproduct":
                    //品类满金额赠
                    foreach (var categoryId in (entity.Categorys ?? new List<PromotionCategory>()).Select(x => x.CategoryId).Distinct())
                    {
                        var categoryRules = ObjectCopyUtil.DeepCloneByEmit(entity.Categorys.FindAll(x => x.CategoryId == categoryId));
                        categoryRules.ForEach(x => x.Amounts ??= new List<decimal> { x.LowerAmountLimit });
                        var totalAmount = order.Items.Where(x => x.CategoryId == categoryId && !blackSpecIds.Contains(x.SpecId)).Sum(x => x.Subtotal);
                        var rule = categoryRules.FindAll(x => x.LowerAmountLimit <= totalAmount).OrderByDescending(x => x.LowerAmountLimit).FirstOrDefault();
                        if (totalAmount > 0 && rule != null)
                        {
                            // The chosen category rule is recast as a PromotionProduct whose
                            // ProductId holds the category id, so that it can go through the
                            // product-based gift record step.
                            var fineRule = new PromotionProduct() { Id = rule.Id, PromotionId = rule.PromotionId, ProductId = categoryId, LowerAmountLimit = rule.LowerAmountLimit };
                            calculator.HandleCategoryRule(categoryRules, totalAmount, blackSpecIds, categoryId);
                            calculator.HandleCategoryRuleCondition(fineRule, categoryId);
                            calculator.GeneraeFullReductionGiftRecord(fineRule, totalAmount);
                        }
                    }
                    break;
                default:
                    {
                        //满金额赠：达到的最高一档商品规则
                        var totalAmount = items.Sum(x => x.Subtotal);
                        // In the default path, the chosen rule is the highest product threshold
                        // reached by the whitelisted subtotal, and at least one whitelisted item
                        // is needed.
                        var fineRule = products.FindAll(x => x.LowerAmountLimit <= totalAmount).OrderByDescending(x => x.LowerAmountLimit).FirstOrDefault();
                        if (items.Count > 0 && fineRule != null)
                        {
                            calculator.GeneraeFullReductionGiftRecord(fineRule, totalAmount);
                        }
                        break;
                    }
            }
            // Records with no gift line above zero quantity are dropped, so an empty list means no
            // rule was met.
            var records = calculator.attendPromotions.FindAll(x => x.GiftProducts != null && x.GiftProducts.Exists(g => g.Quantity > 0));
            records.ForEach(x =>
            {
                x.Id = SnowFlakeUtil.GetIdStr();
                x.OrderId = order.OrderId;
                x.TradeNo = order.TradeNo;
                // The ticket title is appended to Reason, so "A" and "B" become "A:B".
                x.Reason = $"{x.Reason}:{ticket.Title}";
            });
            return records;
        }
    }
}
