/*
 * Prices one order line against every cached promotion and returns whether a promotion took
 * effect, whether a case that changes other order lines ran, and a capped quantity for limited
 * special prices. Calculate walks BusinessDataCache.Cache.PromotionEntitys in order and drops
 * tickets that fail CheckPromotionEffect or CheckProductBlack. For the rest it branches on the
 * ticket's type string to derive a bargain price from product, brand, category or mix-rule
 * settings. Entries for the line being priced are collected in a local list that replaces its
 * AttendPromotions at the end. The quantity-tier and double-price types also write entries
 * straight onto sibling lines, split lines into new ones and run OrderBusiness.Calculate on the
 * whole order, all mutating the order and its lines in place.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public partial class PromotionBusiness
    {
        /// <summary>
        /// Returns (isEffect, effectOrder, effectiveNum). isEffect becomes true when a promotion
        /// entry is created, and also whenever a quantity-tier or double-price ticket is processed,
        /// even if no price changed. effectOrder is set only by those two kinds of ticket.
        /// effectiveNum is the value computed by the last direct special-price ticket that had
        /// limits, otherwise 0. The only awaited call is the remote sale-quantity lookup.
        /// </summary>
        public static async Task<Tuple<bool, bool, decimal>> Calculate(OrderObject order, OrderItem item)
        {
            // Lines flagged Product18IsSteelyardPrice bypass the engine entirely and get the
            // neutral (false, false, 0) result before timing starts.
            if (item.Product18IsSteelyardPrice) return new Tuple<bool, bool, decimal>(false, false, 0);
            // Elapsed milliseconds are logged twice near the end: once after the promotion loop,
            // and once on the way out, which also runs after a caught exception.
            System.Diagnostics.Stopwatch stopwatch = System.Diagnostics.Stopwatch.StartNew();
            bool isEffect = false;
            bool effectOrder = false;
            decimal effectiveNum = 0;
            // A null order or item yields the neutral result; the three values below start at
            // false, false and 0 and are returned unchanged unless a case sets them.
            if (order == null || item == null) return new Tuple<bool, bool, decimal>(false, false, 0);
            try
            {
                //获取所有促销活动
                var promotions = BusinessDataCache.Cache.PromotionEntitys;
                // With no cached promotions nothing on the item is touched, not even its existing
                // AttendPromotions.
                if (promotions == null || promotions.Count == 0) return new Tuple<bool, bool, decimal>(false, false, 0);
                // Collects the entries earned by the line being priced. It replaces
                // item.AttendPromotions only after every promotion has been evaluated, so the
                // item's earlier entries are discarded on a run that reaches the end of the try
                // block.
                var attandPromotions = new List<PromotionItem>();
                // Promotions are evaluated in cache order and each may add its own entry, so one
                // item can end up with several. Ticket types that no case matches fall out of the
                // switch and add nothing.
                foreach (var promotionEntity in promotions)
                {
                    var ticket = promotionEntity.Ticket;
                    // When the ticket fails CheckPromotionEffect for this order, single-type
                    // entries of the same plan are stripped from both of the item's lists, so an
                    // entry whose ticket no longer passes is not kept on the item.
                    if (!CheckPromotionEffect(order, ticket))
                    {
                        item.Promotions?.RemoveAll(x => x.PromotionType == PromotionType.Single && x.PromotionPlan == ticket.Type);
                        item.AttendPromotions?.RemoveAll(x => x.PromotionType == PromotionType.Single && x.PromotionPlan == ticket.Type);
                        continue;
                    }
                    // A false result from CheckProductBlack for the item's SpecId skips this
                    // promotion without removing anything already on the item.
                    if (!CheckProductBlack(promotionEntity.ProductBlacks, item.SpecId)) continue;
                    var promotionId = ticket.Id;
                    var products = promotionEntity.Products;
                    var mixRules = promotionEntity.MixRules;
                    var categorys = promotionEntity.Categorys;
                    var brands = promotionEntity.Brands;
                    // whiteSpecIds holds the SpecIds of the promotion's products. Only the
                    // category and brand double-price cases read it, and there an empty list means
                    // every line of the matched category or brand qualifies.
                    var whiteSpecIds = new List<string>();
                    if (products != null && products.Count > 0) whiteSpecIds = products.Select(x => x.SpecId).ToList();
                    // Inside the switch, continue goes straight to the next promotion and leaves
                    // the result values as they were, while break ends the case normally.
                    switch (ticket.Type)//业务类型枚举值，需和业务表要一致
                    {
                        #region 特价商品 、d_s_specialprice【商品特价】
                        // Quantity-tier special price. The tier is chosen from the combined
                        // quantity of all order lines sharing the item's SpecId, and the price is
                        // written onto every one of those lines, not only the line being priced.
                        case "p_t_s_fullquantity":
                            // Skipped when the promotion lists no products, leaving the flags as
                            // they were.
                            if (products == null || products.Count == 0) continue;
                            // Lines are grouped by SpecId, so several lines of one product count
                            // together toward a tier.
                            var attachDetails = order.Items.FindAll(x => x.SpecId == item.SpecId);
                            var totalQuantity = attachDetails.Sum(x => x.Quantity);
                            // A spec can have several tier rows, and only rows for the item's
                            // SpecId are considered; none means the promotion is skipped.
                            var tempProducts = products.FindAll(x => x.SpecId == item.SpecId);
                            if (tempProducts == null || tempProducts.Count == 0) continue;
                            // Keeps the tiers whose LowerQuantityLimit the combined quantity
                            // reaches. With tiers at 3 and 5 units, a total of 6 keeps both and a
                            // total of 2 keeps none.
                            var list = tempProducts.FindAll(x => totalQuantity >= x.LowerQuantityLimit);
                            if (list != null && list.Count > 0)
                            {
                                // The highest tier reached wins: with the tiers above and a total
                                // of 6, the SpecialPrice of the 5-unit row is used for all lines.
                                var special = list.OrderByDescending(x => x.LowerQuantityLimit).First().SpecialPrice;
                                attachDetails.ForEach(y =>
                                {
                                    if (y.AttendPromotions == null) y.AttendPromotions = new List<PromotionItem>();
                                    // Dropping any earlier entry of this plan first keeps repeated
                                    // calculations from stacking duplicate entries on a line.
                                    y.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Single && x.PromotionPlan == ticket.Type);
                                    var price = special;
                                    // The price never goes below the line's MinPrice, and an entry
                                    // is recorded only when the result is still under SalePrice,
                                    // so a tier price at or above the sale price adds nothing.
                                    if (price < y.MinPrice) price = y.MinPrice;
                                    if (price < y.SalePrice)
                                    {
                                        var promotion = NewPromotion(y, PromotionType.Single);
                                        promotion.Enabled = true;
                                        promotion.PromotionId = promotionId;
                                        promotion.PromotionMode = ticket.Mode;
                                        promotion.ScopeType = ticket.ScopeType;
                                        promotion.PromotionSn = ticket.Sn;
                                        promotion.PromotionPlan = ticket.Type;
                                        promotion.BargainPrice = price;
                                        promotion.ScheduleId = ticket.ScheduleId;
                                        promotion.ScheduleSn = ticket.ScheduleSn;
                                        promotion.Reason = "件数特价";
                                        // The item being priced gets its entry through
                                        // attandPromotions because its AttendPromotions list is
                                        // replaced at the end; sibling lines receive theirs
                                        // directly.
                                        if (y.Id == item.Id)
                                        {
                                            attandPromotions.Add(promotion);
                                        }
                                        else
                                        {
                                            y.AttendPromotions.Add(promotion);
                                        }
                                    }
                                });
                            }
                            else
                            {
                                // No tier reached: entries of this ticket, matched by promotion id
                                // rather than plan, are removed from both lists of every line of
                                // the spec.
                                attachDetails.ForEach(y =>
                                {
                                    if (y.AttendPromotions != null) y.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Single && x.PromotionId == ticket.Id);
                                    if (y.Promotions != null) y.Promotions.RemoveAll(x => x.PromotionType == PromotionType.Single && x.PromotionId == ticket.Id);
                                });
                            }
                            // Both flags are raised once the spec has tier rows, whether or not a
                            // tier was reached, since both branches above may change sibling
                            // lines.
                            isEffect = true;
                            effectOrder = true;
                            break;
                        #endregion
                        #region 折扣商品 、d_s_specialdiscount【商品打折】
                        // Direct discount on listed products. The first product entry with the
                        // item's SpecId supplies the discount, and only the line being priced is
                        // affected.
                        case "p_d_s_zjzk":
                            if (products == null || products.Count == 0) continue;
                            var first1 = products.FirstOrDefault(x => x.SpecId == item.SpecId);
                            if (first1 == null) continue;
                            // Convert2CalculateRate turns the configured discount into a
                            // multiplier for SalePrice, rounded to two places. If it returned 0.85
                            // for a 20.00 sale price, the price would be 17.00; a MinPrice of
                            // 18.00 lifts it to 18.00, still under 20.00, so an entry is created.
                            var price1 = (OrderBusiness.Convert2CalculateRate(first1.Discount) * item.SalePrice).ToRound(2);
                            if (price1 < item.MinPrice) price1 = item.MinPrice;
                            // isEffect is raised only when an entry is actually created here; the
                            // discount cases never set effectOrder.
                            if (price1 < item.SalePrice)
                            {
                                var promotion = NewPromotion(item, PromotionType.Single);
                                promotion.Enabled = true;
                                promotion.PromotionId = promotionId;
                                promotion.PromotionMode = ticket.Mode;
                                promotion.ScopeType = ticket.ScopeType;
                                promotion.PromotionSn = ticket.Sn;
                                promotion.PromotionPlan = ticket.Type;
                                promotion.BargainPrice = price1;
                                promotion.ScheduleId = ticket.ScheduleId;
                                promotion.ScheduleSn = ticket.ScheduleSn;
                                promotion.Reason = "直接折扣";
                                attandPromotions.Add(promotion);
                                isEffect = true;
                            }
                            break;
                        #endregion
                        #region 折扣 【品牌折扣】
                        // Brand discount: the first brand entry whose BrandId equals the item's
                        // supplies the discount, then the same MinPrice floor and below-SalePrice
                        // test apply.
                        case "b_d_s_zjzk":
                            if (brands == null || brands.Count == 0) continue;
                            var matchBrand = brands.FirstOrDefault(x => x.BrandId == item.BrandId);
                            if (matchBrand == null) continue;
                            var price2 = (OrderBusiness.Convert2CalculateRate(matchBrand.Discount) * item.SalePrice).ToRound(2);
                            if (price2 < item.MinPrice) price2 = item.MinPrice;
                            if (price2 < item.SalePrice)
                            {
                                var promotion = NewPromotion(item, PromotionType.Single);
                                promotion.Enabled = true;
                                promotion.PromotionId = promotionId;
                                promotion.PromotionMode = ticket.Mode;
                                promotion.ScopeType = ticket.ScopeType;
                                promotion.PromotionSn = ticket.Sn;
                                promotion.PromotionPlan = ticket.Type;
                                promotion.BargainPrice = price2;
                                promotion.ScheduleId = ticket.ScheduleId;
                                promotion.ScheduleSn = ticket.ScheduleSn;
                                promotion.Reason = "直接折扣";
                                attandPromotions.Add(promotion);
                                isEffect = true;
                            }
                            break;
                        #endregion
                        #region 折扣 【类目折扣】
                        // Category discount: matched on CategoryId alone and priced the same way
                        // as the product and brand discounts.
                        case "c_d_s_zjzk":
                            if (categorys == null || categorys.Count <= 0) continue;
                            var matchCate = categorys.FirstOrDefault(x => x.CategoryId == item.CategoryId);
                            if (matchCate == null) continue;
                            var price3 = (OrderBusiness.Convert2CalculateRate(matchCate.Discount) * item.SalePrice).ToRound(2);
                            if (price3 < item.MinPrice) price3 = item.MinPrice;
                            if (price3 < item.SalePrice)
                            {
                                var promotion = NewPromotion(item, PromotionType.Single);
                                promotion.Enabled = true;
                                promotion.PromotionId = promotionId;
                                promotion.PromotionMode = ticket.Mode;
                                promotion.ScopeType = ticket.ScopeType;
                                promotion.PromotionSn = ticket.Sn;
                                promotion.PromotionPlan = ticket.Type;
                                promotion.BargainPrice = price3;
                                promotion.ScheduleId = ticket.ScheduleId;
                                promotion.ScheduleSn = ticket.ScheduleSn;
                                promotion.Reason = "直接折扣";
                                attandPromotions.Add(promotion);
                                isEffect = true;
                            }
                            break;
                        #endregion
                        #region 折扣 【合并折扣】
                        // Mix-rule discount. Only the first rule's Discount is read, and it is not
                        // matched against the item, so every item that passed the earlier checks
                        // is priced by it.
                        case "a_d_s_zjzk":
                            if (mixRules == null || mixRules.Count <= 0) continue;
                            var price4 = (OrderBusiness.Convert2CalculateRate(mixRules[0].Discount) * item.SalePrice).ToRound(2);
                            if (price4 < item.MinPrice) price4 = item.MinPrice;
                            if (price4 < item.SalePrice)
                            {
                                var promotion = NewPromotion(item, PromotionType.Single);
                                promotion.Enabled = true;
                                promotion.PromotionId = promotionId;
                                promotion.PromotionMode = ticket.Mode;
                                promotion.ScopeType = ticket.ScopeType;
                                promotion.PromotionSn = ticket.Sn;
                                promotion.PromotionPlan = ticket.Type;
                                promotion.BargainPrice = price4;
                                promotion.ScheduleId = ticket.ScheduleId;
                                promotion.ScheduleSn = ticket.ScheduleSn;
                                promotion.Reason = "直接折扣";
                                attandPromotions.Add(promotion);
                                isEffect = true;
                            }
                            break;
                        #endregion
                        #region 特价 【直接特价】
                        // Direct special price with optional per-order, per-day and overall
                        // quantity limits. The limits can cut the item's own quantity and decide
                        // effectiveNum.
                        case "p_t_s_zjtj":
                            // An empty product list passes this test, but FirstOrDefault then
                            // finds no entry and the next check skips the promotion.
                            if (products == null) continue;
                            var p = products.FirstOrDefault(x => x.SpecId == item.SpecId);
                            if (p == null) continue;
                            var specialPrice = p.SpecialPrice;
                            var orderNumLimit = p.OrderNumLimit;
                            var dayNumLimit = p.DayNumLimit;
                            var allNumLimit = p.AllNumLimit;
                            var dayQuantity = 0M;
                            var totalNumQuantity = 0M;
                            var enable = true;
                            decimal tempTotalOrderNum = 0;
                            // The item must itself be a line of the order, matched by Id, or the
                            // promotion is skipped.
                            if (!order.Items.Exists(x => x.Id == item.Id)) continue;
                            // tempTotalOrderNum adds up the quantity of the order's other lines of
                            // this spec that already carry this promotion, so those units count
                            // against the limits before the current line.
                            order.Items.ForEach(x =>
                            {
                                if (x.Id != item.Id && x.AttendPromotions != null && x.AttendPromotions.Exists(y => y.PromotionId == promotionId && x.SpecId == p.SpecId))
                                    tempTotalOrderNum = tempTotalOrderNum + x.Quantity;
                            });
                            // Day and overall limits need the member's earlier quantities. Without
                            // a member, dayQuantity and totalNumQuantity stay 0. With a member,
                            // being offline or getting a null response skips this promotion
                            // entirely rather than pricing without the history.
                            if (p.DayNumLimit > 0 || p.AllNumLimit > 0)
                            {
                                if (order.Member != null)
                                {
                                    if (!BusinessConsts.Online) continue;
                                    // The lookup is keyed by member id, the promotion id on the
                                    // product entry and the item's SpecId. The DayQuantity and
                                    // TotalQuantity it returns are subtracted from the day and
                                    // overall limits below.
                                    var response = await QueryPromotionSaleQuantity(order.Member.Id, p.PromotionId, item.SpecId);
                                    if (response == null) continue;
                                    dayQuantity = response.DayQuantity;
                                    totalNumQuantity = response.TotalQuantity;
                                }
                            }
                            if (dayNumLimit > 0 || orderNumLimit > 0 || allNumLimit > 0)
                            {
                                // A limit of 0 or less means no limit and becomes
                                // decimal.MaxValue. Day and overall limits are reduced by the
                                // quantities already recorded, and the smallest remaining
                                // allowance wins. Example: orderNumLimit 5, dayNumLimit 10 with
                                // dayQuantity 7 and no overall limit give limitNum = min(5, 3) =
                                // 3.
                                var limitNum = Math.Min(orderNumLimit > 0 ? orderNumLimit : decimal.MaxValue, dayNumLimit > 0 ? dayNumLimit - dayQuantity : decimal.MaxValue);
                                limitNum = Math.Min(allNumLimit > 0 ? allNumLimit - totalNumQuantity : decimal.MaxValue, limitNum);
                                // With limitNum 3 and tempTotalOrderNum 1, an item quantity of 2
                                // fits because 3 - 1 >= 2, so effectiveNum is 2 and the quantity
                                // is left alone.
                                if (limitNum - tempTotalOrderNum >= item.Quantity)
                                {
                                    effectiveNum = item.Quantity;
                                }
                                else
                                {
                                    // If other lines have already used the whole allowance,
                                    // effectiveNum is reported as 0 and this ticket attaches
                                    // nothing.
                                    if (limitNum <= tempTotalOrderNum)
                                    {
                                        effectiveNum = 0;
                                        continue;
                                    }
                                    else
                                    {
                                        // Partial fit: with limitNum 3, tempTotalOrderNum 1 and an
                                        // item quantity of 4, effectiveNum becomes 2 and the
                                        // item's own Quantity is cut to 2 in place, even if the
                                        // price test below then attaches nothing.
                                        effectiveNum = limitNum - tempTotalOrderNum;
                                        item.Quantity = effectiveNum;
                                    }
                                }
                            }

                            // After any limit check, the same MinPrice floor and below-SalePrice
                            // test decide whether the special price is attached.
                            if (specialPrice < item.MinPrice) specialPrice = item.MinPrice;
                            if (specialPrice < item.SalePrice)
                            {
                                var promotion = NewPromotion(item, PromotionType.Single);
                                promotion.Enabled = enable;
                                promotion.PromotionId = promotionId;
                                promotion.PromotionMode = ticket.Mode;
                                promotion.ScopeType = ticket.ScopeType;
                                promotion.PromotionSn = ticket.Sn;
                                promotion.PromotionPlan = ticket.Type;
                                promotion.BargainPrice = specialPrice;
                                promotion.ScheduleId = ticket.ScheduleId;
                                promotion.ScheduleSn = ticket.ScheduleSn;
                                promotion.Reason = "直接特价";
                                attandPromotions.Add(promotion);
                                isEffect = true;
                            }
                            break;
                        #endregion
                        #region 折扣 【类目和品牌组合折扣】
                        // Category-and-brand discount. The item's category must appear in
                        // categorys, and the brand entry used must match both the item's BrandId
                        // and its CategoryId; that brand entry's Discount sets the price.
                        case "cab_d_m_zjzk":
                            if (categorys == null || categorys.Count == 0) continue;
                            var cate2 = categorys.FirstOrDefault(x => x.CategoryId == item.CategoryId);
                            if (cate2 == null || brands == null || brands.Count == 0) continue;
                            var hhbrand = brands.FindAll(x => x.BrandId == item.BrandId && x.CategoryId == item.CategoryId).FirstOrDefault(x => x.BrandId == item.BrandId);
                            if (hhbrand == null) continue;
                            var price5 = (OrderBusiness.Convert2CalculateRate(hhbrand.Discount) * item.SalePrice).ToRound(2);
                            if (price5 < item.MinPrice) price5 = item.MinPrice;
                            if (price5 < item.SalePrice)
                            {
                                var promotion = NewPromotion(item, PromotionType.Single);
                                promotion.Enabled = true;
                                promotion.PromotionId = promotionId;
                                promotion.PromotionMode = ticket.Mode;
                                promotion.ScopeType = ticket.ScopeType;
                                promotion.PromotionSn = ticket.Sn;
                                promotion.PromotionPlan = ticket.Type;
                                promotion.BargainPrice = price5;
                                promotion.ScheduleId = ticket.ScheduleId;
                                promotion.ScheduleSn = ticket.ScheduleSn;
                                promotion.Reason = "直接折(混合)";
                                attandPromotions.Add(promotion);
                                isEffect = true;
                            }
                            break;
                        #endregion
                        #region 偶数特价 、d_s_specialprice【匹配商品偶数特价】
                        // Double price by product. For each configured product, half of the units
                        // across its lines, rounded down, get the special price, taken from the
                        // cheapest lines first, and a line is split where the count runs out.
                        // Every configured product is processed, not only the item's spec, so
                        // other lines of the order can change.
                        case "p_t_s_doubleprice":
                            if (products == null || products.Count == 0) continue;
                            foreach (var pro in products)
                            {
                                // removes2 collects the lines that receive the special price for
                                // this product, including lines generated by a split.
                                var removes2 = new List<OrderItem>();
                                var allitems = order.Items.FindAll(x => x.SpecId == pro.SpecId);
                                if (allitems != null && allitems.Count > 0)
                                {
                                    // Sorting by ascending SalePrice makes the cheapest units the
                                    // ones priced down.
                                    allitems = allitems.OrderBy(x => x.SalePrice).ToList();
                                    // qqq is the total quantity and teShu, below, the number of
                                    // units to discount. Five units give Math.Floor(2.5) = 2. A
                                    // single unit gives 0 and falls to the else branch that only
                                    // strips single-type entries.
                                    var qqq = allitems.Sum(x => x.Quantity);
                                    var x1 = pro.SpecialPrice;
                                    if (Math.Floor(qqq / 2) > 0)
                                    {
                                        var teShu = Math.Floor(qqq / 2);
                                        var first = allitems.First();
                                        // When the cheapest line holds exactly teShu units, the
                                        // whole line takes the special price with no split.
                                        if (first.Quantity == teShu)
                                        {
                                            removes2.Add(first);
                                        }
                                        else if (first.Quantity > teShu)
                                        {
                                            // The cheapest line has more than teShu units, so it
                                            // keeps the remainder and a new FuKa line of teShu
                                            // units is generated for the same product. For one
                                            // line of 4 units, teShu is 2: the line keeps 2 and a
                                            // new 2-unit line takes the special price.
                                            first.Quantity = first.Quantity - teShu;
                                            var product = first.ProductExt;
                                            var newdetail = OrderBusiness.Instance.NewOrderItem(order, product, OrderItemJoinType.FuKa);
                                            newdetail.Quantity = teShu;
                                            // GenerateOrderItem reports success in Item1 and the
                                            // lines to add in Item3. Each line is passed to
                                            // OrderBusiness.Calculate on its own, appended to the
                                            // order and marked for the special price, then the
                                            // whole order is passed to OrderBusiness.Calculate.
                                            var rrr = OrderBusiness.Instance.GenerateOrderItem(order, product, newdetail, false);
                                            if (rrr.Item1)
                                            {
                                                foreach (var od in rrr.Item3)
                                                {
                                                    OrderBusiness.Calculate(od, false);
                                                    order.Items.Add(od);
                                                    removes2.Add(od);
                                                }
                                                OrderBusiness.Calculate(order);
                                            }
                                            else
                                            {
                                                // If no line could be generated, the units taken
                                                // from the first line are given back, so the order's
                                                // total quantity does not change.
                                                first.Quantity = first.Quantity + teShu;
                                            }
                                        }
                                        else
                                        {
                                            // The cheapest line holds fewer than teShu units, so
                                            // lines are consumed in price order until teShu is
                                            // used up. Example: line A with 1 unit at 10 and line
                                            // B with 4 units at 12 give qqq 5 and teShu 2. A is
                                            // taken whole and teShu drops to 1, then B keeps 3
                                            // units and a new 1-unit line is generated.
                                            for (int i = 0; i < allitems.Count; i++)
                                            {
                                                var _quantity = allitems[i].Quantity;
                                                if (_quantity < teShu)
                                                {
                                                    teShu = teShu - _quantity;
                                                    removes2.Add(allitems[i]);
                                                }
                                                else if (_quantity == teShu)
                                                {
                                                    removes2.Add(allitems[i]);
                                                    break;
                                                }
                                                else
                                                {
                                                    allitems[i].Quantity = allitems[i].Quantity - teShu;
                                                    var product = allitems[i].ProductExt;
                                                    var newdetail = OrderBusiness.Instance.NewOrderItem(order, product, OrderItemJoinType.FuKa);
                                                    newdetail.Quantity = teShu;
                                                    var rrr = OrderBusiness.Instance.GenerateOrderItem(order, product, newdetail, false);
                                                    // On a failed split the units are restored to that
                                                    // line and the walk stops; lines already taken whole
                                                    // stay in removes2 and still get the special price.
                                                    if (!rrr.Item1)
                                                    {
                                                        allitems[i].Quantity = allitems[i].Quantity + teShu;
                                                        break;
                                                    }
                                                    foreach (var od in rrr.Item3)
                                                    {
                                                        OrderBusiness.Calculate(od, false);
                                                        order.Items.Add(od);
                                                        removes2.Add(od);
                                                    }
                                                    OrderBusiness.Calculate(order);
                                                    break;
                                                }
                                            }
                                        }

                                        // Before pricing, every single-type entry of any plan is
                                        // stripped from each matched line, then each line in
                                        // removes2 gets a fresh entry. allitems is the list taken
                                        // before any split, so generated lines are reached only
                                        // through removes2.
                                        if (removes2 != null && removes2.Count > 0)
                                        {
                                            foreach (var xx in allitems)
                                            {
                                                if (xx.AttendPromotions != null && xx.AttendPromotions.Count > 0)
                                                {
                                                    xx.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Single);
                                                }
                                                if (xx.Promotions != null && xx.Promotions.Count > 0)
                                                {
                                                    xx.Promotions.RemoveAll(x => x.PromotionType == PromotionType.Single);
                                                }
                                            }
                                            removes2.ForEach(y =>
                                            {
                                                if (y.AttendPromotions == null) y.AttendPromotions = new List<PromotionItem>();
                                                y.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Single && x.PromotionPlan == ticket.Type);
                                                // The special price is floored at the line's
                                                // MinPrice and attached only when below SalePrice;
                                                // as in the quantity-tier case, the item being
                                                // priced gets its entry through attandPromotions.
                                                var price = x1;
                                                if (price < y.MinPrice) price = y.MinPrice;
                                                if (price < y.SalePrice)
                                                {
                                                    var promotion = NewPromotion(y, PromotionType.Single);
                                                    promotion.Enabled = true;
                                                    promotion.PromotionId = promotionId;
                                                    promotion.PromotionMode = ticket.Mode;
                                                    promotion.ScopeType = ticket.ScopeType;
                                                    promotion.PromotionSn = ticket.Sn;
                                                    promotion.PromotionPlan = ticket.Type;
                                                    promotion.BargainPrice = price;
                                                    promotion.ScheduleId = ticket.ScheduleId;
                                                    promotion.ScheduleSn = ticket.ScheduleSn;
                                                    promotion.Reason = "偶数特价";
                                                    if (y.Id == item.Id)
                                                    {
                                                        attandPromotions.Add(promotion);
                                                    }
                                                    else
                                                    {
                                                        y.AttendPromotions.Add(promotion);
                                                    }
                                                }
                                            });
                                            // The order is passed to OrderBusiness.Calculate again
                                            // once the entries on its lines have changed.
                                            OrderBusiness.Calculate(order);
                                        }
                                    }
                                    else
                                    {
                                        // Fewer than two units in total means no unit qualifies,
                                        // so single-type entries are stripped from these lines and
                                        // nothing is priced.
                                        foreach (var xx in allitems)
                                        {
                                            if (xx.AttendPromotions != null && xx.AttendPromotions.Count > 0)
                                            {
                                                xx.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Single);
                                            }
                                            if (xx.Promotions != null && xx.Promotions.Count > 0)
                                            {
                                                xx.Promotions.RemoveAll(x => x.PromotionType == PromotionType.Single);
                                            }
                                        }
                                    }
                                }
                                // Both flags are raised on every pass through the product loop,
                                // whether or not the order holds lines of that product.
                                isEffect = true;
                                effectOrder = true;
                            }
                            break;
                        #endregion
                        #region 偶数特价 、d_s_specialprice【匹配类目偶数特价】
                        // Double price by category. The split-and-price steps match the product
                        // case, but lines are gathered by CategoryId, optionally narrowed by
                        // whiteSpecIds, and the price comes from the category entry's Price.
                        case "c_t_s_doubleprice":
                            if (categorys == null || categorys.Count == 0) continue;
                            foreach (var cate in categorys)
                            {
                                var removes2 = new List<OrderItem>();
                                // With an empty whiteSpecIds every line of the category counts;
                                // otherwise only lines whose SpecId is listed among the
                                // promotion's products.
                                var allitems = order.Items.FindAll(x => (whiteSpecIds.Count > 0 ? whiteSpecIds.Contains(x.SpecId) : true) && x.CategoryId == cate.CategoryId);
                                if (allitems != null && allitems.Count > 0)
                                {
                                    allitems = allitems.OrderBy(x => x.SalePrice).ToList();
                                    var qqq = allitems.Sum(x => x.Quantity);
                                    // x1 is the category's configured price for the discounted
                                    // half, subject to each line's MinPrice floor below.
                                    var x1 = cate.Price;
                                    if (Math.Floor(qqq / 2) > 0)
                                    {
                                        // teShu is half the category's total units rounded down; 3
                                        // units spread over several lines give 1 discounted unit,
                                        // taken from the cheapest line.
                                        var teShu = Math.Floor(qqq / 2);
                                        var first = allitems.First();
                                        // The outcomes match the product case: the whole cheapest
                                        // line, a split of the cheapest line, or a walk through
                                        // several lines.
                                        if (first.Quantity == teShu)
                                        {
                                            removes2.Add(first);
                                        }
                                        else if (first.Quantity > teShu)
                                        {
                                            first.Quantity = first.Quantity - teShu;
                                            var product = first.ProductExt;
                                            var newdetail = OrderBusiness.Instance.NewOrderItem(order, product, OrderItemJoinType.FuKa);
                                            newdetail.Quantity = teShu;
                                            var rrr = OrderBusiness.Instance.GenerateOrderItem(order, product, newdetail, false);
                                            if (rrr.Item1)
                                            {
                                                foreach (var od in rrr.Item3)
                                                {
                                                    OrderBusiness.Calculate(od, false);
                                                    order.Items.Add(od);
                                                    removes2.Add(od);
                                                }
                                                OrderBusiness.Calculate(order);
                                            }
                                            else
                                            {
                                                first.Quantity = first.Quantity + teShu;
                                            }
                                        }
                                        else
                                        {
                                            // Lines are consumed cheapest first until teShu units
                                            // are covered, and the line where the count runs out
                                            // is split.
                                            for (int i = 0; i < allitems.Count; i++)
                                            {
                                                var _quantity = allitems[i].Quantity;
                                                if (_quantity < teShu)
                                                {
                                                    teShu = teShu - _quantity;
                                                    removes2.Add(allitems[i]);
                                                }
                                                else if (_quantity == teShu)
                                                {
                                                    removes2.Add(allitems[i]);
                                                    break;
                                                }
                                                else
                                                {
                                                    allitems[i].Quantity = allitems[i].Quantity - teShu;
                                                    var product = allitems[i].ProductExt;
                                                    var newdetail = OrderBusiness.Instance.NewOrderItem(order, product, OrderItemJoinType.FuKa);
                                                    newdetail.Quantity = teShu;
                                                    var rrr = OrderBusiness.Instance.GenerateOrderItem(order, product, newdetail, false);
                                                    // A failed split restores that line's quantity and
                                                    // stops the walk; lines taken whole before it keep
                                                    // their place in removes2.
                                                    if (!rrr.Item1)
                                                    {
                                                        allitems[i].Quantity = allitems[i].Quantity + teShu;
                                                        break;
                                                    }
                                                    foreach (var od in rrr.Item3)
                                                    {
                                                        OrderBusiness.Calculate(od, false);
                                                        order.Items.Add(od);
                                                        removes2.Add(od);
                                                    }
                                                    OrderBusiness.Calculate(order);
                                                    break;
                                                }
                                            }
                                        }

                                        // All single-type entries on the matched lines are cleared
                                        // before the category price is attached to the lines in
                                        // removes2.
                                        if (removes2 != null && removes2.Count > 0)
                                        {
                                            foreach (var xx in allitems)
                                            {
                                                if (xx.AttendPromotions != null && xx.AttendPromotions.Count > 0)
                                                {
                                                    xx.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Single);
                                                }
                                                if (xx.Promotions != null && xx.Promotions.Count > 0)
                                                {
                                                    xx.Promotions.RemoveAll(x => x.PromotionType == PromotionType.Single);
                                                }
                                            }
                                            removes2.ForEach(y =>
                                            {
                                                if (y.AttendPromotions == null) y.AttendPromotions = new List<PromotionItem>();
                                                y.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Single && x.PromotionPlan == ticket.Type);
                                                var price = x1;
                                                if (price < y.MinPrice) price = y.MinPrice;
                                                if (price < y.SalePrice)
                                                {
                                                    var promotion = NewPromotion(y, PromotionType.Single);
                                                    promotion.Enabled = true;
                                                    promotion.PromotionId = promotionId;
                                                    promotion.PromotionMode = ticket.Mode;
                                                    promotion.ScopeType = ticket.ScopeType;
                                                    promotion.PromotionSn = ticket.Sn;
                                                    promotion.PromotionPlan = ticket.Type;
                                                    promotion.BargainPrice = price;
                                                    promotion.ScheduleId = ticket.ScheduleId;
                                                    promotion.ScheduleSn = ticket.ScheduleSn;
                                                    promotion.Reason = "偶数特价";
                                                    if (y.Id == item.Id)
                                                    {
                                                        attandPromotions.Add(promotion);
                                                    }
                                                    else
                                                    {
                                                        y.AttendPromotions.Add(promotion);
                                                    }
                                                }
                                            });
                                            // The order goes through OrderBusiness.Calculate once
                                            // the category's lines have been priced.
                                            OrderBusiness.Calculate(order);
                                        }
                                    }
                                    else
                                    {
                                        // Under two units in the category, single-type entries are
                                        // stripped and nothing is priced.
                                        foreach (var xx in allitems)
                                        {
                                            if (xx.AttendPromotions != null && xx.AttendPromotions.Count > 0)
                                            {
                                                xx.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Single);
                                            }
                                            if (xx.Promotions != null && xx.Promotions.Count > 0)
                                            {
                                                xx.Promotions.RemoveAll(x => x.PromotionType == PromotionType.Single);
                                            }
                                        }
                                    }
                                }
                                // Flags are raised for every category entry processed, whether it
                                // matched any lines or not.
                                isEffect = true;
                                effectOrder = true;
                            }
                            break;
                        #endregion
                        #region 偶数特价 、d_s_specialprice【匹配品牌偶数特价】
                        // Double price by brand: the same steps as the category case, with lines
                        // gathered by BrandId and the price taken from the brand entry's Price.
                        case "b_t_s_doubleprice":
                            if (brands == null || brands.Count == 0) continue;
                            foreach (var brand in brands)
                            {
                                var removes2 = new List<OrderItem>();
                                // whiteSpecIds narrows the brand's lines only when the promotion
                                // lists products.
                                var allitems = order.Items.FindAll(x => (whiteSpecIds.Count > 0 ? whiteSpecIds.Contains(x.SpecId) : true) && x.BrandId == brand.BrandId);
                                if (allitems != null && allitems.Count > 0)
                                {
                                    allitems = allitems.OrderBy(x => x.SalePrice).ToList();
                                    var qqq = allitems.Sum(x => x.Quantity);
                                    var x1 = brand.Price;
                                    if (Math.Floor(qqq / 2) > 0)
                                    {
                                        // Half the brand's units, rounded down, are priced: 6
                                        // units give 3, and a fractional total such as 4.5 gives
                                        // 2.
                                        var teShu = Math.Floor(qqq / 2);
                                        var first = allitems.First();
                                        if (first.Quantity == teShu)
                                        {
                                            removes2.Add(first);
                                        }
                                        else if (first.Quantity > teShu)
                                        {
                                            // The cheapest line is split, keeping first.Quantity -
                                            // teShu units and handing teShu units to a generated
                                            // FuKa line.
                                            first.Quantity = first.Quantity - teShu;
                                            var product = first.ProductExt;
                                            var newdetail = OrderBusiness.Instance.NewOrderItem(order, product, OrderItemJoinType.FuKa);
                                            newdetail.Quantity = teShu;
                                            var rrr = OrderBusiness.Instance.GenerateOrderItem(order, product, newdetail, false);
                                            if (rrr.Item1)
                                            {
                                                foreach (var od in rrr.Item3)
                                                {
                                                    OrderBusiness.Calculate(od, false);
                                                    order.Items.Add(od);
                                                    removes2.Add(od);
                                                }
                                                OrderBusiness.Calculate(order);
                                            }
                                            else
                                            {
                                                // Failed generation returns the units to the first
                                                // line.
                                                first.Quantity = first.Quantity + teShu;
                                            }
                                        }
                                        else
                                        {
                                            // Walk from the cheapest line, taking whole lines
                                            // while they fit and splitting the one where teShu
                                            // runs out.
                                            for (int i = 0; i < allitems.Count; i++)
                                            {
                                                var _quantity = allitems[i].Quantity;
                                                if (_quantity < teShu)
                                                {
                                                    teShu = teShu - _quantity;
                                                    removes2.Add(allitems[i]);
                                                }
                                                else if (_quantity == teShu)
                                                {
                                                    removes2.Add(allitems[i]);
                                                    break;
                                                }
                                                else
                                                {
                                                    allitems[i].Quantity = allitems[i].Quantity - teShu;
                                                    var product = allitems[i].ProductExt;
                                                    var newdetail = OrderBusiness.Instance.NewOrderItem(order, product, OrderItemJoinType.FuKa);
                                                    newdetail.Quantity = teShu;
                                                    var rrr = OrderBusiness.Instance.GenerateOrderItem(order, product, newdetail, false);
                                                    // On failure the line's quantity is restored and the
                                                    // walk ends.
                                                    if (!rrr.Item1)
                                                    {
                                                        allitems[i].Quantity = allitems[i].Quantity + teShu;
                                                        break;
                                                    }
                                                    foreach (var od in rrr.Item3)
                                                    {
                                                        OrderBusiness.Calculate(od, false);
                                                        order.Items.Add(od);
                                                        removes2.Add(od);
                                                    }
                                                    OrderBusiness.Calculate(order);
                                                    break;
                                                }
                                            }
                                        }
                                        // Clear single-type entries on the brand's lines, then
                                        // attach the brand price to every line in removes2.
                                        if (removes2 != null && removes2.Count > 0)
                                        {
                                            foreach (var xx in allitems)
                                            {
                                                if (xx.AttendPromotions != null && xx.AttendPromotions.Count > 0)
                                                {
                                                    xx.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Single);
                                                }
                                                if (xx.Promotions != null && xx.Promotions.Count > 0)
                                                {
                                                    xx.Promotions.RemoveAll(x => x.PromotionType == PromotionType.Single);
                                                }
                                            }
                                            removes2.ForEach(y =>
                                            {
                                                if (y.AttendPromotions == null) y.AttendPromotions = new List<PromotionItem>();
                                                y.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Single && x.PromotionPlan == ticket.Type);
                                                var price = x1;
                                                if (price < y.MinPrice) price = y.MinPrice;
                                                if (price < y.SalePrice)
                                                {
                                                    var promotion = NewPromotion(y, PromotionType.Single);
                                                    promotion.Enabled = true;
                                                    promotion.PromotionId = promotionId;
                                                    promotion.PromotionMode = ticket.Mode;
                                                    promotion.ScopeType = ticket.ScopeType;
                                                    promotion.PromotionSn = ticket.Sn;
                                                    promotion.PromotionPlan = ticket.Type;
                                                    promotion.BargainPrice = price;
                                                    promotion.ScheduleId = ticket.ScheduleId;
                                                    promotion.ScheduleSn = ticket.ScheduleSn;
                                                    promotion.Reason = "偶数特价";
                                                    // The line being priced receives its entry through
                                                    // attandPromotions; other lines are written
                                                    // directly.
                                                    if (y.Id == item.Id)
                                                    {
                                                        attandPromotions.Add(promotion);
                                                    }
                                                    else
                                                    {
                                                        y.AttendPromotions.Add(promotion);
                                                    }
                                                }
                                            });
                                            // The order goes through OrderBusiness.Calculate once
                                            // the brand's lines have been priced.
                                            OrderBusiness.Calculate(order);
                                        }
                                    }
                                    else
                                    {
                                        // Below two units no unit is discounted, and single-type
                                        // entries are cleared.
                                        foreach (var xx in allitems)
                                        {
                                            if (xx.AttendPromotions != null && xx.AttendPromotions.Count > 0)
                                            {
                                                xx.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Single);
                                            }
                                            if (xx.Promotions != null && xx.Promotions.Count > 0)
                                            {
                                                xx.Promotions.RemoveAll(x => x.PromotionType == PromotionType.Single);
                                            }
                                        }
                                    }
                                }
                                // Raised for every brand entry processed.
                                isEffect = true;
                                effectOrder = true;
                            }
                            break;
                            #endregion
                    }
                }
                // Logs elapsed milliseconds once every promotion has been evaluated.
                DALLALIN.RENRIRA.SELVITIA.Common.LogUtil.Info($"Calculate 耗时2：{stopwatch.ElapsedMilliseconds}");
                // Replaces the item's list wholesale with what this call collected, so entries
                // attached to the item earlier and not produced again are gone.
                item.AttendPromotions = attandPromotions;
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed. The item keeps whatever partial changes
                // were made, its AttendPromotions is not replaced, and the values set so far are
                // still returned.
                DALLALIN.RENRIRA.SELVITIA.Common.LogUtil.Error(ex, "单品促销引擎异常");
            }
            DALLALIN.RENRIRA.SELVITIA.Common.LogUtil.Info($"Calculate 耗时3：{stopwatch.ElapsedMilliseconds}");

            // Callers read Item1 for whether a promotion applied, Item2 for whether a case that
            // writes to other order lines ran, and Item3 for the limited quantity.
            return new Tuple<bool, bool, decimal>(isEffect, effectOrder, effectiveNum);
        }
    }
}
