/*
 * Computes full-gift (满赠) and special-price promotions for one order, writing results straight
 * into that order and appending one PromotionOrder per rule hit to attendPromotions. The partial
 * class keeps the working context in fields: order, ticket, promotionId, the productList rules,
 * whiteSpecIds and the gift pool combinationGiftProducts. All of them must be set before any
 * method here runs. The gift methods scale a rule's gifts by how many whole times a threshold fits
 * into a total, merge them into order.Products, rebuild CountingGifts and OriginalItems, and
 * record how the total is split across gift categories. HandleProducts and HandleCategorys cut a
 * quantity into multiples of rule limits, reprice order lines and collect the rules they used in
 * ApplyPromotionList.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Metadata.Ecma335;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public partial class PromotionBusiness
    {
        #region 计算上下文

        /// <summary>
        /// 当前计算的订单
        /// </summary>
        private PromotionOrder order;

        /// <summary>
        /// 当前计算的促销方案
        /// </summary>
        private PromotionTicket ticket;

        /// <summary>
        /// 当前促销方案编号
        /// </summary>
        private string promotionId;

        /// <summary>
        /// 参与的促销记录
        /// </summary>
        private List<PromotionOrder> attendPromotions = new List<PromotionOrder>();

        /// <summary>
        /// 方案商品规则（按商品编号）
        /// </summary>
        private Dictionary<string, PromotionProduct> productList = new Dictionary<string, PromotionProduct>();

        /// <summary>
        /// 方案指定的商品规格
        /// </summary>
        private List<string> whiteSpecIds = new List<string>();

        /// <summary>
        /// 方案赠品
        /// </summary>
        private List<PromotionGiftProduct> combinationGiftProducts = new List<PromotionGiftProduct>();

        /// <summary>
        /// 赠品转订单商品
        /// </summary>
        private OrderItemProductMapper orderItemProductMapper = new OrderItemProductMapper();

        /// <summary>
        /// 应用的商品规则
        /// </summary>
        private List<PromotionProduct> ApplyPromotionList = new List<PromotionProduct>();

        #endregion

        #region 满足满赠

        /// <summary>
        /// 按品类规则计算当前品类金额
        /// </summary>
        /// <param name="totalAmount"></param>
        /// <param name="categoryId"></param>
        /// <param name="categoryRules"></param>
        private void HandleCategoryRule(List<PromotionCategory> categoryRules, decimal totalAmount, List<string> blackSpecIds, string categoryId)
        {

            // Reprices the single candidate line of one category from the rule with the highest
            // LowerAmountLimit. When productList holds any FullReductionProduct rule, rules whose
            // first Amounts entry is 0 are removed from the caller's list in place; an empty
            // Amounts also gives 0 through FirstOrDefault. If that empties the list, the method
            // returns and the order is left unchanged.
            if (productList.Any(x => x.Value.PromotionType == (int)PromotionType.FullReductionProduct))
            {
                categoryRules.RemoveAll(x => x.Amounts.FirstOrDefault() == 0);
                if (categoryRules.Count == 0)
                {
                    return;
                }
            }
            // Candidate lines exclude black-listed specs and must belong to categoryId. A
            // non-empty whiteSpecIds also limits them to white-listed specs, while an empty one
            // admits every spec. The query is deferred, so each Count() and First() below runs it
            // again against the current order.Items.
            var items = order.Items.Where(x => !blackSpecIds.Contains(x.SpecId))
                .Where(x => whiteSpecIds.Any() ? whiteSpecIds.Contains(x.SpecId) : true)
                .Where(x => x.CategoryId == categoryId);
            // A category with no candidate line leaves every amount untouched.
            if (items==null || items.Count() == 0)
                return;
            // 按下限金额降序排列
            categoryRules = categoryRules.OrderByDescending(x => x.LowerAmountLimit).ToList();
            // Only the first rule after the descending sort decides the result, and the others are
            // not read. The sort builds a new list, so the caller's list keeps its order even
            // though the earlier RemoveAll did change its contents.
            var ruleInf = categoryRules.First();
            // count is the plain decimal quotient and is not floored. A totalAmount of 250 against
            // a first Amounts value of 100 gives 2.5. Any total below that value gives 0.
            var count = totalAmount < ruleInf.Amounts.FirstOrDefault() ? 0 : totalAmount / ruleInf.Amounts.FirstOrDefault();
            // Only a category with exactly one candidate line is repriced, to Price × count × the
            // rule's first Amounts value. Continuing the example, a Price of 8 gives 8 × 2.5 × 100
            // = 2000. With two or more lines nothing is written.
            if (items.Count() == 1)
            {
                items.First().Amount = items.First().Price * count * ruleInf.Amounts.FirstOrDefault();
            }
        }

        /// <summary>
        /// 按品牌规则计算当前品牌金额
        /// </summary>
        /// <param name="totalAmount"></param>
        /// <param name="brandId"></param>
        /// <param name="brandRules"></param>
        private void HandleBrandRule(List<PromotionBrand> brandRules, decimal totalAmount, List<string> blackSpecIds, string brandId)
        {

            // Brand counterpart of HandleCategoryRule. When productList holds a
            // FullReductionProduct rule, brandRules loses its zero-first-Amounts rules in place,
            // and an emptied list ends the method with no change.
            if (productList.Any(x => x.Value.PromotionType == (int)PromotionType.FullReductionProduct))
            {
                brandRules.RemoveAll(x => x.Amounts.FirstOrDefault() == 0);
                if (brandRules.Count == 0)
                {
                    return;
                }
            }
            // Same black, white and id filtering as for categories, here on BrandId. The query is
            // deferred and is re-evaluated by each Count() and First().
            var items = order.Items.Where(x => !blackSpecIds.Contains(x.SpecId))
                .Where(x => whiteSpecIds.Any() ? whiteSpecIds.Contains(x.SpecId) : true)
                .Where(x => x.BrandId == brandId);
            // A brand with no candidate line returns without changes.
            if (items == null || items.Count() == 0)
                return;
            //按下线金额降序排序
            brandRules = brandRules.OrderByDescending(x => x.LowerAmountLimit).ToList();
            // The rule with the highest LowerAmountLimit is the only one applied.
            var ruleInf = brandRules.First();
            // Example: a totalAmount of 90 against a first Amounts value of 100 gives 0, so a lone
            // line's Amount becomes 0. A totalAmount of 300 gives 3.
            var count = totalAmount < ruleInf.Amounts.FirstOrDefault() ? 0 : totalAmount / ruleInf.Amounts.FirstOrDefault();
            // A brand with more than one candidate line keeps its amounts as they are.
            if (items.Count() == 1)
            {
                items.First().Amount = items.First().Price * count * ruleInf.Amounts.FirstOrDefault();
            }
        }

        /// <summary>
        /// 生成满赠赠品记录
        /// </summary>
        /// <param name="fineRule"></param>
        /// <param name="totalAmount"></param>
        private void GeneraeFullReductionGiftRecord(PromotionProduct fineRule, decimal totalAmount)
        {
            // Only gifts tied to this rule with a positive AmountLimit take part. With none, no
            // record is added and the order is not touched. The objects found are the entries of
            // the shared combinationGiftProducts list, so the scaling below changes them in place.
            var giftProducts = combinationGiftProducts.FindAll(x => x.RuleId == fineRule.Id && x.AmountLimit > 0);
            if (giftProducts != null && giftProducts.Count > 0)
            {
                // The threshold comes from the first matching gift alone, and the positive
                // AmountLimit filter keeps the division from being by zero. Math.Floor makes the
                // multiple a whole number. For example, totalAmount 350 with AmountLimit 100 gives
                // 3, while 99 gives 0.
                var amountLimit = giftProducts[0].AmountLimit;
                //迭代倍数次数
                var count = Math.Floor(totalAmount / amountLimit);
                //记录赠品种类
                var giftCategoryCount = giftProducts.GroupBy(x => x.CategoryId).Select(g => g.First()).ToList();
                //根据用户选择赠品生成对应赠品个数
                giftProducts.ForEach(g =>
                {
                    // Each gift's Quantity is multiplied by count and its Amount recomputed as
                    // Price × Quantity, so a gift of quantity 2 with count 3 becomes 6. A count of
                    // 0 zeroes every gift. Because these are the shared pool objects, another call
                    // for the same rule multiplies the already scaled quantity.
                    g.Quantity *= 1 * count;
                    g.Amount = g.Price * g.Quantity;
                });

                // Gifts are merged into order.Products by ProductId. If product lines with that id
                // exist, the first one absorbs the gift quantity. Otherwise orderItemProductMapper
                // turns the gift into a new product line.
                giftProducts.ForEach(gift =>
                {
                    if (order.Products.Any(y => y.ProductId == gift.ProductId))
                    {
                        var infos = order.Products.Where(x => x.ProductId == gift.ProductId).ToList();
                        if (infos != null && infos.Count> 0)
                        {
                            var info = infos.First();
                            info.Quantity += gift.Quantity;
                        }
                    }
                    else
                    {
                        var orderItem = orderItemProductMapper.Map(gift);
                        order.Products.Add(orderItem);
                    }
                });

                // With OpenStockFlag false, a gift gets a record only if order.Products holds a
                // line matching both ProductId and SerialNo. That test is stricter than the
                // ProductId-only merge above, so a merged gift can end up with no record here.
                // With the flag true, the gift objects themselves are added.
                var gifts = new List<OrderGiftItem>();
                if (GlobalVariable.OpenStockFlag == false)
                {
                    giftProducts.ForEach(gift =>
                    {
                        var productInfo = order.Products.Where(x => x.ProductId == gift.ProductId && x.SerialNo == gift.SerialNo).FirstOrDefault();
                        if (productInfo != null)
                        {
                            // The amount, price and quantity come from the scaled gift, the
                            // OrderItem is built from the matched product line, and the reason
                            // comes from the rule.
                            var giftItem = new OrderGiftItem();
                            giftItem.Enabled = true;
                            giftItem.GiftAmount = gift.Amount;
                            giftItem.GiftPrice = gift.Price;
                            giftItem.GiftQuantity = gift.Quantity;
                            giftItem.OrderItem = OrderItemProductEntity.CreateEntity(productInfo);
                            giftItem.Reason = fineRule.Reason;
                            gifts.Add(giftItem);
                        }
                    });
                }

                else
                {
                    giftProducts.ForEach(g =>
                    {
                        gifts.Add(g);
                    });
                }
                // CountingGifts is replaced rather than appended to, so after each call it holds
                // only that call's gift records.
                order.CountingGifts = gifts;
                // OriginalItems is created on first use so that the AddRange below always has a
                // list to extend.
                if (order.OriginalItems == null)
                {
                    order.OriginalItems = new List<OrderItem>();
                }
                // Lines found in both OriginalItems and NormalItems are removed from OriginalItems
                // by ItemId before the gift lines are appended. Intersect uses the items' default
                // equality, so what counts as shared depends on how OrderItem defines Equals.
                // Because the intersection is materialized with ToList first, removing from
                // OriginalItems inside the loop does not disturb the enumeration.
                if (order.OriginalItems != null && order.OriginalItems.Count > 0)
                {
                    var orderItems = order.OriginalItems.Intersect(order.NormalItems).ToList();
                    if (orderItems!= null && orderItems.Count > 0)
                    {
                        orderItems.ForEach(g =>
                        {
                            // The deep clone is only used to read ItemId for the lookup. The item
                            // removed is the one found in OriginalItems.
                            var originalItems = ObjectCopyUtil.DeepCloneByEmit(g);
                            var orderItem = order.OriginalItems.FirstOrDefault(x => x.ItemId == originalItems.ItemId);
                            if (orderItem != null)
                            {
                                order.OriginalItems.Remove(orderItem);
                            }
                        });
                    }
                }
                // Only enabled records feed OriginalItems. Every record built in the OpenStockFlag
                // false branch is enabled, so all of them are added there, each as its OrderItem.
                order.OriginalItems.AddRange(order.CountingGifts.Where(x => x.Enabled).Select(x => x.OrderItem).ToList());
                // A single PromotionOrder per call records the rule hit with the ticket's
                // identifiers, the scaled gifts as GiftProducts and their OrderItem values as
                // EffectItems.
                PromotionOrder promotionOrder = new PromotionOrder()
                {
                    GiftFlag = false,
                    Reason = "满赠",
                    OnlineFlag = 1,
                    Enabled = true,
                    PromotionId = promotionId,
                    PromotionMode = ticket.Mode,
                    ScopeType = ticket.ScopeType,
                    PromotionSn = ticket.Sn,
                    PromotionPlan = ticket.Type,
                    ScheduleId = ticket.ScheduleId,
                    ScheduleSn = ticket.ScheduleSn,
                    PromotionType = PromotionType.FullReduction,
                    GiftProducts = giftProducts,
                    EffectItems = giftProducts.Select(x => x.OrderItem).ToList()
                };
                // SplitList spreads totalAmount over the gift categories, each represented by its
                // first gift; leftQuantity holds an amount here. Every category except the last
                // takes its first Amounts value, or 0 when Amounts is null or empty. The last
                // category takes whatever remains. Example: 500 over three categories whose first
                // Amounts are 200 and 100 gives 200, 100 and 200. If the fixed shares exceed the
                // total, the last share is negative.
                List<Tuple<decimal, PromotionEntity>> splitList = new List<Tuple<decimal, PromotionEntity>>();
                var leftQuantity = totalAmount;
                for (int i = 0; i < giftCategoryCount.Count; i++)
                {
                    // With a single gift category, index 0 is also the last index, so that
                    // category receives the whole totalAmount.
                    if (i == giftCategoryCount.Count - 1)
                    {
                        var category = giftCategoryCount[i];
                        var amount = leftQuantity;
                        // Each split entry gets a new PromotionProduct filled from the category's
                        // first gift. Its Amount is the scaled Price × Quantity set above.
                        var item = new Tuple<decimal, PromotionEntity> (amount, new PromotionProduct()
                        {
                            Id = category.Id,
                            Scale = category.Scale,
                            ProductName = category.ProductName,
                            ProductNumber = category.ProductNumber,
                            Barcode = category.Barcode,
                            ProductStock = category.ProductStock,
                            Price = category.Price,
                            Discount = category.Discount,
                            Amount = category.Amount,
                            UnitName = category.UnitName,
                            Serial = category.Serial,
                            ProductId = category.ProductId,
                            ProductDescription = category.ProductDescription,
                            ProductUnit = category.ProductUnit,
                            ProductImage = category.ProductImage,
                            SpecId = category.SpecId,
                            SpecName = category.SpecName
                        });//特价计算之后价格不确定
                        splitList.Add(item);
                    }
                    else
                    {
                        var category = giftCategoryCount[i];
                        decimal amount = default;
                        if (category.Amounts != null && category.Amounts.Count > 0)
                        {
                            amount = category.Amounts[0];
                        }
                        var item = new Tuple<decimal, PromotionEntity>(amount, new PromotionProduct()
                        {
                            Id = category.Id,
                            Scale = category.Scale,
                            ProductName = category.ProductName,
                            ProductNumber = category.ProductNumber,
                            Barcode = category.Barcode,
                            ProductStock = category.ProductStock,
                            Price = category.Price,
                            Discount = category.Discount,
                            Amount = category.Amount,
                            UnitName = category.UnitName,
                            Serial = category.Serial,
                            ProductId = category.ProductId,
                            ProductDescription = category.ProductDescription,
                            ProductUnit = category.ProductUnit,
                            ProductImage = category.ProductImage,
                            SpecId = category.SpecId,
                            SpecName = category.SpecName
                        });//特价计算之后价格不确定
                        splitList.Add(item);
                        leftQuantity -= amount;
                    }
                }
                promotionOrder.SplitList = splitList;
                // The record joins attendPromotions, the list shared by every promotion calculated
                // for this order.
                attendPromotions.Add(promotionOrder);
            }
        }

        /// <summary>
        /// 处理品类满赠条件
        /// </summary>
        /// <param name="fineRule">规则</param>
        /// <param name="categoryId">活动商品品类编号</param>
        private void HandleCategoryRuleCondition(PromotionProduct fineRule, string categoryId)
        {
            // Reprices every line of one category from a rule's LowerAmountLimit. No black or
            // white spec filtering is applied, unlike HandleCategoryRule. The query is deferred
            // and is re-evaluated on each Count, First and loop.
            var items = order.Items.Where(x => x.CategoryId == categoryId);
            if (items == null || items.Count() == 0)
                return;
            // A lone line gets Price × LowerAmountLimit directly, with no check that its amount
            // reaches the limit. A Price of 5 and a limit of 100 give 500.
            if (items.Count() == 1)
            {
                items.First().Amount = items.First().Price * fineRule.LowerAmountLimit;
            }
            else
            {
                // With several lines, their current Amounts are summed, and count is the number of
                // whole times the limit fits. Amounts of 120 and 90 against a limit of 100 sum to
                // 210, so count is 2 and each line's Amount becomes Price × 2. A sum below the
                // limit gives count 0 and zeroes every line.
                decimal totalAmount = 0;
                foreach (var item in items)
                {
                    totalAmount += item.Amount;
                }
                var count = totalAmount < fineRule.LowerAmountLimit ? 0 : Math.Floor(totalAmount / fineRule.LowerAmountLimit);
                foreach (var item in items)
                {
                    item.Amount = item.Price * count * 1;
                }
            }
        }

        /// <summary>
        /// 处理品牌中的满赠条件
        /// </summary>
        /// <param name="fineRule"></param>
        /// <param name="brandId"></param>
        private void HandleBrandRuleCondition(PromotionProduct fineRule, string brandId)
        {
            // Brand counterpart of HandleCategoryRuleCondition. It selects lines by BrandId and
            // applies the same single-line and multi-line rules.
            var items = order.Items.Where(x => x.BrandId == brandId);
            if (items == null || items.Count() == 0)
                return;
            if (items.Count() == 1)
            {
                // Example: a Price of 12 and a LowerAmountLimit of 50 give an Amount of 600.
                items.First().Amount = items.First().Price * fineRule.LowerAmountLimit;
            }
            else
            {
                decimal totalAmount = 0;
                foreach (var item in items)
                {
                    totalAmount += item.Amount;
                }
                // Example: line amounts 40, 30 and 20 against a limit of 50 sum to 90, so count is
                // 1 and each line's Amount becomes its own Price. If the lines sum to 45, count is
                // 0.
                var count = totalAmount < fineRule.LowerAmountLimit ? 0 : Math.Floor(totalAmount / fineRule.LowerAmountLimit);
                foreach (var item in items)
                {
                    item.Amount = item.Price * count * 1;
                }
            }
        }

        #region 混合条件处理满赠

        /// <summary>
        /// Mixed-rule full gift counted by quantity. It follows GeneraeFullReductionGiftRecord step
        /// by step, but the threshold is the gift QuantityLimit and the split shares out
        /// totalQuantity using each category's Quantities. The record it adds carries the 混合满赠
        /// reason.
        /// </summary>
        private void HandleSpecialPriceAndFullReductionMixPromotionlineFullReductionByQuantity(PromotionMixRule fineMix, decimal totalQuantity)
        {
            // The QuantityLimit > 0 filter keeps the division below from being by zero. When no
            // gift qualifies, nothing changes.
            var giftMixProducts = combinationGiftProducts.FindAll(x => x.RuleId == fineMix.Id && x.QuantityLimit > 0);
            if (giftMixProducts != null && giftMixProducts.Count > 0)
            {
                // Only the first gift's QuantityLimit sets the threshold. For example,
                // totalQuantity 7 with QuantityLimit 3 gives 2, so a gift of quantity 1 becomes 2.
                var quantityLimit = giftMixProducts[0].QuantityLimit;

                //预期的个数
                var counts = Math.Floor(totalQuantity / quantityLimit);

                var count = counts;
                //记录赠品种类
                var giftMixCategoryCount = giftMixProducts.GroupBy(x => x.CategoryId).Select(g => g.First()).ToList();
                //根据用户选择赠品生成对应赠品个数
                giftMixProducts.ForEach(g =>
                {
                    // Scaling writes into the shared combinationGiftProducts entries, and Amount
                    // follows as Price × the new Quantity.
                    g.Quantity = g.Quantity * 1 * count;
                    g.Amount = g.Price * g.Quantity;
                });
                giftMixProducts.ForEach(g =>
                {
                    // An existing product line with the same ProductId absorbs the gift quantity.
                    // Otherwise the gift is mapped into a new line.
                    if (order.Products.Any(y => y.ProductId == g.ProductId))
                    {
                        var productInfos = order.Products.Where(x => x.ProductId == g.ProductId).ToList();
                        if (productInfos!= null && productInfos.Count > 0)
                        {
                            var productInfo = productInfos.First();
                            productInfo.Quantity += g.Quantity;
                        }
                    }
                    else
                    {
                        var orderItem = orderItemProductMapper.Map(g);
                        order.Products.Add(orderItem);
                    }
                });

                var gifts = new List<OrderGiftItem>();
                // Records are built from lines matching ProductId and SerialNo when OpenStockFlag
                // is false. When it is true, the gifts themselves are added.
                if (GlobalVariable.OpenStockFlag == false)
                {
                    giftMixProducts.ForEach(gift =>
                    {
                        var productInfo = order.Products.Where(x => x.ProductId == gift.ProductId && x.SerialNo == gift.SerialNo).FirstOrDefault();
                        if (productInfo != null)
                        {
                            var giftItem = new OrderGiftItem();
                            giftItem.Enabled = true;
                            giftItem.GiftAmount = gift.Amount;
                            giftItem.GiftPrice = gift.Price;
                            giftItem.GiftQuantity = gift.Quantity;
                            giftItem.OrderItem = OrderItemProductEntity.CreateEntity(productInfo);
                            giftItem.Reason = fineMix.Reason;
                            gifts.Add(giftItem);
                        }
                    });
                }
                else
                {
                    giftMixProducts.ForEach(g =>
                    {
                        gifts.Add(g);
                    });
                }

                // The previous CountingGifts are replaced by this rule's records.
                order.CountingGifts = gifts;
                if (order.OriginalItems == null)
                {
                    order.OriginalItems = new List<OrderItem>();
                }
                // Same OriginalItems rebuild as in the amount-based gift methods: shared lines are
                // removed by ItemId, then enabled gift lines are appended.
                if (order.OriginalItems != null && order.OriginalItems.Count > 0)
                {
                    var orderItems = order.OriginalItems.Intersect(order.NormalItems).ToList();
                    if (orderItems != null && orderItems.Count > 0)
                    {
                        orderItems.ForEach(g =>
                        {
                            var originalItems = ObjectCopyUtil.DeepCloneByEmit(g);
                            var orderItem = order.OriginalItems.FirstOrDefault(x => x.ItemId == originalItems.ItemId);
                            if (orderItem != null)
                            {
                                order.OriginalItems.Remove(orderItem);
                            }
                        });
                    }
                }
                order.OriginalItems.AddRange(order.CountingGifts.Where(x => x.Enabled).Select(x => x.OrderItem).ToList());
                PromotionOrder promotionOrder = new PromotionOrder()
                {
                    GiftFlag = false,
                    Reason = "混合满赠",
                    OnlineFlag = 1,
                    Enabled = true,
                    PromotionId = promotionId,
                    PromotionMode = ticket.Mode,
                    ScopeType = ticket.ScopeType,
                    PromotionSn = ticket.Sn,
                    PromotionPlan = ticket.Type,
                    ScheduleId = ticket.ScheduleId,
                    ScheduleSn = ticket.ScheduleSn,
                    PromotionType = PromotionType.FullReduction,
                    GiftProducts = giftMixProducts,
                    EffectItems = giftMixProducts.Select(x => x.OrderItem).ToList()
                };
                // Categories before the last take their first Quantities value, or 0 when there is
                // none, and the last takes the rest. For example, 10 shared as 4 and 3 leaves 3
                // for the last category.
                List<Tuple<decimal, PromotionEntity>> splitList = new List<Tuple<decimal, PromotionEntity>>();
                var leftQuantity = totalQuantity;
                for (int i = 0; i < giftMixCategoryCount.Count; i++)
                {
                    if (i == giftMixCategoryCount.Count - 1)
                    {
                        var category = giftMixCategoryCount[i];
                        var amount = leftQuantity;
                        var item = new Tuple<decimal, PromotionEntity>(amount, new PromotionProduct()
                        {
                            Id = category.Id,
                            Scale = category.Scale,
                            ProductName = category.ProductName,
                            ProductNumber = category.ProductNumber,
                            Barcode = category.Barcode,
                            ProductStock = category.ProductStock,
                            Price = category.Price,
                            Discount = category.Discount,
                            Amount = category.Amount,
                            UnitName = category.UnitName,
                            Serial = category.Serial,
                            ProductId = category.ProductId,
                            ProductDescription = category.ProductDescription,
                            ProductUnit = category.ProductUnit,
                            ProductImage = category.ProductImage,
                            SpecId = category.SpecId,
                            SpecName = category.SpecName
                        });//特价计算之后价格不确定
                        splitList.Add(item);
                    }
                    else
                    {
                        var category = giftMixCategoryCount[i];
                        decimal amount = default;
                        if (category.Quantities != null && category.Quantities.Count > 0)
                        {
                            amount = category.Quantities[0];
                        }
                        var item = new Tuple<decimal, PromotionEntity>(amount, new PromotionProduct()
                        {
                            Id = category.Id,
                            Scale = category.Scale,
                            ProductName = category.ProductName,
                            ProductNumber = category.ProductNumber,
                            Barcode = category.Barcode,
                            ProductStock = category.ProductStock,
                            Price = category.Price,
                            Discount = category.Discount,
                            Amount = category.Amount,
                            UnitName = category.UnitName,
                            Serial = category.Serial,
                            ProductId = category.ProductId,
                            ProductDescription = category.ProductDescription,
                            ProductUnit = category.ProductUnit,
                            ProductImage = category.ProductImage,
                            SpecId = category.SpecId,
                            SpecName = category.SpecName
                        });//特价计算之后价格不确定
                        splitList.Add(item);
                        leftQuantity -= amount;
                    }
                }
                promotionOrder.SplitList = splitList;
                attendPromotions.Add(promotionOrder);
            }
        }

        /// <summary>
        /// Mixed-rule full gift counted by amount. It has the same flow as the quantity version,
        /// with the first gift's AmountLimit as the threshold and each category's first Amounts
        /// value for the split. A totalAmount of 260 over an AmountLimit of 100 gives a count of 2.
        /// </summary>
        private void HandleSpecialPriceAndFullReductionMixPromotionlineFullReduction(PromotionMixRule fineMix, decimal totalAmount)
        {

            // The positive AmountLimit filter rules out a zero divisor. With no matching gift, the
            // order is left untouched.
            var giftMixProducts = combinationGiftProducts.FindAll(x => x.RuleId == fineMix.Id && x.AmountLimit > 0);
            if (giftMixProducts != null && giftMixProducts.Count > 0)
            {
                var amountLimit = giftMixProducts[0].AmountLimit;

                //预期的个数
                var counts = Math.Floor(totalAmount / amountLimit);

                var count = counts;
                //记录赠品种类
                var giftMixCategoryCount = giftMixProducts.GroupBy(x => x.CategoryId).Select(g => g.First()).ToList();
                //根据用户选择赠品生成对应赠品个数
                giftMixProducts.ForEach(g =>
                {
                    // Gift quantities scale by the whole multiple, so a count of 0 sets every
                    // gift's Quantity and Amount to 0.
                    g.Quantity = g.Quantity * 1 * count;
                    g.Amount = g.Price * g.Quantity;
                });
                giftMixProducts.ForEach(g =>
                {
                    if (order.Products.Any(y => y.ProductId == g.ProductId))
                    {
                        var productInfos = order.Products.Where(x => x.ProductId == g.ProductId).ToList();
                        if (productInfos!=null && productInfos.Count > 0)
                        {
                            var productInfo = productInfos.First();
                            productInfo.Quantity += g.Quantity;
                        }
                    }
                    else
                    {
                        var orderItem = orderItemProductMapper.Map(g);
                        order.Products.Add(orderItem);
                    }
                });
                var gifts = new List<OrderGiftItem>();
                // The stock flag decides whether records are rebuilt from matching product lines
                // or taken from the gifts themselves.
                if (GlobalVariable.OpenStockFlag == false)
                {
                    giftMixProducts.ForEach(gift =>
                    {
                        var productInfo = order.Products.Where(x => x.ProductId == gift.ProductId && x.SerialNo == gift.SerialNo).FirstOrDefault();
                        if (productInfo != null)
                        {
                            var giftItem = new OrderGiftItem();
                            giftItem.Enabled = true;
                            giftItem.GiftAmount = gift.Amount;
                            giftItem.GiftPrice = gift.Price;
                            giftItem.GiftQuantity = gift.Quantity;
                            giftItem.OrderItem = OrderItemProductEntity.CreateEntity(productInfo);
                            giftItem.Reason = fineMix.Reason;
                            gifts.Add(giftItem);
                        }
                    });
                }
                else
                {
                    giftMixProducts.ForEach(g =>
                    {
                        gifts.Add(g);
                    });
                }
                // CountingGifts is overwritten with this rule's records only.
                order.CountingGifts = gifts;
                if (order.OriginalItems == null)
                {
                    order.OriginalItems = new List<OrderItem>();
                }
                if (order.OriginalItems != null && order.OriginalItems.Count > 0)
                {
                    var orderItems = order.OriginalItems.Intersect(order.NormalItems).ToList();
                    if (orderItems!=null && orderItems.Count>0)
                    {
                        orderItems.ForEach(g =>
                        {
                            var originalItems = ObjectCopyUtil.DeepCloneByEmit(g);
                            var orderItem = order.OriginalItems.FirstOrDefault(x => x.ItemId == originalItems.ItemId);
                            if (orderItem != null)
                            {
                                order.OriginalItems.Remove(orderItem);
                            }
                        });
                    }
                }
                // Enabled gift records' OrderItem values are appended after the shared lines have
                // been removed.
                order.OriginalItems.AddRange(order.CountingGifts.Where(x => x.Enabled).Select(x => x.OrderItem).ToList());
                PromotionOrder promotionOrder = new PromotionOrder()
                {
                    GiftFlag = false,
                    Reason = "混合满赠",
                    OnlineFlag = 1,
                    Enabled = true,
                    PromotionId = promotionId,
                    PromotionMode = ticket.Mode,
                    ScopeType = ticket.ScopeType,
                    PromotionSn = ticket.Sn,
                    PromotionPlan = ticket.Type,
                    ScheduleId = ticket.ScheduleId,
                    ScheduleSn = ticket.ScheduleSn,
                    PromotionType = PromotionType.FullReduction,
                    GiftProducts = giftMixProducts,
                    EffectItems = giftMixProducts.Select(x => x.OrderItem).ToList()
                };
                // leftAmount starts at totalAmount and loses each non-last category's fixed share.
                // The last category receives what is left.
                List<Tuple<decimal, PromotionEntity>> splitList = new List<Tuple<decimal, PromotionEntity>>();
                var leftAmount = totalAmount;
                for (int i = 0; i < giftMixCategoryCount.Count; i++)
                {
                    if (i == giftMixCategoryCount.Count - 1)
                    {
                        var category = giftMixCategoryCount[i];
                        var amount = leftAmount;
                        var item = new Tuple<decimal, PromotionEntity>(amount, new PromotionProduct()
                        {
                            Id = category.Id,
                            Scale = category.Scale,
                            ProductName = category.ProductName,
                            ProductNumber = category.ProductNumber,
                            Barcode = category.Barcode,
                            ProductStock = category.ProductStock,
                            Price = category.Price,
                            Discount = category.Discount,
                            Amount = category.Amount,
                            UnitName = category.UnitName,
                            Serial = category.Serial,
                            ProductId = category.ProductId,
                            ProductDescription = category.ProductDescription,
                            ProductUnit = category.ProductUnit,
                            ProductImage = category.ProductImage,
                            SpecId = category.SpecId,
                            SpecName = category.SpecName
                        });//特价计算之后价格不确定
                        splitList.Add(item);
                    }
                    else
                    {
                        var category = giftMixCategoryCount[i];
                        decimal amount = default;
                        if (category.Amounts != null && category.Amounts.Count > 0)
                        {
                            amount = category.Amounts[0];
                        }
                        var item = new Tuple<decimal, PromotionEntity>(amount, new PromotionProduct()
                        {
                            Id = category.Id,
                            Scale = category.Scale,
                            ProductName = category.ProductName,
                            ProductNumber = category.ProductNumber,
                            Barcode = category.Barcode,
                            ProductStock = category.ProductStock,
                            Price = category.Price,
                            Discount = category.Discount,
                            Amount = category.Amount,
                            UnitName = category.UnitName,
                            Serial = category.Serial,
                            ProductId = category.ProductId,
                            ProductDescription = category.ProductDescription,
                            ProductUnit = category.ProductUnit,
                            ProductImage = category.ProductImage,
                            SpecId = category.SpecId,
                            SpecName = category.SpecName
                        });//特价计算之后价格不确定
                        splitList.Add(item);
                        leftAmount -= amount;
                    }
                }
                promotionOrder.SplitList = splitList;
                attendPromotions.Add(promotionOrder);
            }
        }

        /// <summary>
        /// Variant taking blackSpecIds. Here the gift multiple comes from the summed Amount of
        /// order lines whose SpecId is not black-listed, not from totalAmount, while totalAmount
        /// still seeds the split. When every line is black-listed, the method returns without
        /// touching the gifts or the order.
        /// </summary>
        private void HandleSpecialPriceAndFullReductionMixPromotionlineFullReduction(PromotionMixRule fineMix, decimal totalAmount, List<string> blackSpecIds)
        {

            var giftMixProducts = combinationGiftProducts.FindAll(x => x.RuleId == fineMix.Id && x.AmountLimit > 0);
            if (giftMixProducts != null && giftMixProducts.Count > 0)
            {
                var amountLimit = giftMixProducts[0].AmountLimit;
                // whiteSpecIds is not applied here, so every non-black line counts. Non-black
                // amounts of 150 and 80 with an AmountLimit of 100 give floor(2.3) = 2.
                var items = order.Items.Where(x => !blackSpecIds.Contains(x.SpecId));
                if (items != null && items.Count() > 0)
                {
                    //预期的个数
                    var counts = Math.Floor(items.Sum(x => x.Amount) / amountLimit);

                    var count = counts;
                    //记录赠品种类
                    var giftMixCategoryCount = giftMixProducts.GroupBy(x => x.CategoryId).Select(g => g.First()).ToList();
                    //根据用户选择赠品生成对应赠品个数
                    giftMixProducts.ForEach(g =>
                    {
                        g.Quantity = g.Quantity * 1 * count;
                        g.Amount = g.Price * g.Quantity;
                    });
                    giftMixProducts.ForEach(g =>
                    {
                        if (order.Products.Any(y => y.ProductId == g.ProductId))
                        {
                            var productInfos = order.Products.Where(x => x.ProductId == g.ProductId).ToList();
                            if (productInfos != null && productInfos.Count > 0)
                            {
                                // The list is known to be non-empty, so FirstOrDefault yields its
                                // first line.
                                var productInfo = productInfos.FirstOrDefault();
                                productInfo.Quantity += g.Quantity;
                            }
                        }
                        else
                        {
                            var orderItem = orderItemProductMapper.Map(g);
                            order.Products.Add(orderItem);
                        }
                    });

                    var gifts = new List<OrderGiftItem>();
                    if (GlobalVariable.OpenStockFlag == false)
                    {
                        giftMixProducts.ForEach(g =>
                        {
                            var productInfo = order.Products.Where(x => x.ProductId == g.ProductId && x.SerialNo == g.SerialNo).FirstOrDefault();
                            if (productInfo != null)
                            {
                                var giftItem = new OrderGiftItem();
                                giftItem.Enabled = true;
                                giftItem.GiftAmount = g.Amount;
                                giftItem.GiftPrice = g.Price;
                                giftItem.GiftQuantity = g.Quantity;
                                giftItem.OrderItem = OrderItemProductEntity.CreateEntity(productInfo);
                                giftItem.Reason = fineMix.Reason;
                                gifts.Add(giftItem);
                            }
                        });
                    }
                    else
                    {
                        giftMixProducts.ForEach(g =>
                        {
                            gifts.Add(g);
                        });
                    }
                    // Records replace CountingGifts, and the enabled ones are appended to
                    // OriginalItems after shared lines are removed by ItemId.
                    order.CountingGifts = gifts;
                    if (order.OriginalItems == null)
                    {
                        order.OriginalItems = new List<OrderItem>();
                    }
                    if (order.OriginalItems != null && order.OriginalItems.Count > 0)
                    {
                        var orderItems = order.OriginalItems.Intersect(order.NormalItems).ToList();
                        if (orderItems!=null && orderItems.Count > 0)
                        {
                            orderItems.ForEach(g =>
                            {
                                var originalItems = ObjectCopyUtil.DeepCloneByEmit(g);
                                var orderItem = order.OriginalItems.FirstOrDefault(x => x.ItemId == originalItems.ItemId);
                                if (orderItem != null)
                                {
                                    order.OriginalItems.Remove(orderItem);
                                }
                            });
                        }
                    }
                    order.OriginalItems.AddRange(order.CountingGifts.Where(x => x.Enabled).Select(x => x.OrderItem).ToList());
                    PromotionOrder promotionOrder = new PromotionOrder()
                    {
                        GiftFlag = false,
                        Reason = "混合满赠",
                        OnlineFlag = 1,
                        Enabled = true,
                        PromotionId = promotionId,
                        PromotionMode = ticket.Mode,
                        ScopeType = ticket.ScopeType,
                        PromotionSn = ticket.Sn,
                        PromotionPlan = ticket.Type,
                        ScheduleId = ticket.ScheduleId,
                        ScheduleSn = ticket.ScheduleSn,
                        PromotionType = PromotionType.FullReduction,
                        GiftProducts = giftMixProducts,
                        EffectItems = giftMixProducts.Select(x => x.OrderItem).ToList()
                    };
                    List<Tuple<decimal, PromotionEntity>> splitList = new List<Tuple<decimal, PromotionEntity>>();
                    // The split shares the passed totalAmount, not the non-black sum that set the
                    // count.
                    var leftAmount = totalAmount;
                    for (int i = 0; i < giftMixCategoryCount.Count; i++)
                    {
                        if (i == giftMixCategoryCount.Count - 1)
                        {
                            var category = giftMixCategoryCount[i];
                            var amount = leftAmount;
                            var item = new Tuple<decimal, PromotionEntity>(amount, new PromotionProduct()
                            {
                                Id = category.Id,
                                Scale = category.Scale,
                                ProductName = category.ProductName,
                                ProductNumber = category.ProductNumber,
                                Barcode = category.Barcode,
                                ProductStock = category.ProductStock,
                                Price = category.Price,
                                Discount = category.Discount,
                                Amount = category.Amount,
                                UnitName = category.UnitName,
                                Serial = category.Serial,
                                ProductId = category.ProductId,
                                ProductDescription = category.ProductDescription,
                                ProductUnit = category.ProductUnit,
                                ProductImage = category.ProductImage,
                                SpecId = category.SpecId,
                                SpecName = category.SpecName
                            });//特价计算之后价格不确定
                            splitList.Add(item);
                        }
                        else
                        {
                            var category = giftMixCategoryCount[i];
                            decimal amount = default;
                            if (category.Amounts != null && category.Amounts.Count > 0)
                            {
                                amount = category.Amounts[0];
                            }
                            var item = new Tuple<decimal, PromotionEntity>(amount, new PromotionProduct()
                            {
                                Id = category.Id,
                                Scale = category.Scale,
                                ProductName = category.ProductName,
                                ProductNumber = category.ProductNumber,
                                Barcode = category.Barcode,
                                ProductStock = category.ProductStock,
                                Price = category.Price,
                                Discount = category.Discount,
                                Amount = category.Amount,
                                UnitName = category.UnitName,
                                Serial = category.Serial,
                                ProductId = category.ProductId,
                                ProductDescription = category.ProductDescription,
                                ProductUnit = category.ProductUnit,
                                ProductImage = category.ProductImage,
                                SpecId = category.SpecId,
                                SpecName = category.SpecName
                            });//特价计算之后价格不确定
                            splitList.Add(item);
                            leftAmount -= amount;
                        }
                    }
                    promotionOrder.SplitList = splitList;
                    attendPromotions.Add(promotionOrder);
                }
            }
        }

        /// <summary>
        /// Quantity variant taking blackSpecIds. amountLimit holds the first gift's QuantityLimit,
        /// and the multiple is how often it fits into the summed Quantity of non-black lines;
        /// quantities 4 and 5 with a limit of 3 give 3. totalQuantity is used only for the split.
        /// </summary>
        private void HandleSpecialPriceAndFullReductionMixPromotionlineFullReductionByQuantity(PromotionMixRule fineMix, decimal totalQuantity, List<string> blackSpecIds)
        {
            var giftMixProducts = combinationGiftProducts.FindAll(x => x.RuleId == fineMix.Id && x.QuantityLimit > 0);
            if (giftMixProducts != null && giftMixProducts.Count > 0)
            {
                var amountLimit = giftMixProducts[0].QuantityLimit;
                var items = order.Items.Where(x => !blackSpecIds.Contains(x.SpecId));
                // With every line black-listed, no gift is scaled and no record is added.
                if (items != null && items.Count() > 0)
                {
                    //预期的个数
                    var counts = Math.Floor(items.Sum(x => x.Quantity) / amountLimit);
                    var count = counts;
                    //记录赠品种类
                    var giftMixCategoryCount = giftMixProducts.GroupBy(x => x.CategoryId).Select(g => g.First()).ToList();
                    //根据用户选择赠品生成对应赠品个数
                    giftMixProducts.ForEach(g =>
                    {
                        g.Quantity = g.Quantity * 1 * count;
                        g.Amount = g.Price * g.Quantity;
                    });
                    giftMixProducts.ForEach(g =>
                    {
                        if (order.Products.Any(y => y.ProductId == g.ProductId))
                        {
                            var productInfos = order.Products.Where(x => x.ProductId == g.ProductId).ToList();
                            if (productInfos != null && productInfos.Count > 0)
                            {
                                // The first line with the gift's ProductId absorbs the scaled gift
                                // quantity.
                                var productInfo = productInfos.FirstOrDefault();
                                productInfo.Quantity += g.Quantity;
                            }
                        }
                        else
                        {
                            var orderItem = orderItemProductMapper.Map(g);
                            order.Products.Add(orderItem);
                        }
                    });

                    var gifts = new List<OrderGiftItem>();
                    // Records are rebuilt from product lines matching ProductId and SerialNo
                    // unless OpenStockFlag is set.
                    if (GlobalVariable.OpenStockFlag == false)
                    {
                        giftMixProducts.ForEach(g =>
                        {
                            var productInfo = order.Products.Where(x => x.ProductId == g.ProductId && x.SerialNo == g.SerialNo).FirstOrDefault();
                            if (productInfo != null)
                            {
                                var giftItem = new OrderGiftItem();
                                giftItem.Enabled = true;
                                giftItem.GiftAmount = g.Amount;
                                giftItem.GiftPrice = g.Price;
                                giftItem.GiftQuantity = g.Quantity;
                                giftItem.OrderItem = OrderItemProductEntity.CreateEntity(productInfo);
                                giftItem.Reason = fineMix.Reason;
                                gifts.Add(giftItem);
                            }
                        });
                    }
                    else
                    {
                        giftMixProducts.ForEach(g =>
                        {
                            gifts.Add(g);
                        });
                    }
                    order.CountingGifts = gifts;
                    if (order.OriginalItems == null)
                    {
                        order.OriginalItems = new List<OrderItem>();
                    }
                    if (order.OriginalItems != null && order.OriginalItems.Count > 0)
                    {
                        var orderItems = order.OriginalItems.Intersect(order.NormalItems).ToList();
                        if (orderItems!=null && orderItems.Count > 0)
                        {
                            orderItems.ForEach(g =>
                            {
                                var originalItems = ObjectCopyUtil.DeepCloneByEmit(g);
                                var orderItem = order.OriginalItems.FirstOrDefault(x => x.ItemId == originalItems.ItemId);
                                if (orderItem != null)
                                {
                                    order.OriginalItems.Remove(orderItem);
                                }
                            });
                        }
                    }
                    order.OriginalItems.AddRange(order.CountingGifts.Where(x => x.Enabled).Select(x => x.OrderItem).ToList());
                    PromotionOrder promotionOrder = new PromotionOrder()
                    {
                        GiftFlag = false,
                        Reason = "混合满赠",
                        OnlineFlag = 1,
                        Enabled = true,
                        PromotionId = promotionId,
                        PromotionMode = ticket.Mode,
                        ScopeType = ticket.ScopeType,
                        PromotionSn = ticket.Sn,
                        PromotionPlan = ticket.Type,
                        ScheduleId = ticket.ScheduleId,
                        ScheduleSn = ticket.ScheduleSn,
                        PromotionType = PromotionType.FullReduction,
                        GiftProducts = giftMixProducts,
                        EffectItems = giftMixProducts.Select(x => x.OrderItem).ToList()
                    };
                    List<Tuple<decimal, PromotionEntity>> splitList = new List<Tuple<decimal, PromotionEntity>>();
                    // Non-last categories take their first Quantities value, and the last takes
                    // the remainder of totalQuantity.
                    var leftQuantity = totalQuantity;
                    for (int i = 0; i < giftMixCategoryCount.Count; i++)
                    {
                        if (i == giftMixCategoryCount.Count - 1)
                        {
                            var category = giftMixCategoryCount[i];
                            var amount = leftQuantity;
                            var item = new Tuple<decimal, PromotionEntity>(amount, new PromotionProduct()
                            {
                                Id = category.Id,
                                Scale = category.Scale,
                                ProductName = category.ProductName,
                                ProductNumber = category.ProductNumber,
                                Barcode = category.Barcode,
                                ProductStock = category.ProductStock,
                                Price = category.Price,
                                Discount = category.Discount,
                                Amount = category.Amount,
                                UnitName = category.UnitName,
                                Serial = category.Serial,
                                ProductId = category.ProductId,
                                ProductDescription = category.ProductDescription,
                                ProductUnit = category.ProductUnit,
                                ProductImage = category.ProductImage,
                                SpecId = category.SpecId,
                                SpecName = category.SpecName
                            });//特价计算之后价格不确定
                            splitList.Add(item);
                        }
                        else
                        {
                            var category = giftMixCategoryCount[i];
                            decimal amount = default;
                            if (category.Quantities != null && category.Quantities.Count > 0)
                            {
                                amount = category.Quantities[0];
                            }
                            var item = new Tuple<decimal, PromotionEntity>(amount, new PromotionProduct()
                            {
                                Id = category.Id,
                                Scale = category.Scale,
                                ProductName = category.ProductName,
                                ProductNumber = category.ProductNumber,
                                Barcode = category.Barcode,
                                ProductStock = category.ProductStock,
                                Price = category.Price,
                                Discount = category.Discount,
                                Amount = category.Amount,
                                UnitName = category.UnitName,
                                Serial = category.Serial,
                                ProductId = category.ProductId,
                                ProductDescription = category.ProductDescription,
                                ProductUnit = category.ProductUnit,
                                ProductImage = category.ProductImage,
                                SpecId = category.SpecId,
                                SpecName = category.SpecName
                            });//特价计算之后价格不确定
                            splitList.Add(item);
                            leftQuantity -= amount;
                        }
                    }
                    promotionOrder.SplitList = splitList;
                    attendPromotions.Add(promotionOrder);
                }
            }
        }
        #endregion

        #endregion

        #region 特价
        /// <summary>
        /// Special-price tiers per product. Each order line whose product has rules is cut into
        /// whole multiples of rule lower limits, and its Amount and TotalAmount are repriced. Each
        /// such line gets a 组合特价 PromotionOrder with one split entry per tier. Every non-null rule
        /// used is added to ApplyPromotionList.
        /// </summary>
        private void HandleProducts()
        {
            // The entry test uses productList keys, while the rule filter below matches on each
            // rule's ProductId.
            if (order.Items.Any(x => productList.ContainsKey(x.ProductId)))
            {
                // specRules holds every rule whose ProductId appears in the order, sorted by
                // descending LowerQuantityLimit.
                var specRules = productList.Where(x => order.Items.Any(y => y.ProductId == x.Value.ProductId))
                    .OrderByDescending(x => x.Value.LowerQuantityLimit)
                    .Select(x => x.Value).ToList();
                // The deferred query is materialized by ToList before the loop, so each matching
                // line is processed once, including several lines of the same product.
                var products = order.Items.Where(x => specRules.Any(y => x.ProductId == y.ProductId));
                if (products != null && products.Count() > 0)
                {
                    products.ToList().ForEach(item =>
                    {
                        List<PromotionProduct> infoList = null;
                        // The rule list is run through ObjectCopyUtil.DeepCloneByEmit for each
                        // line. fineRule.Amount below is written to the objects it returns, and
                        // those objects, not specRules, go into the split and ApplyPromotionList.
                        var productRules = new List<PromotionProduct>();
                        //克隆规则
                        productRules = ObjectCopyUtil.DeepCloneByEmit(specRules);
                        // Tiers come from this line's own Quantity. items gathers every line of
                        // the same product, and only its count is used.
                        var totalQuantity = item.Quantity;
                        var items = order.Items.Where(x => x.ProductId == item.ProductId);
                        if (productRules != null && productRules.Count > 0)
                        {
                            // infoList only decides whether this line is tiered at all. Unlike the
                            // loop below, it does not filter by ProductId.
                            infoList = productRules.FindAll(S => totalQuantity >= S.LowerQuantityLimit);
                            if (infoList != null && infoList.Count > 0)
                            {
                                var splitList = new List<Tuple<decimal, PromotionProduct>>();
                                //待分配数量
                                var leftQuantity = totalQuantity;
                                // Each pass takes this product's qualifying rule with the highest
                                // SpecialPrice and consumes as many whole multiples of its limit
                                // as fit. Example: quantity 7 with limits 3 and 5 at special
                                // prices 9 and 8. The limit-3 rule wins on price, giving quotient
                                // ToInt32(7 / 3) × 3 = 6, an Amount of 54 and 1 unit left. No rule
                                // fits 1, so a (1, null) entry ends the loop.
                                while (leftQuantity > 0)
                                {
                                    List<PromotionProduct> productInfos = productRules.FindAll(x => leftQuantity >= x.LowerQuantityLimit && x.ProductId == item.ProductId);
                                    if (productInfos != null && productInfos.Count > 0)
                                    {
                                        var multipleProducts = productInfos.OrderByDescending(x => x.SpecialPrice).ToList();
                                        if (multipleProducts.Count > 0)
                                        {
                                            var fineRule = multipleProducts.First();
                                            decimal limit = fineRule.LowerQuantityLimit;
                                            // Decimal.ToInt32 truncates toward zero, so for
                                            // positive values this is the largest multiple of
                                            // limit not above leftQuantity. It throws
                                            // OverflowException when the quotient leaves the Int32
                                            // range. A zero limit gives a quotient of 0.
                                            var quotient = limit == 0 ? 0 : Decimal.ToInt32(leftQuantity / limit) * limit;
                                            // item.Amount and item.TotalAmount are overwritten on
                                            // each pass, so after several tiers they hold the last
                                            // rule's values, not a sum.
                                            item.Amount = fineRule.SpecialPrice * quotient;//重新计算总金额
                                            // fineRule.Amount becomes the price of one block of
                                            // limit units; a limit of 3 at special price 9 gives
                                            // 27.
                                            fineRule.Amount = limit * fineRule.SpecialPrice;//计算特价金额
                                            item.TotalAmount = item.Price * quotient;
                                            var itemCount = items.Count();
                                            // Tiering continues only for a product with a single
                                            // order line and a non-zero quotient. Otherwise the
                                            // whole remainder is assigned to this rule and the
                                            // loop ends, which also stops a zero limit from
                                            // looping forever.
                                            if (quotient != 0 && itemCount == 1)//货品页面计算可以对单个条目进行操作
                                            {
                                                splitList.Add(new Tuple<decimal, PromotionProduct>(quotient, fineRule));
                                                leftQuantity = leftQuantity - quotient;
                                            }
                                            else
                                            {
                                                splitList.Add(new Tuple<decimal, PromotionProduct>(leftQuantity, fineRule));
                                                leftQuantity = 0;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // When none of this product's rules fits the remainder, it
                                        // is recorded with a null rule and the loop ends.
                                        splitList.Add(new Tuple<decimal, PromotionProduct>(leftQuantity, null));
                                        leftQuantity = 0;
                                    }
                                }
                                // splitList stays empty only when the line's quantity is zero or
                                // less, since the loop never runs then and no record is made.
                                if (splitList.Count > 0)
                                {
                                    // The PromotionOrder returned by NewPromotion is filled with
                                    // the ticket's identifiers, and EffectItems names only this
                                    // line.
                                    var promotionOrder = NewPromotion(order, PromotionType.ProductSpecialPrice);
                                    promotionOrder.OnlineFlag = 1;
                                    promotionOrder.Reason = "组合特价";
                                    promotionOrder.Enabled = true;
                                    promotionOrder.PromotionId = promotionId;
                                    promotionOrder.PromotionMode = ticket.Mode;
                                    promotionOrder.ScopeType = ticket.ScopeType;
                                    promotionOrder.PromotionSn = ticket.Sn;
                                    promotionOrder.PromotionPlan = ticket.Type;
                                    promotionOrder.ScheduleId = ticket.ScheduleId;
                                    promotionOrder.ScheduleSn = ticket.ScheduleSn;
                                    promotionOrder.GiftFlag = false;
                                    promotionOrder.EffectItems = new List<OrderItem>() { item };
                                    var tailSplitList = new List<Tuple<decimal, PromotionEntity>>();
                                    // Each tier becomes a PromotionEntity holding the ticket and a
                                    // one-element product list, which holds null for a remainder
                                    // that fits no rule. Only non-null rules join
                                    // ApplyPromotionList.
                                    splitList.ForEach(x =>
                                    {
                                        PromotionEntity promotion = new PromotionEntity();
                                        promotion.Ticket = ticket;
                                        promotion.Products = new List<PromotionProduct>() { x.Item2 };
                                        tailSplitList.Add(new Tuple<decimal, PromotionEntity>(x.Item1, promotion));
                                        if (x.Item2 != null)
                                        {
                                            ApplyPromotionList.Add(x.Item2);
                                        }
                                    });
                                    promotionOrder.SplitList = tailSplitList;
                                    attendPromotions.Add(promotionOrder);
                                }
                            }
                        }
                    });
                }
            }
        }

        #endregion

        #region 其他方法
        /// <summary>
        /// 计算时，从所有商品中根据规则获取符合仅满赠商品条件的品牌编号
        /// </summary>
        /// <param name="totalAmount"></param>
        /// <param name="brandId"></param>
        /// <param name="blackSpecIds"></param>
        /// <param name="brandRules"></param>
        private void GetFullGiftSpecialBrand(PromotionBrand fineRule, decimal totalAmount, string brandId, List<string> blackSpecIds, List<PromotionBrand> brandRules)
        {
            // Applies a brand full-gift rule. The multiple is the number of whole times
            // LowerAmountLimit fits into totalAmount, or 0 below it; 250 over 100 gives 2.
            var count = totalAmount < fineRule.LowerAmountLimit ? 0 : Math.Floor(totalAmount / fineRule.LowerAmountLimit);
            // First throws InvalidOperationException when no non-black, white-listed line of this
            // brand exists, so callers must pass a brand that has one. Only that first line is
            // changed.
            var item = order.Items.Where(x => !blackSpecIds.Contains(x.SpecId)).Where(x => whiteSpecIds.Any() ? whiteSpecIds.Contains(x.SpecId) : true).First(x => x.BrandId == brandId);
            // The line's Price itself is multiplied by count: a Price of 10 with count 2 becomes
            // 20, and a count of 0 sets it to 0. The change remains on the order line afterwards.
            item.Price *= count * 1;
            // Unlike GeneraeFullReductionGiftRecord, gifts are not filtered by AmountLimit. The
            // multiple comes from the brand rule's LowerAmountLimit rather than from a gift.
            var giftProducts = combinationGiftProducts.FindAll(x => x.RuleId == fineRule.Id);
            if (giftProducts != null && giftProducts.Count > 0)
            {
                var giftCategoryCount = giftProducts.GroupBy(x => x.CategoryId).Select(g => g.First()).ToList();
                //根据用户选择赠品生成对应赠品个数
                giftProducts.ForEach(g =>
                {
                    // Gift quantities scale by the same multiple that scaled the line's price, and
                    // their amounts are recomputed from it.
                    g.Quantity *= 1 * count;
                    g.Amount = g.Price * g.Quantity;
                });

                giftProducts.ForEach(g =>
                {
                    // The first product line with the same ProductId absorbs the gift quantity.
                    // Otherwise the mapper adds a new line.
                    if (order.Products.Any(y => y.ProductId == g.ProductId))
                    {
                        var infos = order.Products.Where(x => x.ProductId == g.ProductId).ToList();
                        if (infos != null && infos.Count > 0)
                        {
                            var info = infos.First();
                            info.Quantity += g.Quantity;
                        }
                    }
                    else
                    {
                        var orderItem = orderItemProductMapper.Map(g);
                        order.Products.Add(orderItem);
                    }
                });

                var gifts = new List<OrderGiftItem>();
                // Records are built from product lines matching both ProductId and SerialNo unless
                // OpenStockFlag is set, in which case the gifts themselves are used.
                if (GlobalVariable.OpenStockFlag == false)
                {
                    giftProducts.ForEach(gift =>
                    {
                        var productInfo = order.Products.Where(x => x.ProductId == gift.ProductId && x.SerialNo == gift.SerialNo).FirstOrDefault();
                        if (productInfo != null)
                        {
                            var giftItem = new OrderGiftItem();
                            giftItem.Enabled = true;
                            giftItem.GiftAmount = gift.Amount;
                            giftItem.GiftPrice = gift.Price;
                            giftItem.GiftQuantity = gift.Quantity;
                            giftItem.OrderItem = OrderItemProductEntity.CreateEntity(productInfo);
                            giftItem.Reason = fineRule.Reason;
                            gifts.Add(giftItem);
                        }
                    });
                }
                else
                {
                    giftProducts.ForEach(g =>
                    {
                        gifts.Add(g);
                    });
                }
                // CountingGifts is replaced, and OriginalItems is rebuilt as in the other gift
                // methods.
                order.CountingGifts = gifts;
                if (order.OriginalItems == null)
                {
                    order.OriginalItems = new List<OrderItem>();
                }
                if (order.OriginalItems != null && order.OriginalItems.Count > 0)
                {
                    var orderItems = order.OriginalItems.Intersect(order.NormalItems).ToList();
                    if (orderItems!= null && orderItems.Count>0)
                    {
                        orderItems.ForEach(g =>
                        {
                            var originalItems = ObjectCopyUtil.DeepCloneByEmit(g);
                            var orderItem = order.OriginalItems.FirstOrDefault(x => x.ItemId == originalItems.ItemId);
                            if (orderItem != null)
                            {
                                order.OriginalItems.Remove(orderItem);
                            }
                        });
                    }
                }
                order.OriginalItems.AddRange(order.CountingGifts.Where(x => x.Enabled).Select(x => x.OrderItem).ToList());
                PromotionOrder promotionOrder = new PromotionOrder()
                {
                    GiftFlag = false,
                    Reason = "满赠",
                    OnlineFlag = 1,
                    Enabled = true,
                    PromotionId = promotionId,
                    PromotionMode = ticket.Mode,
                    ScopeType = ticket.ScopeType,
                    PromotionSn = ticket.Sn,
                    PromotionPlan = ticket.Type,
                    ScheduleId = ticket.ScheduleId,
                    ScheduleSn = ticket.ScheduleSn,
                    PromotionType = PromotionType.FullReduction,
                    GiftProducts = giftProducts,
                    EffectItems = giftProducts.Select(x => x.OrderItem).ToList()
                };
                List<Tuple<decimal, PromotionEntity>> splitList = new List<Tuple<decimal, PromotionEntity>>();
                // totalAmount is split across gift categories exactly as in
                // GeneraeFullReductionGiftRecord, with the last category taking the remainder.
                var leftQuantity = totalAmount;
                for (int i = 0; i < giftCategoryCount.Count; i++)
                {
                    if (i == giftCategoryCount.Count - 1)
                    {
                        var category = giftCategoryCount[i];
                        var amount = leftQuantity;
                        var item2 = new Tuple<decimal, PromotionEntity>(amount, new PromotionProduct()
                        {
                            Id = category.Id,
                            Scale = category.Scale,
                            ProductName = category.ProductName,
                            ProductNumber = category.ProductNumber,
                            Barcode = category.Barcode,
                            ProductStock = category.ProductStock,
                            Price = category.Price,
                            Discount = category.Discount,
                            Amount = category.Amount,
                            UnitName = category.UnitName,
                            Serial = category.Serial,
                            ProductId = category.ProductId,
                            ProductDescription = category.ProductDescription,
                            ProductUnit = category.ProductUnit,
                            ProductImage = category.ProductImage,
                            SpecId = category.SpecId,
                            SpecName = category.SpecName
                        });//特价计算之后价格不确定
                        splitList.Add(item2);
                    }
                    else
                    {
                        var category = giftCategoryCount[i];
                        decimal amount = default;
                        if (category.Amounts != null && category.Amounts.Count > 0)
                        {
                            amount = category.Amounts[0];
                        }
                        var item2 = new Tuple<decimal, PromotionEntity>(amount, new PromotionProduct()
                        {
                            Id = category.Id,
                            Scale = category.Scale,
                            ProductName = category.ProductName,
                            ProductNumber = category.ProductNumber,
                            Barcode = category.Barcode,
                            ProductStock = category.ProductStock,
                            Price = category.Price,
                            Discount = category.Discount,
                            Amount = category.Amount,
                            UnitName = category.UnitName,
                            Serial = category.Serial,
                            ProductId = category.ProductId,
                            ProductDescription = category.ProductDescription,
                            ProductUnit = category.ProductUnit,
                            ProductImage = category.ProductImage,
                            SpecId = category.SpecId,
                            SpecName = category.SpecName
                        });//特价计算之后价格不确定
                        splitList.Add(item2);
                        leftQuantity -= amount;
                    }
                }
                promotionOrder.SplitList = splitList;
                attendPromotions.Add(promotionOrder);
            }
        }

        #endregion

        #region 品类
        /// <summary>
        /// Category special-price pass. Rules in productList whose ProductId equals a line's
        /// CategoryId act as category rules. For each distinct TotalQuantity among order categories
        /// of type 0 or 1, rules whose LowerQuantityLimit equals it are applied through
        /// HandleCategoryRuleCondition. Otherwise each ruled category is tiered once by quantity
        /// and recorded as a 组合特价 PromotionOrder.
        /// </summary>
        private void HandleCategorys()
        {
            if (order.Items.Any(x => productList.ContainsKey(x.ProductId)))
            {
                // Distinct removes repeated totals, so two categories with the same TotalQuantity
                // lead to a single pass.
                var totalQuantitys = order.Categorys.Where(x => x.CategoryType == 0 || x.CategoryType == 1)
                    .Select(x => x.TotalQuantity).Distinct().ToList();
                // Matching compares the rule's ProductId with the line's CategoryId. The
                // descending limit order carries into rules.
                var categoryRules = productList.Where(x => order.Items.Any(y => y.CategoryId == x.Value.ProductId)).OrderByDescending(x => x.Value.LowerQuantityLimit);
                if (categoryRules != null && categoryRules.Count() > 0)
                {
                    var rules = categoryRules.Select(x => x.Value).ToList();
                    // pricedCategoryIds spans every total in this call and holds the categories
                    // the tiered branch has already handled.
                    var pricedCategoryIds = new HashSet<string>();
                    totalQuantitys.ForEach(totalQuantity =>
                    {
                        // Equals on the limit is an exact match: a total of 5 matches only rules
                        // whose limit is 5, not 3. Totals are compared with rules of every
                        // category, not just the category the total came from.
                        var equalRules = rules.FindAll(x => x.LowerQuantityLimit.Equals(totalQuantity)).ToList();
                        if (equalRules != null && equalRules.Count > 0)
                        {
                            var categoryIds = order.Items.Where(x => equalRules.Exists(y => y.ProductId == x.CategoryId)).Select(x => x.CategoryId).Distinct();
                            categoryIds.ToList().ForEach(categoryId =>
                            {
                                // Each exact-match rule passes its own ProductId as the category
                                // id, so HandleCategoryRuleCondition reprices that category from
                                // the rule's LowerAmountLimit. Categories handled here are not
                                // added to pricedCategoryIds.
                                var categroyEqualRules = rules.FindAll(x => x.LowerQuantityLimit.Equals(totalQuantity) && x.ProductId == categoryId);
                                categroyEqualRules.ForEach(rule =>
                                {
                                    HandleCategoryRuleCondition(rule, rule.ProductId);
                                });
                            });
                        }
                        else
                        {
                            // With no exact match, every ruled category in the order goes through
                            // tiered pricing. A category already tier-priced for an earlier
                            // distinct total is skipped.
                            var categoryIds = order.Items.Where(x => rules.Exists(y => y.ProductId == x.CategoryId)).Select(x => x.CategoryId).Distinct().Where(x => pricedCategoryIds.Add(x));
                            // ToList forces the deferred Where, so HashSet.Add marks each category
                            // before any pricing starts.
                            categoryIds.ToList().ForEach(categoryId =>
                        {
                            // infoList is a new list, so the RemoveAll below drops
                            // zero-first-Amounts rules only for this category. The return inside
                            // the lambda skips just this category.
                            var infoList = rules.FindAll(x => x.ProductId == categoryId).OrderByDescending(x => x.LowerQuantityLimit).ToList();
                            var splitList = new List<Tuple<decimal, PromotionProduct>>();
                            if (infoList != null && infoList.Count > 0)
                            {                         
                                var items = order.Items.Where(x => x.CategoryId == categoryId);
                                if (items != null && items.Count() > 0 && productList.Any(x => x.Value.PromotionType == (int)PromotionType.FullReductionProduct))
                                {
                                    infoList.RemoveAll(x => x.Amounts.FirstOrDefault() == 0);
                                    if (infoList.Count == 0)
                                    {
                                        return;
                                    }
                                }
                                // Unlike HandleProducts, the quantity tiered here is the sum
                                // across every line of the category.
                                var totalQuantity = items.Sum(x => x.Quantity);
                                if (items != null && items.Count() > 0)
                                {
                                    //待分配数量
                                    var leftQuantity = totalQuantity;
                                    while (leftQuantity > 0)
                                    {
                                        // Because infoList is sorted by descending limit, First
                                        // picks the largest limit that still fits, not the highest
                                        // special price. Example: a total of 11 with limits 5 and
                                        // 2 gives quotient 10 and leaves 1 for a single-line
                                        // category. Since 1 fits no limit, a (1, null) entry ends
                                        // the loop.
                                        var tmpInfoList = infoList.FindAll(S => leftQuantity >= S.LowerQuantityLimit);
                                        if (tmpInfoList != null && tmpInfoList.Count > 0)
                                        {
                                            var fineRule = tmpInfoList.First();
                                            decimal limit = fineRule.LowerQuantityLimit;
                                            var quotient = limit == 0 ? 0 : Decimal.ToInt32(leftQuantity / limit) * limit;
                                            // Only the category's first line is repriced, to
                                            // SpecialPrice × quotient, and each pass overwrites
                                            // it.
                                            items.First().Amount = fineRule.SpecialPrice * quotient;//重新计算总匀价
                                            // These rule objects are the productList values
                                            // themselves, with no clone in between, so Quantity is
                                            // written into the shared rule.
                                            fineRule.Quantity = limit;//计算特价数量
                                            int itemCount = items.Count();
                                            // As in HandleProducts, a category with several lines
                                            // or a zero quotient takes the whole remainder at this
                                            // rule and ends the loop.
                                            if (quotient != 0 && itemCount == 1)//货品页面计算可以对单个条目进行操作
                                            {
                                                splitList.Add(new Tuple<decimal, PromotionProduct>(quotient, fineRule));
                                                leftQuantity = leftQuantity - quotient;
                                            }
                                            else
                                            {
                                                splitList.Add(new Tuple<decimal, PromotionProduct>(leftQuantity, fineRule));
                                                leftQuantity = 0;
                                            }
                                            if (fineRule != null)
                                            {
                                                // Each matched rule is added as it is used, so a
                                                // rule applied to several categories appears more
                                                // than once.
                                                ApplyPromotionList.Add(fineRule);
                                            }
                                        }
                                        else
                                        {
                                            splitList.Add(new Tuple<decimal, PromotionProduct>(leftQuantity, null));
                                            leftQuantity = 0;
                                        }
                                    }
                                    if (splitList.Count > 0)
                                    {
                                        var promotionOrder = NewPromotion(order, PromotionType.ProductSpecialPrice);
                                        promotionOrder.OnlineFlag = 1;
                                        // EffectItems names only the category's first line, even
                                        // when the category has several lines.
                                        promotionOrder.EffectItems = new List<OrderItem>() { items.First() };
                                        promotionOrder.Reason = "组合特价";
                                        promotionOrder.Enabled = true;
                                        promotionOrder.PromotionId = promotionId;
                                        promotionOrder.PromotionMode = ticket.Mode;
                                        promotionOrder.ScopeType = ticket.ScopeType;
                                        promotionOrder.PromotionSn = ticket.Sn;
                                        promotionOrder.PromotionPlan = ticket.Type;
                                        promotionOrder.ScheduleId = ticket.ScheduleId;
                                        promotionOrder.ScheduleSn = ticket.ScheduleSn;
                                        promotionOrder.GiftFlag = false;
                                        var tailSplitList = new List<Tuple<decimal, PromotionEntity>>();
                                        // Null-rule remainders are wrapped too. ApplyPromotionList
                                        // was already filled inside the loop, so it is not touched
                                        // here.
                                        splitList.ForEach(x =>
                                        {
                                            PromotionEntity promotion = new PromotionEntity();
                                            promotion.Ticket = ticket;
                                            promotion.Products = new List<PromotionProduct>() { x.Item2 };
                                            tailSplitList.Add(new Tuple<decimal, PromotionEntity>(x.Item1, promotion));

                                        });
                                        promotionOrder.SplitList = tailSplitList;
                                        attendPromotions.Add(promotionOrder);
                                    }
                                }
                            }
                        });
                        }
                    });
                }
            }
        }

        #endregion
    }
}
