/*
 * Works out which single-item price promotions (quantity-tier specials, direct discounts, direct
 * specials with purchase limits and even-quantity specials) apply to one order line. Active plans
 * are read from the shared business cache and candidate promotion records are written onto order
 * lines. Calculate keeps the cached plans whose type is one of ten supported codes and thins
 * duplicates of the same exact type within each type-suffix group. It then runs every plan that
 * passes the schedule and blacklist checks through a per-type branch. Records for the line being
 * calculated are gathered locally and replace its AttendPromotions at the end. The quantity-tier
 * and even-quantity branches also write straight onto other matching lines, change quantities,
 * split lines and recalculate the whole order.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// 促销计算引擎
    /// </summary>
    public partial class PromotionEngine
    {
        /// <summary>
        /// 单品促销计算
        /// </summary>
        /// <returns>
        /// 【Item1:是否促销,Item2:是否组合促销,Item3:数量(特价分拆:分拆出的数量 防倒扣的控制数量)】
        /// </returns>
        public static async Task<Tuple<bool, bool, decimal>> Calculate(OrderObject order, OrderItem item)
        {
            #region 初始化参数
            // Lines flagged Product18IsSteelyardPrice are excluded before anything else runs: they
            // get (false, false, 0), no stopwatch is started and their AttendPromotions list is
            // left exactly as it was. The item null test is repeated here because the general null
            // guard comes only after this check.
            if (item != null && item.Product18IsSteelyardPrice)
            {
                return new Tuple<bool, bool, decimal>(false, false, 0);
            }
            
            // The stopwatch feeds only the two timing log lines near the end; it plays no part in
            // the result.
            Stopwatch sw = Stopwatch.StartNew();
            // isEffect becomes true when a branch adds a record for the current item, and the
            // order-wide branches also set it whenever they run. effectOrder is set only by the
            // quantity-tier and the three even-quantity branches. effectiveNum is written only by
            // the p_t_s_zjtj branch. All three are returned as they stand, even after an
            // exception.
            bool isEffect = false;
            bool effectOrder = false;
            decimal effectiveNum = 0;
            // With no order or no item there is nothing to price, so the method returns before
            // touching the cache or any line.
            if (order == null || item == null)
            {
                return new Tuple<bool, bool, decimal>(false, false, 0);
            }
            #endregion
            try
            {
                // This list is the only filter on which cached plans are loaded. A type needs both
                // an entry here and a case in the switch below to have any effect. The text after
                // the last underscore also drives the grouping further down: five of these codes
                // end in "zjzk", three in "doubleprice", and "fullquantity" and "zjtj" each stand
                // alone.
                List<string> applyPromotions = new List<string>()
                {
                    "p_t_s_fullquantity",                               //件数特价
                    "p_d_s_zjzk",                                       //商品直接折扣
                    "b_d_s_zjzk",                                       //品牌直接折扣
                    "c_d_s_zjzk",                                       //分类直接折扣
                    "a_d_s_zjzk",                                       //所有商品直接折扣
                    "p_t_s_zjtj",              
                    "cab_d_m_zjzk",                                     //混合满足直接折
                    "p_t_s_doubleprice",                                //商品偶数特价
                    "c_t_s_doubleprice",                                //分类偶数特价
                    "b_t_s_doubleprice",                                //品牌偶数特价
                };
                // If no cached plan has a listed type, the method returns at once and the item's
                // AttendPromotions is not replaced with an empty list.
                var allPromotions = BusinessDataCache.Cache.PromotionEntitys.FindAll(x => applyPromotions.Contains(x.Ticket.Type));
                if (allPromotions == null || allPromotions.Count == 0)
                {
                    return new Tuple<bool, bool, decimal>(false, false, 0);
                }
                // newAllPromotions holds the same entity references as allPromotions, in
                // descending Ticket.Id order. The duplicate removal below deletes only from this
                // list. The order left here is the order in which the switch runs plans and
                // appends records to the current item.
                var newAllPromotions = new List<PromotionEntity>();
                //降序排列
                allPromotions = allPromotions.OrderByDescending(x => x.Ticket.Id).ToList();
                allPromotions.ForEach(p =>
                {
                    newAllPromotions.Add(p);
                });
                //用于相同类型的多单组合
                var groups = ObjectCopyUtil.DeepCloneByEmit(newAllPromotions).GroupBy(x => x.Ticket.Type.Split('_').LastOrDefault());
                // The groups are built from a deep clone, keyed by the type suffix, for example
                // "p_d_s_zjzk" and "cab_d_m_zjzk" both fall under "zjzk". Removal compares
                // Ticket.Id and Ticket.Type rather than object references, so it still acts on the
                // original entities in newAllPromotions even though the group members are copies.
                foreach (var group in groups)
                {
                    List<PromotionEntity> promotionEntities = group.ToList();
                    if (promotionEntities.Count > 1)
                    {
                        // The winner of a group is the plan with the highest Sn. Because
                        // OrderByDescending is stable, a tie in Sn goes to the member that came
                        // first, which is the one with the higher Ticket.Id after the earlier
                        // sort.
                        PromotionTicket firstTicket = promotionEntities.OrderByDescending(o => o.Ticket.Sn).ToList().FirstOrDefault().Ticket;
                        // Only plans of the winner's exact type are dropped. For example, a "zjzk"
                        // group holding p_d_s_zjzk with Sn 9 and Sn 4 plus b_d_s_zjzk with Sn 6
                        // loses only the Sn 4 product plan. If two brand plans shared a group with
                        // a winning product plan, both brand plans would stay.
                        newAllPromotions.RemoveAll(x => x.Ticket.Id != firstTicket.Id && x.Ticket.Type == firstTicket.Type);
                    }
                }
                // Every record meant for the current item is collected here across all plans
                // instead of being written onto item directly. Several Special records can
                // accumulate when more than one plan matches; this method does not choose between
                // them.
                var attendPromotions = new List<PromotionItem>();
                foreach (var promotion in newAllPromotions)
                {
                    // The checks below use the order and the current item's SpecId only. A plan
                    // that fails them is skipped even by the branches that would otherwise reprice
                    // other lines in the order.
                    var ticket = promotion.Ticket;
                    //不在档期时段（日期、时段、每周/每月、会员等级）的方案，或明细规格在方案黑名单中，不参与
                    if (!CheckPromotionEffect(order, ticket) || !CheckProductBlack(promotion.ProductBlacks, item.SpecId))
                    {
                        continue;
                    }
                    var promotionId = ticket.Id;
                    //促销商品指定规格ID
                    var products = promotion.Products;
                    //组合规则
                    var mixRules = promotion.MixRules;
                    //促销分类
                    var categorys = promotion.Categorys;
                    //品牌
                    var brands = promotion.Brands;

                    //方案指定的商品规格
                    var whiteSpecIds = new List<string>();
                    if (products != null && products.Count > 0)
                    {
                        whiteSpecIds = products.Select(x => x.SpecId).ToList();
                    }

                    // Inside the switch, break leaves the switch and moves on to the next plan,
                    // the same as continue. Inside the loops of the even-quantity branches,
                    // however, break only leaves the inner loop.
                    switch (ticket.Type)
                    {
                        case "p_t_s_fullquantity":                      //件数特价
                            {
                                // The tier special needs a product list. With none, continue moves
                                // to the next plan and neither flag is set.
                                if (products == null || products.Count == 0)
                                {
                                    //没有指定商品名称
                                    continue;
                                }
                                // Lines are matched with the handler built from the whole product
                                // list. The current item may or may not be among them, and the
                                // tier is judged on the summed quantity of all matched lines, not
                                // on the current item alone.
                                var orderItems = order.Items.FindAll(OrderBusiness.Instance.ProductConditionHandler(products));
                                decimal totalQuantity = orderItems.Sum(x => x.Quantity);
                                // Only product entries with LowerQuantityLimit above zero define
                                // tiers. If none does, this branch changes nothing and leaves both
                                // flags untouched.
                                var limitProducts = products.FindAll(x => x.LowerQuantityLimit > 0);
                                if (limitProducts != null && limitProducts.Count > 0)
                                {
                                    // Tiers reached are those whose lower limit is at or below the
                                    // total.
                                    var temp = limitProducts.FindAll(t => t.LowerQuantityLimit <= totalQuantity);
                                    if (temp != null && temp.Count > 0)
                                    {
                                        // The highest reached tier sets the price. For example,
                                        // with tiers 3 → 9.00 and 5 → 8.00 and 6 units in the
                                        // order, both are reached and the 5-unit tier gives 8.00
                                        // for every matched line.
                                        var bargainPrice = temp.OrderByDescending(x => x.LowerQuantityLimit).First().SpecialPrice;

                                        // Every matched line is repriced, not only the current
                                        // item, so adding one unit to any of them can move all of
                                        // them to a new tier.
                                        foreach (var result in orderItems)
                                        {
                                            if (result.AttendPromotions == null)
                                            {
                                                result.AttendPromotions = new List<PromotionItem>();
                                            }
                                            // Old Special records are cleared first so that moving
                                            // between tiers replaces the earlier price instead of
                                            // stacking a second one.
                                            result.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Special);

                                            // The floor and the comparison use each matching
                                            // line's own MinPrice and SalePrice.
                                            decimal price = bargainPrice;
                                            if (price < result.MinPrice)
                                            {
                                                price = result.MinPrice;
                                            }
                                            // A record is made only if the floored price still
                                            // undercuts the line's SalePrice. For example, with a
                                            // bargain of 8.00, MinPrice 8.50 and SalePrice 10.00,
                                            // the record carries 8.50. With MinPrice 10.00, no
                                            // record is made at all.
                                            if (price < result.SalePrice)
                                            {
                                                var promotionItem = PromotionBusiness.NewPromotion(result, PromotionType.Special);
                                                promotionItem.Enabled = true;
                                                promotionItem.PromotionId = promotionId;
                                                promotionItem.PromotionMode = ticket.Mode;
                                                promotionItem.ScopeType = ticket.ScopeType;
                                                promotionItem.PromotionSn = ticket.Sn;
                                                promotionItem.PromotionPlan = ticket.Type;
                                                promotionItem.BargainPrice = price;
                                                promotionItem.ScheduleId = ticket.ScheduleId;
                                                promotionItem.ScheduleSn = ticket.ScheduleSn;
                                                promotionItem.Reason = "件数特价";
                                                // The current item's record must go into the local
                                                // list. item.AttendPromotions is overwritten at the
                                                // end, so a record added to it here would be lost.
                                                if (result.Id == item.Id)
                                                {
                                                    attendPromotions.Add(promotionItem);
                                                }
                                                else
                                                {
                                                    result.AttendPromotions.Add(promotionItem);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // When the total falls below the lowest tier, Special
                                        // records are removed from both AttendPromotions and the
                                        // applied Promotions of every matched line. A price given
                                        // earlier at a higher quantity is therefore withdrawn.
                                        foreach (var result in orderItems)
                                        {
                                            if (result.AttendPromotions != null)
                                            {
                                                result.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Special);
                                            }
                                            if (result.Promotions != null)
                                            {
                                                result.Promotions.RemoveAll(x => x.PromotionType == PromotionType.Special);
                                            }
                                        }
                                    }
                                    // Both flags are set whenever tiers exist, whether or not one
                                    // was reached. The clearing case above also changes other
                                    // lines.
                                    isEffect = true;
                                    effectOrder = true;
                                }
                                break;
                            }
                        // The direct-discount branches below affect only the current item, never
                        // set effectOrder, and add at most one record per plan.
                        case "p_d_s_zjzk":                              //商品直接折扣 
                            {
                                if (products == null || products.Count == 0)
                                { 
                                    break;
                                }
                                // The first product entry that the handler built from the current
                                // item accepts supplies the discount. If none matches, the plan is
                                // skipped.
                                var product = products.FirstOrDefault(OrderBusiness.Instance.ProductConditionHandler(item));
                                if (product == null)
                                {
                                    break;
                                }
                                // The price is the rate from Convert2CalculateRate times
                                // SalePrice, rounded to two places. For example, if the rate comes
                                // back as 0.85 and SalePrice is 12.99, then 0.85 × 12.99 =
                                // 11.0415, which rounds to 11.04.
                                decimal price = DecimalUtils.ToRound(OrderBusiness.Convert2CalculateRate(product.Discount) * item.SalePrice, 2);
                                // MinPrice is a floor. A discount that would go below it is raised
                                // to it, not dropped.
                                if (price < item.MinPrice)
                                {
                                    price = item.MinPrice;
                                }
                                // If the floored price is not below SalePrice, no record is made
                                // and isEffect stays as it was. This happens, for example, when
                                // MinPrice equals SalePrice.
                                if (price < item.SalePrice)
                                {
                                    var promotionItem = PromotionBusiness.NewPromotion(item, PromotionType.Special);
                                    promotionItem.Enabled = true;
                                    promotionItem.PromotionId = promotionId;
                                    promotionItem.PromotionMode = ticket.Mode;
                                    promotionItem.ScopeType = ticket.ScopeType;
                                    promotionItem.PromotionSn = ticket.Sn;
                                    promotionItem.PromotionPlan = ticket.Type;
                                    promotionItem.BargainPrice = price;
                                    promotionItem.ScheduleId = ticket.ScheduleId;
                                    promotionItem.ScheduleSn = ticket.ScheduleSn;
                                    promotionItem.Reason = "直接折扣";
                                    attendPromotions.Add(promotionItem);
                                    isEffect = true;
                                }
                                break;
                            }
                        case "b_d_s_zjzk":                              //品牌直接折扣
                            {
                                if (brands == null || brands.Count == 0)
                                {
                                    break;
                                }
                                // The brand handler matches the brand entry against this
                                // item's BrandId.
                                var brand = brands.FirstOrDefault(OrderBusiness.Instance.BrandConditionHandler(item));
                                if (brand == null)
                                {
                                    break;
                                }

                                // The same derivation as the product discount, with the matched
                                // brand entry's Discount as the input.
                                decimal price = DecimalUtils.ToRound(OrderBusiness.Convert2CalculateRate(brand.Discount) * item.SalePrice, 2);
                                if (price < item.MinPrice)
                                {
                                    price = item.MinPrice;
                                }
                                if (price < item.SalePrice)
                                {
                                    var promotionItem = PromotionBusiness.NewPromotion(item, PromotionType.Special);
                                    promotionItem.Enabled = true;
                                    promotionItem.PromotionId = promotionId;
                                    promotionItem.PromotionMode = ticket.Mode;
                                    promotionItem.ScopeType = ticket.ScopeType;
                                    promotionItem.PromotionSn = ticket.Sn;
                                    promotionItem.PromotionPlan = ticket.Type;
                                    promotionItem.BargainPrice = price;
                                    promotionItem.ScheduleId = ticket.ScheduleId;
                                    promotionItem.ScheduleSn = ticket.ScheduleSn;
                                    promotionItem.Reason = "直接折扣";
                                    attendPromotions.Add(promotionItem);
                                    isEffect = true;
                                }
                                break;
                            }
                        // Without category entries, control falls through to break and the plan
                        // has no effect.
                        case "c_d_s_zjzk":                              //分类直接折扣
                            {
                                if (categorys != null && categorys.Count > 0)
                                {
                                    // The first category entry that the handler built from the
                                    // current item accepts supplies the discount.
                                    var category = categorys.FirstOrDefault(OrderBusiness.Instance.CategoryConditionHandler(item));
                                    if (category == null)
                                    {
                                        break;
                                    }
                                    // Same rate-times-SalePrice rounding as the other direct
                                    // discounts, using the category entry's Discount.
                                    decimal price = DecimalUtils.ToRound(OrderBusiness.Convert2CalculateRate(category.Discount) * item.SalePrice, 2);
                                    if (price < item.MinPrice)
                                    {
                                        price = item.MinPrice;
                                    }
                                    if (price < item.SalePrice)
                                    {
                                        var promotionItem = PromotionBusiness.NewPromotion(item, PromotionType.Special);
                                        promotionItem.Enabled = true;
                                        promotionItem.PromotionId = promotionId;
                                        promotionItem.PromotionMode = ticket.Mode;
                                        promotionItem.ScopeType = ticket.ScopeType;
                                        promotionItem.PromotionSn = ticket.Sn;
                                        promotionItem.PromotionPlan = ticket.Type;
                                        promotionItem.BargainPrice = price;
                                        promotionItem.ScheduleId = ticket.ScheduleId;
                                        promotionItem.ScheduleSn = ticket.ScheduleSn;
                                        promotionItem.Reason = "直接折扣";
                                        attendPromotions.Add(promotionItem);
                                        isEffect = true;
                                    }
                                }
                                break;
                            }
                        // This plan applies to any item that passed the blacklist check. Only the
                        // first mix rule's Discount is read, and any further rules are ignored.
                        case "a_d_s_zjzk":                              //所有商品直接折扣
                            {
                                if (mixRules != null && mixRules.Count > 0)
                                {
                                    // The rate from the first mix rule's Discount multiplies
                                    // SalePrice and is rounded to two places, then floored and
                                    // compared like the other discounts.
                                    decimal price = DecimalUtils.ToRound(OrderBusiness.Convert2CalculateRate(mixRules[0].Discount) * item.SalePrice, 2);
                                    if (price < item.MinPrice)
                                    {
                                        price = item.MinPrice;
                                    }
                                    if (price < item.SalePrice)
                                    {
                                        var promotionItem = PromotionBusiness.NewPromotion(item, PromotionType.Special);
                                        promotionItem.Enabled = true;
                                        promotionItem.PromotionId = promotionId;
                                        promotionItem.PromotionMode = ticket.Mode;
                                        promotionItem.ScopeType = ticket.ScopeType;
                                        promotionItem.PromotionSn = ticket.Sn;
                                        promotionItem.PromotionPlan = ticket.Type;
                                        promotionItem.BargainPrice = price;
                                        promotionItem.ScheduleId = ticket.ScheduleId;
                                        promotionItem.ScheduleSn = ticket.ScheduleSn;
                                        promotionItem.Reason = "直接折扣";
                                        attendPromotions.Add(promotionItem);
                                        isEffect = true;
                                    }
                                }
                                break;
                            }
                        // Only null is ruled out here. An empty product list yields no match below
                        // and ends in break.
                        case "p_t_s_zjtj":
                            {
                                if (products != null)
                                {
                                    // p is the plan entry for the current item's product. Its
                                    // special price and three limits drive the rest of the branch.
                                    var p = products.FirstOrDefault(OrderBusiness.Instance.ProductConditionHandler(item));
                                    if (p == null)
                                    {
                                        break;
                                    }
                                    // A limit of zero or less means that limit does not apply.
                                    var specialPrice = p.SpecialPrice;
                                    var orderNumLimit = p.OrderNumLimit;
                                    var dayNumLimit = p.DayNumLimit;
                                    var allNumLimit = p.AllNumLimit;
                                    decimal dayQuantity = 0;
                                    decimal totalQuantity = 0;
                                    bool enable = true;
                                    // This sums the units on other lines in the order that match
                                    // the plan's products and already carry this plan in their
                                    // applied Promotions. Those units count against the limits
                                    // before the current line gets any.
                                    var tempTotalOrderNum = 0m;
                                    // If no line in the order matches the plan's products,
                                    // continue skips the plan without touching effectiveNum.
                                    if (!order.Items.Exists(OrderBusiness.Instance.ProductConditionHandler(products)))
                                    {
                                        continue;
                                    }
                                    order.Items.ForEach(x =>
                                    {
                                        if (OrderBusiness.Instance.ProductConditionHandler(products).Invoke(x) && x.Id != item.Id
                                            && x.Promotions != null && x.Promotions.Exists(p => p.PromotionId == promotionId))
                                        {
                                            tempTotalOrderNum += x.Quantity;
                                        }
                                    });
                                    // Past sales are looked up only for a daily or whole-period
                                    // limit, and only for a member order. Without a member,
                                    // dayQuantity and totalQuantity stay at 0, so those limits are
                                    // measured against this order alone.
                                    if (p.DayNumLimit > 0 || p.AllNumLimit > 0)
                                    {
                                        //预下单
                                        if (order.Member != null)
                                        {
                                            #region 会员
                                            //联网才走
                                            if (!BusinessConsts.Online)
                                            {
                                                // For a member order while offline, break skips the
                                                // plan entirely, so the current item gets no record
                                                // from it.
                                                break;
                                            }
                                            //联网查当日促销商品累计销售量
                                            QueryPromotionSaleQuantityResponse response = await PromotionBusiness.QueryPromotionSaleQuantity(order.Member.Id, p.PromotionId, item.SpecId);
                                            // A null response also skips the plan and leaves
                                            // effectiveNum unchanged.
                                            if (response == null)
                                            {
                                                break;
                                            }
                                            //当日累计销量
                                            dayQuantity = response.DayQuantity;
                                            //活动期间累积销售量
                                            totalQuantity = response.TotalQuantity;
                                            #endregion
                                        }
                                    }
                                    if (dayNumLimit > 0 || orderNumLimit > 0 || allNumLimit > 0)
                                    {
                                        #region 订单限购数
                                        //计算当前会员当日已下促销单已购数量（已下单）+当前订单相同商品促销商品购买数量
                                        //（整个方案的商品、已有的订单）取最大限购数量(小于等于零数量不限制)
                                        effectiveNum = Math.Min(orderNumLimit > 0 ? orderNumLimit : decimal.MaxValue, dayNumLimit > 0 ? dayNumLimit - dayQuantity : decimal.MaxValue);
                                        // The whole-period allowance is the total limit minus
                                        // totalQuantity. It is folded into the same minimum, with
                                        // decimal.MaxValue standing for "no limit".
                                        effectiveNum = Math.Min(allNumLimit > 0 ? allNumLimit - totalQuantity : decimal.MaxValue, effectiveNum);

                                        // If the allowance minus the units already taken by other
                                        // lines still covers the whole line, the full line
                                        // quantity becomes effectiveNum.
                                        if (effectiveNum - tempTotalOrderNum >= item.Quantity)
                                        {
                                            effectiveNum = item.Quantity;
                                        }
                                        else if (effectiveNum <= tempTotalOrderNum)
                                        {
                                            // When other lines have already used up the allowance,
                                            // effectiveNum is 0 and break skips the special for
                                            // this line.
                                            effectiveNum = 0;
                                            break;
                                        }
                                        else
                                        {
                                            // Otherwise the line is cut down to what is left. For
                                            // example, an allowance of 3 with 1 unit on other
                                            // lines and 4 on this line gives effectiveNum 2 and
                                            // item.Quantity 2. The count goes back to the caller
                                            // as Item3.
                                            effectiveNum = effectiveNum - tempTotalOrderNum;
                                            item.Quantity = effectiveNum;
                                        }                                    
                                        #endregion
                                    }
                                    // The special price is floored at MinPrice in the same way as
                                    // in the other branches.
                                    if (specialPrice < item.MinPrice)
                                    {
                                        specialPrice = item.MinPrice;
                                    }
                                    // A record is added only if the floored special price is below
                                    // SalePrice. The branch sets isEffect but never effectOrder,
                                    // even when it has shortened the line.
                                    if (specialPrice < item.SalePrice)
                                    {
                                        var promotionItem = PromotionBusiness.NewPromotion(item, PromotionType.Special);
                                        promotionItem.Enabled = enable;
                                        promotionItem.PromotionId = promotionId;
                                        promotionItem.PromotionMode = ticket.Mode;
                                        promotionItem.ScopeType = ticket.ScopeType;
                                        promotionItem.PromotionSn = ticket.Sn;
                                        promotionItem.PromotionPlan = ticket.Type;
                                        promotionItem.BargainPrice = specialPrice;
                                        promotionItem.ScheduleId = ticket.ScheduleId;
                                        promotionItem.ScheduleSn = ticket.ScheduleSn;
                                        promotionItem.Reason = "直接特价";
                                        attendPromotions.Add(promotionItem);
                                        isEffect = true;
                                    }
                                }
                                break;
                            }
                        case "cab_d_m_zjzk":                                                    //混合满足直接折
                            {
                                // The mixed plan needs two things: a category entry that accepts
                                // the current item, and at least one brand entry. Missing either
                                // skips the plan.
                                var category = categorys?.FirstOrDefault(OrderBusiness.Instance.CategoryConditionHandler(item));
                                if (category == null || brands == null || brands.Count == 0)
                                {
                                    break;
                                }
                                // Only brand entries tied to the matched category are considered,
                                // and the first that accepts the item wins. For example, an item
                                // matching category A gets a discount only from a brand entry
                                // listed under A, even if the same brand appears under another
                                // category.
                                var brand = brands.FindAll(x => x.CategoryId == category.CategoryId)?.FirstOrDefault(OrderBusiness.Instance.BrandConditionHandler(item));
                                if (brand == null)
                                {
                                    break;
                                }
                                // The discount comes from the matched brand entry, not from the
                                // category entry.
                                decimal price = DecimalUtils.ToRound(OrderBusiness.Convert2CalculateRate(brand.Discount) * item.SalePrice, 2);
                                if (price < item.MinPrice)
                                {
                                    price = item.MinPrice;
                                }
                                if (price < item.SalePrice)
                                {
                                    var promotionItem = PromotionBusiness.NewPromotion(item, PromotionType.Special);
                                    promotionItem.Enabled = true;
                                    promotionItem.PromotionId = promotionId;
                                    promotionItem.PromotionMode = ticket.Mode;
                                    promotionItem.ScopeType = ticket.ScopeType;
                                    promotionItem.PromotionSn = ticket.Sn;
                                    promotionItem.PromotionPlan = ticket.Type;
                                    promotionItem.BargainPrice = price;
                                    promotionItem.ScheduleId = ticket.ScheduleId;
                                    promotionItem.ScheduleSn = ticket.ScheduleSn;
                                    promotionItem.Reason = "直接折(混合)";
                                    attendPromotions.Add(promotionItem);
                                    isEffect = true;
                                }
                                break;
                            }
                        case "p_t_s_doubleprice"://商品偶数特价
                            {
                                // Each product entry below is handled on its own, so one plan can
                                // reprice several groups of lines.
                                if (products == null || products.Count == 0)
                                {
                                    //没有指定商品名称
                                    break;
                                }
                                foreach (var pro in products)
                                {
                                    List<OrderItem> items = new List<OrderItem>();
                                    // Lines are matched by exact SpecId equality here, not through
                                    // the product condition handler used by the other branches.
                                    var orderItems = order.Items.FindAll(x => x.SpecId == pro.SpecId);
                                    if (orderItems != null && orderItems.Count > 0)
                                    {
                                        // Sorting by ascending SalePrice makes the cheapest units
                                        // the ones that get the special price.
                                        orderItems = orderItems.OrderBy(x => x.SalePrice).ToList();
                                        var totalQuantity = orderItems.Sum(x => x.Quantity);
                                        var bargainPrice = pro.SpecialPrice;
                                        if (Math.Floor(totalQuantity / 2) > 0)//判断是否购买两件
                                        {
                                            // Half the units, rounded down, get the special price.
                                            // A total of 5 gives 2 and a total of 4 gives 2. A
                                            // total below 2, such as 1.5, gives 0 and falls to the
                                            // clearing branch.
                                            decimal counts = Math.Floor(totalQuantity / 2);

                                            //取列表第一项 减去 数量（累加）
                                            OrderItem fItem = orderItems.First();
                                            // If the cheapest line holds exactly the number of
                                            // units to discount, it is used whole and no split is
                                            // needed.
                                            if (fItem.Quantity == counts)
                                            {
                                                items.Add(fItem);
                                            }
                                            else if (fItem.Quantity > counts)
                                            {
                                                // The cheapest line keeps its extra units at the
                                                // regular price. The discounted units are moved onto
                                                // a newly generated line, so the line count of the
                                                // order grows.
                                                fItem.Quantity = fItem.Quantity - counts;

                                                //商品分单
                                                ProductExt productExt = fItem.ProductExt;
                                                OrderItem orderItem = OrderBusiness.Instance.NewOrderItem(order, productExt, OrderItemJoinType.BySplitPolicy);
                                                orderItem.Quantity = counts;
                                                Tuple<bool, string, List<OrderItem>> generateResult = OrderBusiness.Instance.GenerateOrderItem(order, productExt, orderItem, false);
                                                // Each generated line is calculated, appended to
                                                // order.Items and targeted. The whole order is then
                                                // recalculated. If generation reports failure, items
                                                // stays empty and the pricing block below is
                                                // skipped.
                                                if (generateResult.Item1)
                                                {
                                                    foreach (var result in generateResult.Item3)
                                                    {
                                                        OrderBusiness.Calculate(result, false);
                                                        order.Items.Add(result);
                                                        items.Add(result);
                                                    }
                                                    //计算促销或折扣
                                                    OrderBusiness.Calculate(order);
                                                }
                                            }
                                            else
                                            {
                                                // The cheapest line holds fewer units than needed,
                                                // so lines are consumed in price order. For example,
                                                // lines of 1 and 3 units (total 4, counts 2) take
                                                // the first line whole, leaving 1, then split 1 unit
                                                // off the second line.
                                                for (int i = 0; i < orderItems.Count; i++)
                                                {
                                                    var itemQty = orderItems[i].Quantity;
                                                    if (itemQty < counts)
                                                    {
                                                        // A line smaller than what is still needed is taken
                                                        // whole, and the remaining count shrinks by its
                                                        // quantity.
                                                        counts = counts - itemQty;
                                                        items.Add(orderItems[i]);
                                                    }
                                                    else if (itemQty == counts)
                                                    {
                                                        items.Add(orderItems[i]);
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        // The line that overshoots gives up exactly the
                                                        // remaining units to a new split line, which gets
                                                        // the special price, and the loop stops.
                                                        orderItems[i].Quantity = orderItems[i].Quantity - counts;

                                                        //商品分单
                                                        var orderItem = orderItems[i];
                                                        ProductExt productExt = orderItem.ProductExt;
                                                        OrderItem orderItemQty = OrderBusiness.Instance.NewOrderItem(order, productExt, OrderItemJoinType.BySplitPolicy);
                                                        orderItemQty.Quantity = counts;
                                                        Tuple<bool, string, List<OrderItem>> generateResult = OrderBusiness.Instance.GenerateOrderItem(order, productExt, orderItemQty, false);
                                                        // If the split fails, the loop stops. Lines already
                                                        // consumed stay in items and are still priced below.
                                                        if (!generateResult.Item1)
                                                        {
                                                            break;
                                                        }
                                                        foreach (var result in generateResult.Item3)
                                                        {
                                                            OrderBusiness.Calculate(result, false);
                                                            order.Items.Add(result);
                                                            items.Add(result);
                                                        }
                                                        //计算促销或折扣
                                                        OrderBusiness.Calculate(order);
                                                        break;
                                                    }
                                                }
                                            }

                                            // The pricing block runs only when at least one line
                                            // was chosen.
                                            if (items != null && items.Count > 0)
                                            {
                                                #region 偶数特价
                                                // Special records are cleared on every line of the
                                                // group as it stood before splitting. Newly
                                                // generated lines are not in this list and are
                                                // handled by the loop over items.
                                                foreach (var result in orderItems)
                                                {
                                                    if (result.AttendPromotions != null && result.AttendPromotions.Count > 0)
                                                    {
                                                        result.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Special);
                                                    }
                                                    if (result.Promotions != null && result.Promotions.Count > 0)
                                                    {
                                                        result.Promotions.RemoveAll(x => x.PromotionType == PromotionType.Special);
                                                    }
                                                }
                                                // Only the chosen lines receive the special. Units
                                                // outside them are left at their regular price after
                                                // the clearing above.
                                                foreach (var it in items)
                                                {
                                                    if (it.AttendPromotions == null)
                                                    {
                                                        it.AttendPromotions = new List<PromotionItem>();
                                                    }
                                                    //优惠后价格低于时更新
                                                    it.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Special);

                                                    // The entry's SpecialPrice is floored at each chosen
                                                    // line's own MinPrice and kept only if it is below
                                                    // that line's SalePrice.
                                                    var price = bargainPrice;
                                                    if (price < it.MinPrice)
                                                    {
                                                        price = it.MinPrice;
                                                    }
                                                    if (price < it.SalePrice)
                                                    {
                                                        var promotionItem = PromotionBusiness.NewPromotion(it, PromotionType.Special);
                                                        promotionItem.Enabled = true;
                                                        promotionItem.PromotionId = promotionId;
                                                        promotionItem.PromotionMode = ticket.Mode;
                                                        promotionItem.ScopeType = ticket.ScopeType;
                                                        promotionItem.PromotionSn = ticket.Sn;
                                                        promotionItem.PromotionPlan = ticket.Type;
                                                        promotionItem.BargainPrice = price;
                                                        promotionItem.ScheduleId = ticket.ScheduleId;
                                                        promotionItem.ScheduleSn = ticket.ScheduleSn;
                                                        promotionItem.Reason = "偶数特价";
                                                        // As in the tier branch, the current item's record
                                                        // goes into the local list because
                                                        // item.AttendPromotions is overwritten at the end.
                                                        if (it.Id == item.Id)
                                                        {
                                                            attendPromotions.Add(promotionItem);
                                                        }
                                                        else
                                                        {
                                                            it.AttendPromotions.Add(promotionItem);
                                                        }
                                                    }
                                                }
                                                // The whole order is recalculated once the records
                                                // for this product entry are written.
                                                OrderBusiness.Calculate(order);
                                                #endregion
                                            }
                                        }
                                        else
                                        {
                                            // With fewer than two units in the group, Special
                                            // records are removed from all its lines. A pair
                                            // special already given is therefore withdrawn when a
                                            // unit is taken off.
                                            foreach (var result in orderItems)
                                            {
                                                if (result.AttendPromotions != null && result.AttendPromotions.Count > 0)
                                                {
                                                    result.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Special);
                                                }
                                                if (result.Promotions != null && result.Promotions.Count > 0)
                                                {
                                                    result.Promotions.RemoveAll(x => x.PromotionType == PromotionType.Special);
                                                }
                                            }
                                        }
                                    }
                                }
                                // Both flags are set whenever the plan lists products, whether or
                                // not any line in the order matched.
                                isEffect = true;
                                effectOrder = true;
                                break;
                            }
                        case "c_t_s_doubleprice"://分类偶数特价
                            {
                                // The category version works like the product one, but it groups
                                // lines by CategoryId and takes its price from the category
                                // entry's Price.
                                if (categorys == null || categorys.Count == 0)
                                {
                                    //没有指定分类
                                    break;
                                }
                                foreach (var cate in categorys)
                                {
                                    List<OrderItem> items = new List<OrderItem>();
                                    // Lines are grouped by exact CategoryId equality, so a line is
                                    // priced under each listed category whose id it carries.
                                    var orderItems = order.Items.FindAll(x => x.CategoryId == cate.CategoryId);//同个分类下商品
                                    if (orderItems != null && orderItems.Count > 0)
                                    {
                                        orderItems = orderItems.OrderBy(x => x.SalePrice).ToList();
                                        var totalQuantity = orderItems.Sum(x => x.Quantity);
                                        // The price for the discounted half comes from the
                                        // category entry's Price, not from a product special
                                        // price.
                                        var bargainPrice = cate.Price;
                                        if (Math.Floor(totalQuantity / 2) > 0)//判断是否购买两件
                                        {
                                            // As before, floor(total / 2) units get the special
                                            // price. For example, 3 units across two lines give 1.
                                            decimal counts = Math.Floor(totalQuantity / 2);

                                            //取列表第一项 减去 数量（累加）
                                            OrderItem fItem = orderItems.First();
                                            if (fItem.Quantity == counts)
                                            {
                                                items.Add(fItem);
                                            }
                                            else if (fItem.Quantity > counts)
                                            {
                                                // The cheapest line is reduced, and the discounted
                                                // units move to a generated split line that is added
                                                // to the order and recalculated.
                                                fItem.Quantity = fItem.Quantity - counts;

                                                //商品分单
                                                ProductExt productExt = fItem.ProductExt;
                                                OrderItem orderItem = OrderBusiness.Instance.NewOrderItem(order, productExt, OrderItemJoinType.BySplitPolicy);
                                                orderItem.Quantity = counts;
                                                Tuple<bool, string, List<OrderItem>> generateResult = OrderBusiness.Instance.GenerateOrderItem(order, productExt, orderItem, false);
                                                if (generateResult.Item1)
                                                {
                                                    foreach (var result in generateResult.Item3)
                                                    {
                                                        OrderBusiness.Calculate(result, false);
                                                        order.Items.Add(result);
                                                        items.Add(result);
                                                    }
                                                    //计算促销或折扣
                                                    OrderBusiness.Calculate(order);
                                                }
                                            }
                                            else
                                            {
                                                // Lines are consumed in ascending price order until
                                                // the discounted count is covered, with a split on
                                                // the line that overshoots.
                                                for (int i = 0; i < orderItems.Count; i++)
                                                {
                                                    var itemQty = orderItems[i].Quantity;
                                                    if (itemQty < counts)
                                                    {
                                                        counts = counts - itemQty;
                                                        items.Add(orderItems[i]);
                                                    }
                                                    else if (itemQty == counts)
                                                    {
                                                        items.Add(orderItems[i]);
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        orderItems[i].Quantity = orderItems[i].Quantity - counts;

                                                        //商品分单
                                                        var orderItem = orderItems[i];
                                                        ProductExt productExt = orderItem.ProductExt;
                                                        OrderItem orderItemQty = OrderBusiness.Instance.NewOrderItem(order, productExt, OrderItemJoinType.BySplitPolicy);
                                                        orderItemQty.Quantity = counts;
                                                        Tuple<bool, string, List<OrderItem>> generateResult = OrderBusiness.Instance.GenerateOrderItem(order, productExt, orderItemQty, false);
                                                        if (!generateResult.Item1)
                                                        {
                                                            break;
                                                        }
                                                        foreach (var result in generateResult.Item3)
                                                        {
                                                            OrderBusiness.Calculate(result, false);
                                                            order.Items.Add(result);
                                                            items.Add(result);
                                                        }
                                                        //计算促销或折扣
                                                        OrderBusiness.Calculate(order);
                                                        break;
                                                    }
                                                }
                                            }

                                            // Pricing runs only when lines were chosen. Old
                                            // Special records are cleared on the whole pre-split
                                            // group first.
                                            if (items != null && items.Count > 0)
                                            {
                                                #region 原偶数逻辑
                                                foreach (var result in orderItems)
                                                {
                                                    if (result.AttendPromotions != null && result.AttendPromotions.Count > 0)
                                                    {
                                                        result.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Special);
                                                    }
                                                    if (result.Promotions != null && result.Promotions.Count > 0)
                                                    {
                                                        result.Promotions.RemoveAll(x => x.PromotionType == PromotionType.Special);
                                                    }
                                                }
                                                foreach (var it in items)
                                                {
                                                    if (it.AttendPromotions == null)
                                                    {
                                                        it.AttendPromotions = new List<PromotionItem>();
                                                    }
                                                    //优惠后价格低于时更新
                                                    it.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Special);

                                                    var price = bargainPrice;
                                                    if (price < it.MinPrice)
                                                    {
                                                        price = it.MinPrice;
                                                    }
                                                    if (price < it.SalePrice)
                                                    {
                                                        var promotionItem = PromotionBusiness.NewPromotion(it, PromotionType.Special);
                                                        promotionItem.Enabled = true;
                                                        promotionItem.PromotionId = promotionId;
                                                        promotionItem.PromotionMode = ticket.Mode;
                                                        promotionItem.ScopeType = ticket.ScopeType;
                                                        promotionItem.PromotionSn = ticket.Sn;
                                                        promotionItem.PromotionPlan = ticket.Type;
                                                        promotionItem.BargainPrice = price;
                                                        promotionItem.ScheduleId = ticket.ScheduleId;
                                                        promotionItem.ScheduleSn = ticket.ScheduleSn;
                                                        promotionItem.Reason = "偶数特价";
                                                        if (it.Id == item.Id)
                                                        {
                                                            attendPromotions.Add(promotionItem);
                                                        }
                                                        else
                                                        {
                                                            it.AttendPromotions.Add(promotionItem);
                                                        }
                                                    }
                                                }
                                                // The order is recalculated after each category
                                                // group is priced.
                                                OrderBusiness.Calculate(order);
                                                #endregion
                                            }
                                        }
                                        else
                                        {
                                            // A category group with fewer than two units loses its
                                            // Special records on both lists.
                                            foreach (var result in orderItems)
                                            {
                                                if (result.AttendPromotions != null && result.AttendPromotions.Count > 0)
                                                {
                                                    result.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Special);
                                                }
                                                if (result.Promotions != null && result.Promotions.Count > 0)
                                                {
                                                    result.Promotions.RemoveAll(x => x.PromotionType == PromotionType.Special);
                                                }
                                            }
                                        }
                                    }                                
                                }
                                // The flags are set whenever the plan lists categories, matched or
                                // not.
                                isEffect = true;
                                effectOrder = true;
                                break;
                            }
                        case "b_t_s_doubleprice"://品牌偶数特价
                            {
                                // The brand version groups lines by BrandId and prices the cheaper
                                // half at the brand entry's Price, following the same steps as the
                                // product and category versions.
                                if (brands == null || brands.Count == 0)
                                {
                                    //没有指定品牌
                                    break;
                                }
                                foreach (var brand in brands)
                                {
                                    List<OrderItem> items = new List<OrderItem>();
                                    // Lines are matched by exact BrandId equality against each
                                    // brand entry in turn.
                                    var orderItems = order.Items.FindAll(x => x.BrandId == brand.BrandId);//同个品牌下商品
                                    if (orderItems != null && orderItems.Count > 0)
                                    {
                                        orderItems = orderItems.OrderBy(x => x.SalePrice).ToList();
                                        var totalQuantity = orderItems.Sum(x => x.Quantity);
                                        var bargainPrice = brand.Price;
                                        if (Math.Floor(totalQuantity / 2) > 0)//判断是否购买两件
                                        {
                                            // floor(total / 2) units get the brand price. For
                                            // example, 7 units give 3.
                                            decimal counts = Math.Floor(totalQuantity / 2);

                                            //取列表第一项 减去 数量（累加）
                                            OrderItem fItem = orderItems.First();
                                            if (fItem.Quantity == counts)
                                            {
                                                items.Add(fItem);
                                            }
                                            else if (fItem.Quantity > counts)
                                            {
                                                // The cheapest line gives up the discounted units to
                                                // a generated split line, which is added to the
                                                // order and recalculated.
                                                fItem.Quantity = fItem.Quantity - counts;

                                                //商品分单
                                                ProductExt productExt = fItem.ProductExt;
                                                OrderItem orderItem = OrderBusiness.Instance.NewOrderItem(order, productExt, OrderItemJoinType.BySplitPolicy);
                                                orderItem.Quantity = counts;
                                                Tuple<bool, string, List<OrderItem>> generateResult = OrderBusiness.Instance.GenerateOrderItem(order, productExt, orderItem, false);
                                                if (generateResult.Item1)
                                                {
                                                    foreach (var result in generateResult.Item3)
                                                    {
                                                        OrderBusiness.Calculate(result, false);
                                                        order.Items.Add(result);
                                                        items.Add(result);
                                                    }
                                                    //计算促销或折扣
                                                    OrderBusiness.Calculate(order);
                                                }
                                            }
                                            else
                                            {
                                                // Lines are walked in ascending price order,
                                                // consuming whole lines and splitting the one that
                                                // overshoots the remaining count.
                                                for (int i = 0; i < orderItems.Count; i++)
                                                {
                                                    var itemQty = orderItems[i].Quantity;
                                                    if (itemQty < counts)
                                                    {
                                                        counts = counts - itemQty;
                                                        items.Add(orderItems[i]);
                                                    }
                                                    else if (itemQty == counts)
                                                    {
                                                        items.Add(orderItems[i]);
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        orderItems[i].Quantity = orderItems[i].Quantity - counts;

                                                        //商品分单
                                                        var orderItem = orderItems[i];
                                                        ProductExt productExt = orderItem.ProductExt;
                                                        OrderItem orderItemQty = OrderBusiness.Instance.NewOrderItem(order, productExt, OrderItemJoinType.BySplitPolicy);
                                                        orderItemQty.Quantity = counts;
                                                        Tuple<bool, string, List<OrderItem>> generateResult = OrderBusiness.Instance.GenerateOrderItem(order, productExt, orderItemQty, false);
                                                        if (!generateResult.Item1)
                                                        {
                                                            break;
                                                        }
                                                        foreach (var result in generateResult.Item3)
                                                        {
                                                            OrderBusiness.Calculate(result, false);
                                                            order.Items.Add(result);
                                                            items.Add(result);
                                                        }
                                                        //计算促销或折扣
                                                        OrderBusiness.Calculate(order);
                                                        break;
                                                    }
                                                }
                                            }

                                            // Pricing runs only when lines were chosen, after
                                            // clearing old Special records on the whole brand
                                            // group.
                                            if (items != null && items.Count > 0)
                                            {
                                                #region
                                                foreach (var result in orderItems)
                                                {
                                                    if (result.AttendPromotions != null && result.AttendPromotions.Count > 0)
                                                    {
                                                        result.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Special);
                                                    }
                                                    if (result.Promotions != null && result.Promotions.Count > 0)
                                                    {
                                                        result.Promotions.RemoveAll(x => x.PromotionType == PromotionType.Special);
                                                    }
                                                }
                                                foreach (var it in items)
                                                {
                                                    if (it.AttendPromotions == null)
                                                    {
                                                        it.AttendPromotions = new List<PromotionItem>();
                                                    }
                                                    //优惠后价格低于时更新
                                                    it.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Special);

                                                    var price = bargainPrice;
                                                    if (price < it.MinPrice)
                                                    {
                                                        price = it.MinPrice;
                                                    }
                                                    if (price < it.SalePrice)
                                                    {
                                                        var promotionItem = PromotionBusiness.NewPromotion(it, PromotionType.Special);
                                                        promotionItem.Enabled = true;
                                                        promotionItem.PromotionId = promotionId;
                                                        promotionItem.PromotionMode = ticket.Mode;
                                                        promotionItem.ScopeType = ticket.ScopeType;
                                                        promotionItem.PromotionSn = ticket.Sn;
                                                        promotionItem.PromotionPlan = ticket.Type;
                                                        promotionItem.BargainPrice = price;
                                                        promotionItem.ScheduleId = ticket.ScheduleId;
                                                        promotionItem.ScheduleSn = ticket.ScheduleSn;
                                                        promotionItem.Reason = "偶数特价";
                                                        if (it.Id == item.Id)
                                                        {
                                                            attendPromotions.Add(promotionItem);
                                                        }
                                                        else
                                                        {
                                                            it.AttendPromotions.Add(promotionItem);
                                                        }
                                                    }
                                                }
                                                // The order is recalculated after each brand group
                                                // is priced.
                                                OrderBusiness.Calculate(order);
                                                #endregion
                                            }
                                        }
                                        else
                                        {
                                            // A brand group with fewer than two units loses its
                                            // Special records on both lists.
                                            foreach (var result in orderItems)
                                            {
                                                if (result.AttendPromotions != null && result.AttendPromotions.Count > 0)
                                                {
                                                    result.AttendPromotions.RemoveAll(x => x.PromotionType == PromotionType.Special);
                                                }
                                                if (result.Promotions != null && result.Promotions.Count > 0)
                                                {
                                                    result.Promotions.RemoveAll(x => x.PromotionType == PromotionType.Special);
                                                }
                                            }
                                        }
                                    }                                
                                }
                                // The flags are set whenever the plan lists brands, matched or
                                // not.
                                isEffect = true;
                                effectOrder = true;
                                break;
                            }

                    }
                }
                // The elapsed time covers plan loading, the duplicate removal and every branch,
                // including any awaited lookup.
                LogUtil.Info($"Calculate 耗时2：{sw.ElapsedMilliseconds}");

                // The whole AttendPromotions list of the current item is replaced, not just its
                // Special records. If no plan produced a record for it, it becomes an empty list.
                item.AttendPromotions = attendPromotions;
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. item.AttendPromotions is then not
                // replaced, while changes already made to other lines, quantities and splits
                // remain in the order.
                LogUtil.Error(ex, "单品促销引擎异常");
            }
            LogUtil.Info($"Calculate 耗时3：{sw.ElapsedMilliseconds}");
            // The flags and effectiveNum are returned as they stood when the loop ended or the
            // exception was caught.
            return new Tuple<bool, bool, decimal>(isEffect, effectOrder, effectiveNum);
        }
    }
}
