/*
 * Converts takeout and group-buy orders into local OrderObject records, then completes, audits and
 * stores them. Each ConvertToOrder overload copies the source fields, looks up the member through
 * MemberApi, renumbers the accepted pay records and rebuilds every item from the cached product
 * catalog through OrderItemSetValue. The two finish methods expand suit products into binding
 * rows, set the final status and call SaveOrderObject, which stamps finish data through
 * SaveOrderDecorate and inserts the order and its child rows in one ExecuteForTran callback. The
 * instance list settSaleItems links SaveOrderDecorate to the finally block of SaveOrderObject.
 * Only takeout orders are printed, on a background task after a successful save.
 */
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using SQLite;
using System.Diagnostics;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// Instance methods (the finish methods, saving and printing) share the settSaleItems field.
    /// The conversion, audit and binding helpers are static and keep no state between calls.
    /// ExecuteForTran is called unqualified and is not declared here, so it comes from
    /// BaseBusiness.
    /// </summary>
    public class TakeoutOrderBusiness : BaseBusiness
    {
        /// <summary>
        /// Holds the items whose empty SalesCode was filled from the order-level code during
        /// SaveOrderDecorate. SaveOrderObject blanks those codes again after saving and then
        /// empties the list, so it only holds items from the save in progress.
        /// </summary>
        private List<OrderItem> settSaleItems = new List<OrderItem>();

        /// <summary>
        /// Returns (success, message, order). On success the message is empty and the order is
        /// filled. On any caught exception the result is false, the tips text with a suffix, and a
        /// null order. Unlike the group-buy overload, there is no up-front validation, so a null
        /// Pays or Items list reaches the loops below and ends in the catch.
        /// </summary>
        public static async Task<Tuple<bool, string, OrderObject>> ConvertToOrder(TakeoutOrder takeoutOrder)
        {
            // The prefix used in every log line and in the failure message of this conversion.
            var tips = "外卖订单转订单";
            // The initializer copies the takeout fields one by one. The result is then passed to
            // CopyFrom, and the later assignments overwrite several of these values again.
            OrderObject newOrder = new OrderObject()
            {
                AddPoint = takeoutOrder.AddPoint,
                AftAmount = takeoutOrder.AftAmount,
                AftPoint = takeoutOrder.AftPoint,
                Amount = takeoutOrder.Amount,
                AttendPromotions = takeoutOrder.AttendPromotions,
                CardFaceNo = takeoutOrder.CardFaceNo,
                ChangeAmount = takeoutOrder.ChangeAmount,
                CreateDate = takeoutOrder.CreateDate,
                CreateUser = takeoutOrder.CreateUser,
                DeviceName = takeoutOrder.DeviceName,
                DiscountAmount = takeoutOrder.DiscountAmount,
                DiscountRate = takeoutOrder.DiscountRate,
                Ext1 = takeoutOrder.Ext1,
                Ext2 = takeoutOrder.Ext2,
                Ext3 = takeoutOrder.Ext3,
                FinishDate = takeoutOrder.FinishDate,
                FreightAmount = takeoutOrder.FreightAmount,
                Id = takeoutOrder.Id,
                InvoicedAmount = takeoutOrder.InvoicedAmount,
                IpAddress = takeoutOrder.IpAddress,
                IsMember = takeoutOrder.IsMember,
                IsPlus = takeoutOrder.IsPlus,
                ItemCount = takeoutOrder.ItemCount,
                Items = takeoutOrder.Items,
                MacAddress = takeoutOrder.MacAddress,
                MalingAmount = takeoutOrder.MalingAmount,
                Member = takeoutOrder.Member,
                MemberId = takeoutOrder.MemberId,
                MemberMobileNo = takeoutOrder.MemberMobileNo,
                MemberName = takeoutOrder.MemberName,
                MemberNo = takeoutOrder.MemberNo,
                ModifyDate = takeoutOrder.ModifyDate,
                ModifyUser = takeoutOrder.ModifyUser,
                OrderNo = takeoutOrder.OrderNo,
                OrderSource = takeoutOrder.OrderSource,
                OrgTradeNo = takeoutOrder.OrgTradeNo,
                OverAmount = takeoutOrder.OverAmount,
                PaidAmount = takeoutOrder.PaidAmount,
                PayCount = takeoutOrder.PayCount,
                PaymentStatus = takeoutOrder.PaymentStatus,
                Pays = takeoutOrder.Pays,
                People = takeoutOrder.People,
                PosNo = takeoutOrder.PosNo,
                PostWay = takeoutOrder.PostWay,
                PrePoint = takeoutOrder.PrePoint,
                PrintStatus = takeoutOrder.PrintStatus,
                PrintTimes = takeoutOrder.PrintTimes,
                Promotions = takeoutOrder.Promotions,
                ReceivableAmount = takeoutOrder.ReceivableAmount,
                ReceivedAmount = takeoutOrder.ReceivedAmount,
                RefundCause = takeoutOrder.RefundCause,
                RefundPoint = takeoutOrder.RefundPoint,
                Remark = takeoutOrder.Remark,
                SaleDate = takeoutOrder.SaleDate,
                SalesCode = takeoutOrder.SalesCode,
                SalesName = takeoutOrder.SalesName,
                ShiftId = takeoutOrder.ShiftId,
                ShiftName = takeoutOrder.ShiftName,
                ShiftNo = takeoutOrder.ShiftNo,
                StoreId = takeoutOrder.StoreId,
                StoreName = takeoutOrder.StoreName,
                StoreNo = takeoutOrder.StoreNo,
                TableName = takeoutOrder.TableName,
                TableNo = takeoutOrder.TableNo,
                TenantId = takeoutOrder.TenantId,
                TotalQuantity = takeoutOrder.TotalQuantity,
                TradeNo = takeoutOrder.TradeNo,
                Weather = takeoutOrder.Weather,
                Weeker = takeoutOrder.Weeker,
                WorkerName = takeoutOrder.WorkerName,
                WorkerNo = takeoutOrder.WorkerNo,
            };
            // Any exception in this block is logged and the conversion is reported as failed.
            try
            {
                // The object returned by CopyFrom replaces newOrder. OrderObjectSetValue runs
                // next, and every assignment after it runs later, so those values win over
                // anything it sets. Keep new overrides below that call.
                newOrder = ObjectCopyUtil.CopyFrom<TakeoutOrder, OrderObject>(takeoutOrder, newOrder);
                // 订单转换前首先设置订单附属字段
                OrderBusiness.Instance.OrderObjectSetValue(newOrder);
                // 重新赋值特殊处理字段
                newOrder.OrderSource = OrderSource.Wecaht;
                // The status is Finished whatever the source status was. TakeoutOrderFinished may
                // later change it to Finished2 for returns.
                newOrder.OrderStatus = OrderStatus.Finished;
                newOrder.Remark = takeoutOrder.Remark;
                // 设置会员
                var memberKey = string.Empty;
                // The member lookup key is chosen by priority: a non-empty MemberId uses the key
                // "mebId". Otherwise a non-empty mobile number uses "mobile". If neither is set,
                // both strings stay empty and no lookup happens.
                var memberKeyValue = string.Empty;
                if (!string.IsNullOrEmpty(takeoutOrder.MemberId))
                {
                    memberKey = "mebId";
                    memberKeyValue = takeoutOrder.MemberId;
                }
                else if (!string.IsNullOrEmpty(takeoutOrder.MemberMobileNo))
                {
                    memberKey = "mobile";
                    memberKeyValue = takeoutOrder.MemberMobileNo;
                }
                // When no key was chosen, Member, IsMember and MemberId keep the values copied
                // from the takeout order.
                if (!string.IsNullOrEmpty(memberKey) && !string.IsNullOrEmpty(memberKeyValue))
                {
                    var memberApi = new MemberApi();
                    // The member lookup result is used without a null check. An empty result
                    // throws and the conversion is reported as failed.
                    var member = await memberApi.QueryMemberInfo(memberKey, memberKeyValue, false);
                    // This field is set to the fixed value 2 in both conversion paths.
                    member.JudgeCardType = 2;
                    if (!string.IsNullOrEmpty(member.MemberLevelNo))
                    {
                        // The member level is resolved locally from the level number. It is
                        // skipped when the member has no level number.
                        MemberLevel memberLevel = MemberBusiness.Instance.GetMemberLevel(member.MemberLevelNo);
                        member.MemberLevel = memberLevel;
                    }
                    if (member.CardList != null && member.CardList.Count > 0)
                    {
                        // The default card is the card whose CardNo equals the order's MemberNo,
                        // otherwise the first card. Example: with cards A and B and MemberNo B, B
                        // is chosen. With MemberNo C, A is chosen. With no cards, DefaultCard is
                        // not set.
                        var defaultCard = member.CardList.FirstOrDefault(x => x.CardNo.Equals(takeoutOrder.MemberNo));
                        if (defaultCard == null)
                        {
                            defaultCard = member.CardList[0];
                        }
                        member.DefaultCard = defaultCard;
                    }
                    newOrder.Member = member;
                    newOrder.IsMember = 1;
                    // MemberId is taken from the looked-up member. The group-buy path leaves the
                    // copied MemberId untouched.
                    newOrder.MemberId = member.Id;
                }
                newOrder.IsPlus = takeoutOrder.IsPlus;
                // The received amount is the source PaidAmount, not a sum of the converted pays.
                // TakeoutObjectCheck compares it with the pay total.
                newOrder.ReceivedAmount = takeoutOrder.PaidAmount;
                // 设置支付记录
                List<OrderPay> orderPays = new List<OrderPay>();
                // The pay number starts at 1 and grows only for pays that OrderPaySetValue
                // accepted, so rejected pays leave no gaps. Example: three pays with the second
                // rejected are numbered 1 and 2.
                int oederPayNo = 1;
                foreach (OrderPay pay in takeoutOrder.Pays)
                {
                    // 转换支付方式
                    var payData = OrderBusiness.Instance.OrderPaySetValue(pay, newOrder);
                    pay.PayTime = takeoutOrder.PayDate;
                    if (payData.Item1)
                    {
                        var orderPay = payData.Item3;
                        orderPay.OrderNo = oederPayNo;
                        orderPays.Add(orderPay);
                        oederPayNo++;
                    }
                }
                newOrder.Pays = orderPays;
                // Only pays flagged IncomeFlag 1 count toward RealPayAmount. Example: accepted
                // pays of 30 with flag 1 and 10 with flag 0 give 30.
                newOrder.RealPayAmount = newOrder.Pays.FindAll(x => x.IncomeFlag == 1).Sum(x => x.PaidAmount);
                // 设置商品
                var productExts = BusinessDataCache.Cache.ProductExts;
                List<OrderItem> orderItems = new List<OrderItem>();
                foreach (var orderItem in takeoutOrder.Items)
                {
                    // The product is looked up by ProductId in the cached catalog. A missing
                    // product is only logged. The item is still converted with a null product, so
                    // OrderItemSetValue fills none of the catalog fields.
                    var product = productExts.FirstOrDefault(x => orderItem.ProductId.Equals(x.Id));
                    if (product == null)
                    {
                        LogUtil.Error($"{tips} 商品[{orderItem.ProductName}]不存在");
                    }
                    ProductSpec specItem = null;
                    if (product != null)
                    {
                        // The spec is searched only inside a found product. A missing spec is
                        // logged and the item is kept.
                        specItem = product.SpecList.FirstOrDefault(x => orderItem.SpecId.Equals(x.Id));
                        if (specItem == null)
                        {
                            LogUtil.Error($"{tips}商品[{product.Name}]{orderItem.SpecName}不存在");
                        }
                    }
                    // The source prices are saved before OrderItemSetValue, because a matching
                    // catalog spec overwrites Price, SalePrice and VipPrice there. They are put
                    // back afterwards, so the order keeps the prices actually charged while the
                    // other catalog fields stay.
                    var oldPrice = orderItem.Price;
                    var oldSalePrice = orderItem.SalePrice;
                    var oldVipPrice = orderItem.VipPrice;
                    // 赋值商品基础属性
                    var orderItemNew = OrderItemSetValue(orderItem, newOrder, product);
                    orderItemNew.Price = oldPrice;
                    orderItemNew.SalePrice = oldSalePrice;
                    orderItemNew.VipPrice = oldVipPrice;
                    // DiscountPrice is reset to the charged price. In the group-buy path it keeps
                    // the catalog sale price that OrderItemSetValue set.
                    orderItemNew.DiscountPrice = oldPrice;
                    if (specItem != null)
                    {
                        // The cost and floor prices always come from the catalog spec when one
                        // matched. Without a match they keep whatever the source row carried.
                        orderItemNew.MinPrice = specItem.MinPrice;
                        orderItemNew.BatchPrice = specItem.BatchPrice;
                        orderItemNew.OtherPrice = specItem.OtherPrice;
                        orderItemNew.PurPrice = specItem.PurPrice;
                    }
                    // IsPlusPrice is 1 exactly when the source PriceType is 2, and 0 for every
                    // other value.
                    if (orderItem.PriceType == 2)
                    {
                        orderItemNew.IsPlusPrice = 1;
                    }
                    else
                    {
                        orderItemNew.IsPlusPrice = 0;
                    }
                    orderItemNew.ShareMemberId = orderItem.ShareMemberId;

                    // money is the charged price times the quantity. It is compared with SalePrice
                    // times Quantity to get the rate.
                    var money = oldPrice * orderItem.Quantity;
                    // 折扣=1-实收/（售价*数量）
                    orderItemNew.DiscountRate = 1 - (orderItemNew.Amount == 0 ? 0 : money / (orderItemNew.SalePrice * orderItemNew.Quantity));
                    // The rate is scaled by quantity. Continuing the example, 0.2 × 2 = 0.4.
                    orderItemNew.TotalDiscountRate = orderItemNew.DiscountRate * orderItemNew.Quantity;
                    // Items are added to newOrder.Items, the empty list that OrderObjectSetValue set
                    // above. The local orderItems list stays unused.
                    newOrder.Items.Add(orderItemNew);
                }
                // 设置促销
                if (takeoutOrder.Promotions != null && takeoutOrder.Promotions.Count > 0)
                {
                    // Promotions are replaced only when the source has at least one. Otherwise the
                    // list set earlier stays.
                    newOrder.Promotions = takeoutOrder.Promotions;
                }
                // Points and AftAmount are copied back last, so nothing run above can leave other
                // values in them.
                newOrder.PrePoint = takeoutOrder.PrePoint;
                newOrder.AddPoint = takeoutOrder.AddPoint;
                newOrder.AftPoint = takeoutOrder.AftPoint;
                newOrder.AftAmount = takeoutOrder.AftAmount;
            }
            catch (Exception e)
            {
                LogUtil.Error(e, $"{tips}操作异常");
                return new Tuple<bool, string, OrderObject>(false, $"{tips}操作异常", null);
            }
            return new Tuple<bool, string, OrderObject>(true, "", newOrder);
        }

        /// <summary>
        /// Group-buy variant with the same return shape. It first rejects a null order, empty items
        /// or empty pays, each with its own message and no log entry. After that it follows the
        /// takeout path, but it looks the member up by mobile only, keeps the copied MemberId, sets
        /// no DiscountRate and no IsPlusPrice, and does not copy AftAmount back.
        /// </summary>
        public static async Task<Tuple<bool, string, OrderObject>> ConvertToOrder(GroupbyOrder groupbyOrder)
        {
            // The prefix for log lines and the failure message of this conversion.
            var tips = "拼团订单转本地订单";
            // Starts from an empty OrderObject, so only what CopyFrom and the assignments below
            // set is present.
            OrderObject newOrder = new OrderObject();
            try
            {
                // These guards sit inside the try but return directly, so their messages reach the
                // caller unchanged.
                if (groupbyOrder == null)
                {
                    return new Tuple<bool, string, OrderObject>(false, "拼团订单不能为空", null);
                }
                if (groupbyOrder.Items == null || groupbyOrder.Items.Count == 0)
                {
                    return new Tuple<bool, string, OrderObject>(false, "拼团订单明细不能为空", null);
                }
                if (groupbyOrder.Pays == null || groupbyOrder.Pays.Count == 0)
                {
                    return new Tuple<bool, string, OrderObject>(false, "拼团订单支付记录不能为空", null);
                }
                newOrder = ObjectCopyUtil.CopyFrom<GroupbyOrder, OrderObject>(groupbyOrder, newOrder);
                // 订单转换前首先设置订单附属字段
                OrderBusiness.Instance.OrderObjectSetValue(newOrder);
                // 重新赋值特殊处理字段
                newOrder.OrderSource = OrderSource.GroupBy;
                newOrder.OrderStatus = OrderStatus.Finished;
                newOrder.Remark = groupbyOrder.Remark;
                // 设置会员
                if (!string.IsNullOrEmpty(groupbyOrder.MemberMobileNo))
                {
                    var memberApi = new MemberApi();
                    // Only the mobile number is used as the lookup key. Without it no member is
                    // attached, and IsMember keeps its copied value.
                    var member = await memberApi.QueryMemberInfo("mobile", groupbyOrder.MemberMobileNo, false);
                    member.JudgeCardType = 2;
                    if (!string.IsNullOrEmpty(member.MemberLevelNo))
                    {
                        MemberLevel memberLevel = MemberBusiness.Instance.GetMemberLevel(member.MemberLevelNo);
                        member.MemberLevel = memberLevel;
                    }
                    if (member.CardList != null && member.CardList.Count > 0)
                    {
                        var defaultCard = member.CardList.FirstOrDefault(x => x.CardNo.Equals(groupbyOrder.MemberNo));
                        if (defaultCard == null)
                        {
                            defaultCard = member.CardList[0];
                        }
                        member.DefaultCard = defaultCard;
                    }
                    newOrder.Member = member;
                    newOrder.IsMember = 1;
                }
                // As in the takeout path, the received amount is the source PaidAmount.
                newOrder.ReceivedAmount = groupbyOrder.PaidAmount;
                // 设置支付记录
                List<OrderPay> orderPays = new List<OrderPay>();
                // Accepted pays are numbered from 1 with no gaps, in source order.
                int oederPayNo = 1;
                foreach (OrderPay pay in groupbyOrder.Pays)
                {
                    // 转换支付方式
                    var payData = OrderBusiness.Instance.OrderPaySetValue(pay, newOrder);
                    if (payData.Item1)
                    {
                        var orderPay = payData.Item3;
                        orderPay.OrderNo = oederPayNo;
                        orderPays.Add(orderPay);
                        oederPayNo++;
                    }
                }
                newOrder.Pays = orderPays;
                // Only pays with IncomeFlag 1 add to RealPayAmount.
                newOrder.RealPayAmount = newOrder.Pays.FindAll(x => x.IncomeFlag == 1).Sum(x => x.PaidAmount);
                // 设置商品
                var productExts = BusinessDataCache.Cache.ProductExts;
                List<OrderItem> orderItems = new List<OrderItem>();
                foreach (var orderItem in groupbyOrder.Items)
                {
                    // A product missing from the cache is logged, and the row is still built
                    // without catalog data.
                    var product = productExts.FirstOrDefault(x => orderItem.ProductId.Equals(x.Id));
                    if (product == null)
                    {
                        LogUtil.Error($"{tips} 商品[{orderItem.ProductName}]不存在");
                    }
                    ProductSpec specItem = null;
                    if (product != null)
                    {
                        specItem = product.SpecList.FirstOrDefault(x => orderItem.SpecId.Equals(x.Id));
                        if (specItem == null)
                        {
                            LogUtil.Error($"{tips}商品[{product.Name}]{orderItem.SpecName}不存在");
                        }
                    }
                    // The source prices are saved and restored around OrderItemSetValue.
                    // DiscountPrice is not restored, so it ends as the catalog sale price when a
                    // spec matched, and as the source Price otherwise.
                    var oldPrice = orderItem.Price;
                    var oldSalePrice = orderItem.SalePrice;
                    var oldVipPrice = orderItem.VipPrice;
                    // 赋值商品基础属性
                    var orderItemNew = OrderItemSetValue(orderItem, newOrder, product);
                    orderItemNew.Price = oldPrice;
                    orderItemNew.SalePrice = oldSalePrice;
                    orderItemNew.VipPrice = oldVipPrice;
                    // The cost and floor prices come from the matched spec only.
                    if (specItem != null)
                    {
                        orderItemNew.MinPrice = specItem.MinPrice;
                        orderItemNew.BatchPrice = specItem.BatchPrice;
                        orderItemNew.OtherPrice = specItem.OtherPrice;
                        orderItemNew.PurPrice = specItem.PurPrice;
                    }
                    // OrderItemSetValue numbers each row from the current Items count, so adding
                    // rows one at a time gives numbers 1, 2, 3 in source order.
                    newOrder.Items.Add(orderItemNew);
                }
                // 设置促销
                if (groupbyOrder.Promotions != null && groupbyOrder.Promotions.Count > 0)
                {
                    // Promotions are taken only when the group-buy order has some.
                    newOrder.Promotions = groupbyOrder.Promotions;
                }
                // Points are copied back after the item and pay work.
                newOrder.PrePoint = groupbyOrder.PrePoint;
                newOrder.AddPoint = groupbyOrder.AddPoint;
                newOrder.AftPoint = groupbyOrder.AftPoint;
            }
            catch (Exception e)
            {
                LogUtil.Error(e, $"{tips}操作异常");
                return new Tuple<bool, string, OrderObject>(false, $"{tips}操作异常", null);
            }
            return new Tuple<bool, string, OrderObject>(true, "", newOrder);
        }

        /// <summary>
        /// 构造订单商品明细
        /// </summary>
        /// <param name="row"></param>
        /// <param name="orderObject"></param>
        /// <param name="product"></param>
        /// <returns></returns>
        private static OrderItem OrderItemSetValue(OrderItem row, OrderObject orderObject, ProductExt product)
        {
            // 商品部分
            row.Id = SnowFlakeUtil.GetIdStr();
            // The row passed in is changed in place and returned, so the caller's source item
            // object becomes the order item. The fresh id assigned above replaces the source id,
            // and the order's Id and TradeNo link the row to its header.
            row.TenantId = BusinessConsts.TenantId;
            row.OrderId = orderObject.Id;
            row.TradeNo = orderObject.TradeNo;
            // The row number is the current item count plus one. It counts as 1 when Items is
            // null. Example: with two rows already added, the next row is numbered 3. This holds
            // only because callers add the row after this call.
            row.OrderNo = (orderObject.Items != null ? orderObject.Items.Count : 0) + 1;
            // DiscountPrice defaults to the incoming price. It is replaced by the spec sale price
            // when a spec matches below.
            row.DiscountPrice = row.Price;
            if (product != null)
            {
                row.ProductId = product.Id;
                row.BarCode = product.BarCode;
                row.SubNo = product.SubNo;
                row.ProductName = product.Name;
                row.ShortName = product.ShortName;
                // The spec is matched by SpecId within this product. Without a match none of the
                // spec prices below are written.
                var itemSpec = product.SpecList.FirstOrDefault(x => x.Id == row.SpecId);
                if (itemSpec != null)
                {
                    // With a matched spec, all catalog prices overwrite the row. Both callers
                    // restore Price, SalePrice and VipPrice afterwards.
                    row.Price = itemSpec.SalePrice;
                    row.SalePrice = itemSpec.SalePrice;
                    row.DiscountPrice = itemSpec.SalePrice;
                    row.VipPrice = itemSpec.VipPrice;
                    row.VipPrice2 = itemSpec.VipPrice2;
                    row.VipPrice3 = itemSpec.VipPrice3;
                    row.VipPrice4 = itemSpec.VipPrice4;
                    row.VipPrice5 = itemSpec.VipPrice5;
                    row.OtherPrice = itemSpec.OtherPrice;
                    row.PurPrice = itemSpec.PurPrice;
                    row.MinPrice = itemSpec.MinPrice;
                    row.BatchPrice = itemSpec.BatchPrice;
                    row.PostPrice = itemSpec.PostPrice;
                    row.SpecId = itemSpec.Id;
                    row.PurchaseSpec = itemSpec.PurchaseSpec;
                    row.SpecName = itemSpec.Specification;
                }
                // The category, unit, brand, supplier and flag fields are copied whenever the
                // product exists, even without a spec match.
                row.CategoryId = product.CategoryId;
                row.CategoryNo = product.CategoryNo;
                row.CategoryName = product.CategoryName;
                row.ProductUnitId = product.UnitId;
                row.ProductUnitName = product.UnitName;
                row.BrandId = product.BrandId;
                row.BrandName = product.BrandName;
                row.SupplierId = product.SupplierId;
                row.SupplierName = product.SupplierName;
                row.ProductType = product.Type;
                row.ForeDiscount = product.ForeDiscount;
                row.ForeBargain = product.ForeBargain;
                row.WeightFlag = product.WeightFlag;
                row.WeightWay = product.WeightWay;
                row.PointFlag = product.PointFlag;
                row.PointValue = product.PointValue;
                row.LabelPrintFlag = product.LabelPrintFlag;
                row.ForeGift = product.ForeGift;
                row.StockFlag = product.StockFlag;
                row.BatchStockFlag = product.BatchStockFlag;
                row.PromotionFlag = product.PromotionFlag;
                row.PurchaseTax = product.PurchaseTax;
                row.ManagerType = product.ManagerType;
                row.SaleTax = product.SaleTax;
                row.LyRate = product.LyRate;
            }
            // The creator is the current worker, and the creation time is when the conversion ran,
            // not the source order time.
            row.CreateUser = BusinessConsts.Worker.Name;
            row.CreateDate = DateTimeUtil.GetNowFormat();
            // 自有属性
            row.RowType = OrderRowType.Goods;
            row.PosNo = BusinessConsts.PosNo;
            row.CashierAction = orderObject.CashierAction;
            // Null child lists become empty lists, so later code can read Promotions.Count and sum
            // over it without a null check.
            if (row.Promotions == null)
            {
                row.Promotions = new List<PromotionItem>();
            }
            if (row.Flavors == null)
            {
                row.Flavors = new List<FlavorItem>();
            }
            if (row.ItemPayList == null)
            {
                row.ItemPayList = new List<OrderItemPay>();
            }
            // The catalog product stays attached to the row. AddBindingItems2Order reads
            // ProductExt.BindingList from it to build binding rows.
            row.ProductExt = product;
            return row;
        }

        /// <summary>
        /// 微店订单完成
        /// </summary>
        /// <param name="orderObject"></param>
        /// <returns></returns>
        public async Task<Tuple<bool, string>> TakeoutOrderFinished(OrderObject orderObject, TakeoutOrder takeoutOrder)
        {
            // Returns (success, message). A null order and then an order without pays are rejected
            // before anything is changed.
            if (orderObject == null)
            {
                return new Tuple<bool, string>(false, $"保存失败！微店订单不能为空");
            }
            if (orderObject.Pays.Count == 0)
            {
                return new Tuple<bool, string>(false, $"保存失败！微店订单没有支付记录");
            }
            // 将绑定商品补充到订单中
            AddBindingItems2Order(orderObject);
            // Each row's RealPayAmount is the sum of the ShareAmount of its item pays whose No
            // matches a cached pay type with IncomeFlag 1. Example: shares of 6 in cash (flag 1)
            // and 4 in a non-income type give 6. When the pay type cache is null, the values are
            // left as they were.
            foreach (var item in orderObject.Items)
            {
                var payModeList = BusinessDataCache.Cache.PayTypes;
                if (payModeList != null)
                {
                    item.RealPayAmount = item.ItemPayList.FindAll(x => payModeList.FirstOrDefault(y => y.No == x.No && y.IncomeFlag == 1) != null).Sum(x => x.ShareAmount);
                }
            }
            // Sales returns end as Finished2 and all other actions as Finished. This overrides the
            // Finished set during conversion.
            if (orderObject.CashierAction == CashierAction.RetailSalesReturn)
            {
                orderObject.OrderStatus = OrderStatus.Finished2;
            }
            else
            {
                orderObject.OrderStatus = OrderStatus.Finished;
            }
            // The payment status is set to NoPaying before saving.
            orderObject.PaymentStatus = OrderPaymentStatus.NoPaying;
            // SaveOrderObject returns true when an exception occurred, which is why the check
            // below is negated.
            var hasException = await SaveOrderObject(orderObject);
            // The ticket is printed only after a successful save. Printing runs in the background,
            // so success is returned without waiting for it.
            if (!hasException)
            {
                // 执行打印外卖小票
                DoPrintWxTakeoutOrderTicket(orderObject, takeoutOrder);
                return new Tuple<bool, string>(true, "保存成功");
            }
            else
            {
                return new Tuple<bool, string>(false, $"微店订单保存异常，请联系管理员");
            }
        }

        /// <summary>
        /// 拼团订单完成
        /// </summary>
        /// <param name="orderObject"></param>
        /// <returns></returns>
        public async Task<Tuple<bool, string>> GroupbyOrderFinished(OrderObject orderObject, GroupbyOrder groupbyOrder)
        {
            // Returns (success, message). A null order and then an order without pays are rejected
            // first, as in the takeout path.
            if (orderObject == null)
            {
                return new Tuple<bool, string>(false, $"保存失败！拼团订单不能为空");
            }
            if (orderObject.Pays.Count == 0)
            {
                return new Tuple<bool, string>(false, $"保存失败！拼团订单没有支付记录");
            }
            // 将绑定商品补充到订单中
            AddBindingItems2Order(orderObject);
            // 将商品支付记录绑定商品
            OrderBusiness.Instance.BuilderItemPayShared(orderObject);
            // The audit runs after binding rows and item pay shares were added, so it sees the
            // recalculated order. Its result is only logged and does not stop the save.
            var orderCheckResult = TakeoutObjectCheck(orderObject);
            LogUtil.Info($"微店订单<{orderObject.TradeNo}> 稽核结果{JsonUtils.Serialize(orderCheckResult)}");
            if (orderObject.CashierAction == CashierAction.RetailSalesReturn)
            {
                orderObject.OrderStatus = OrderStatus.Finished2;
            }
            else
            {
                orderObject.OrderStatus = OrderStatus.Finished;
            }
            orderObject.PaymentStatus = OrderPaymentStatus.NoPaying;
            var hasException = await SaveOrderObject(orderObject);
            if (!hasException)
            {
                return new Tuple<bool, string>(true, "保存成功");
            }
            else
            {
                return new Tuple<bool, string>(false, $"拼团订单保存异常，请联系管理员");
            }
        }

        /// <summary>
        /// 微店订单稽核
        /// </summary>
        /// <param name="orderObject"></param>
        /// <returns></returns>
        private static Tuple<bool, string> TakeoutObjectCheck(OrderObject orderObject)
        {
            // flag starts true, and each mismatch sets it false and logs. Every check still runs,
            // so one save can log several mismatches. A thrown exception also yields false. Only
            // the flag decides the returned result.
            var flag = true;
            try
            {
                var orderString = $"微店订单[{orderObject.TradeNo}]";
                //订单找零金额
                var changeAmount = orderObject.Pays.Sum(x => x.ChangeAmount);
                if (orderObject.ChangeAmount != changeAmount)
                {
                    flag = false;
                    LogUtil.Error($"{orderString}{"订单找零金额<changeAmount>错误"}");
                }
                //订单优惠金额
                var discountAmount = orderObject.Items.FindAll(x => x.RowType != OrderRowType.Binding).Sum(x => x.TotalDiscountAmount);
                if (orderObject.DiscountAmount != discountAmount)
                {
                    flag = false;
                    LogUtil.Error($"{orderString}{"订单优惠金额<discountAmount>错误"}");
                }
                //订单溢收金额
                var overAmount = orderObject.Pays.Sum(x => x.OverAmount);
                if (orderObject.OverAmount != overAmount)
                {
                    flag = false;
                    LogUtil.Error($"{orderString}{"订单溢收金额<overAmount>错误"}");
                }
                //订单实收金额
                var paidAmount = orderObject.Pays.Sum(x => x.PaidAmount);
                // The expected paid amount is the pay total minus MalingAmount. Example: pays of
                // 100 with a MalingAmount of 0.5 expect a PaidAmount of 99.5.
                if (orderObject.PaidAmount != paidAmount - orderObject.MalingAmount)
                {
                    flag = false;
                    LogUtil.Error($"{orderString}{"订单实收金额<paidAmount>错误"}");
                }
                //订单应收金额
                var receivableAmount = OrderUtils.ToRound(orderObject.Items.FindAll(x => x.RowType != OrderRowType.Binding).Sum(x => x.TotalReceivableAmonut), 2);
                if (orderObject.ReceivableAmount != receivableAmount)
                {
                    flag = false;
                    LogUtil.Error($"{orderString}{"订单应收金额<receivableAmount>错误"}");
                }
                //订单已收金额
                if (orderObject.ReceivedAmount != paidAmount)
                {
                    flag = false;
                    LogUtil.Error($"{orderString}{"订单已收金额<receivedAmount>错误"}");
                }
                //订单消费金额
                var totalAmount = orderObject.Items.FindAll(x => x.RowType != OrderRowType.Binding).Sum(x => x.TotalAmount);
                if (orderObject.Amount != totalAmount)
                {
                    flag = false;
                    LogUtil.Error($"{orderString}{"订单消费金额<totalAmount>错误"}");
                }
                //订单商品总数
                var totalQuantity = orderObject.Items.FindAll(x => x.RowType != OrderRowType.Binding && x.WeightFlag == 0).Sum(m => m.Quantity);
                var weight1 = orderObject.Items.Count(x => x.RowType != OrderRowType.Binding && x.WeightFlag == 1);
                if (orderObject.CashierAction == CashierAction.RetailSalesReturn)
                {
                    // For sales returns, the weighed row count is negated before it is added.
                    weight1 = 0 - weight1;
                }
                // The quantity check is skipped entirely for exchange orders.
                if (orderObject.TotalQuantity != totalQuantity + weight1 && !orderObject.ExchangeGoods)
                {
                    flag = false;
                    LogUtil.Error($"{orderString}{"订单商品总数<totalQuantity>错误"}");
                }
                //订单商品明细行数
                if (orderObject.ItemCount != orderObject.Items.Count)
                {
                    flag = false;
                    LogUtil.Error($"{orderString}{"订单商品明细行数<itemCount>错误"}");
                }
                //处理明细
                foreach (var orderItem in orderObject.Items)
                {
                    var orderItemString = orderItem.ProductName + orderItem.SpecName;
                    //商品明细总价
                    var productAmount = OrderUtils.ToRound(orderItem.SalePrice * orderItem.Quantity, 2);
                    if (productAmount != orderItem.Amount)
                    {
                        flag = false;
                        LogUtil.Error($"{orderString}{"商品" + orderItemString + "<amount>错误"}");
                    }
                    //商品促销金额小计
                    var promotionAmount = orderItem.Promotions.Sum(x => x.DiscountAmount);
                    if (orderItem.DiscountAmount != promotionAmount)
                    {
                        flag = false;
                        LogUtil.Error($"{orderString}{"商品" + orderItemString + "<DiscountAmount>错误"}");
                    }
                    //商品口味金额小计
                    var flavorAmount = orderItem.Flavors == null ? 0M : orderItem.Flavors.Sum(x => x.Amount);
                    if (orderItem.FlavorAmount != flavorAmount)
                    {
                        flag = false;
                        LogUtil.Error($"{orderString}{"商品" + orderItemString + "<flavorAmount>错误"}");
                    }
                    //商品正口味优惠额小计
                    var flavorDiscountAmount = orderItem.Flavors == null ? 0M : orderItem.Flavors.Sum(x => x.DiscountAmount);
                    if (orderItem.FlavorDiscountAmount != flavorDiscountAmount)
                    {
                        flag = false;
                        LogUtil.Error($"{orderString}{"商品" + orderItemString + "<flavorDiscountAmount>错误"}");
                    }
                    //商品正口味应收额小计
                    var flavorReceivableAmount = orderItem.Flavors == null ? 0M : orderItem.Flavors.Sum(x => x.ReceivableAmount);
                    if (orderItem.FlavorReceivableAmount != flavorReceivableAmount)
                    {
                        flag = false;
                        LogUtil.Error($"{orderString}{"商品" + orderItemString + "<flavorReceivableAmount>错误"}");
                    }
                    //商品赠送金额
                    var giftAmount = OrderUtils.ToRound(orderItem.GiftQuantity * orderItem.SalePrice, 2);
                    if (orderItem.GiftAmount != giftAmount)
                    {
                        flag = false;
                        LogUtil.Error($"{orderString}{"商品" + orderItemString + "<giftAmount>错误"}");
                    }

                    //商品应收合计
                    if (orderItem.ReceivableAmount != productAmount - promotionAmount)
                    {
                        flag = false;
                        LogUtil.Error($"{orderString}{"商品" + orderItemString + "<receivableAmount>错误"}");
                    }

                    //商品消费合计
                    if (orderItem.TotalAmount != productAmount + flavorAmount)
                    {
                        flag = false;
                        LogUtil.Error($"{orderString}{"商品" + orderItemString + "<totalAmount>错误"}");
                    }

                    //商品折扣合计
                    if (orderItem.TotalDiscountAmount != promotionAmount + flavorDiscountAmount)
                    {
                        flag = false;
                        LogUtil.Error($"{orderString}{"商品" + orderItemString + "<totalDiscountAmount>错误"}");
                    }

                    //商品应收合计
                    if (orderItem.TotalReceivableAmonut != productAmount + flavorAmount - orderItem.TotalDiscountAmount)
                    {
                        flag = false;
                        LogUtil.Error($"{orderString}{"商品" + orderItemString + "<totalReceivableAmonut>错误"}");
                    }
                }

            }
            catch (Exception e)
            {
                flag = false;
                LogUtil.Error(e, "微店订单校验异常");
            }
            if (flag)
            {
                return new Tuple<bool, string>(true, "校验通过");
            }
            else
            {
                return new Tuple<bool, string>(false, "校验失败");
            }

        }

        /// <summary>
        /// 商品组合和秤重组合打包销售
        /// </summary>
        /// <param name="orderObject"></param>
        /// <returns></returns>
        private static Tuple<bool, string> AddBindingItems2Order(OrderObject orderObject)
        {
            // New binding rows are collected here and added after the loop, because adding to a
            // List while a foreach walks it throws InvalidOperationException.
            var newlist = new List<OrderItem>();
            foreach (var orderItem in orderObject.Items)
            {
                // Rows whose ProductType is 2 or 8 are marked as Suit rows, even when they have no
                // binding entries.
                if (orderItem.ProductType == 2 || orderItem.ProductType == 8)
                {
                    // 变更商品为套餐类型
                    orderItem.RowType = OrderRowType.Suit;
                    var bindingList = orderItem.ProductExt.BindingList;
                    // A suit with a null or empty binding list stays a Suit row with no children.
                    if (bindingList != null && bindingList.Count > 0)
                    {
                        // 套餐总数量
                        var suitTotalQuantity = orderItem.Quantity;
                        foreach (var suitItem in bindingList)
                        {
                            // 每一个套餐商品
                            var orderItemNew = OrderBusiness.Instance.NewOrderItem(orderObject, suitItem, OrderItemJoinType.WechatSuit);
                            orderItemNew.RowType = OrderRowType.Binding;
                            orderItemNew.SuitQuantity = suitItem.SlaveNum;
                            orderItemNew.SuitAddPrice = 0;
                            orderItemNew.SuitAmount = 0;
                            orderItemNew.Group = orderItem.Group;
                            // ParentId and Group tie the child row to its suit row. The suit price
                            // fields are set to 0.
                            orderItemNew.ParentId = orderItem.Id;
                            // 子商品数量= 总数量*N
                            orderItemNew.Quantity = OrderBusiness.ToRound(suitTotalQuantity * suitItem.SlaveNum, 2);
                            // Each child row is calculated on its own before it is added.
                            OrderBusiness.Calculate(orderItemNew, false);
                            newlist.Add(orderItemNew);
                        }
                    }
                }
            }
            // The renumbering, share and order total steps run only when children were added. They
            // come after AddRange so they see the new rows, and the order totals are computed last
            // from the updated rows.
            if (newlist.Count > 0)
            {
                orderObject.Items.AddRange(newlist);
                // 刷新序号
                OrderBusiness.Instance.RefreshItemOrderNo(orderObject);
                // 计算分摊
                OrderBusiness.Instance.CalculateBindingShare(orderObject);
                // 订单统计计算
                OrderBusiness.Calculate(orderObject);
            }
            // The result is always success, and both callers ignore it.
            return new Tuple<bool, string>(true, "处理成功");
        }

        /// <summary>
        /// 订单保存
        /// </summary>
        /// <param name="orderObject"></param>
        /// <param name="originalSave"></param>
        /// <returns></returns>
        public async Task<bool> SaveOrderObject(OrderObject orderObject, bool originalSave = false)
        {
            // The result is inverted: true means an exception happened and the save failed. When
            // originalSave is true, the order number generation and SaveOrderDecorate are skipped
            // and the object is stored as given.
            bool isException = false;
            // The elapsed time is logged in the finally block, whether the save succeeded or not.
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                LogUtil.Info("开始保存订单信息");
                // PayCount counts every pay record, including those with IncomeFlag 0.
                orderObject.PayCount = orderObject.Pays.Count;
                var onLinePayCount = orderObject.Pays.Where(x => BusinessConsts.OnLinePays.Contains(x.No))?.Count();
                // More than one pay whose No is in OnLinePays makes the save throw. The catch
                // below then writes the order to file and the method returns true. Example: two
                // mobile pays on one order are rejected.
                if (onLinePayCount > 1)
                {
                    string errMsg = $"存在多条移动支付记录，请校验订单，保存失败！";
                    LogUtil.Error(errMsg);
                    throw new Exception(errMsg);
                }
                if (!originalSave)
                {
                    // 如果使用小票服务，则生成订单序列号
                    var ticketsNumberEnable = BusinessDataCache.Cache.GlobalConfigBoolValue("tickets_number_enable", false);
                    if (ticketsNumberEnable && string.IsNullOrEmpty(orderObject.OrderNo))
                    {
                        var orderNo = await OrderBusiness.Instance.GenerateOrderNo();
                        if (!string.IsNullOrEmpty(orderNo))
                        {
                            orderObject.OrderNo = orderNo;
                        }
                        else
                        {
                            LogUtil.Error($"生成序号为空");
                        }
                    }
                    // 订单保存修饰
                    SaveOrderDecorate(orderObject);
                }
                // A JSON snapshot is written with flag false before any insert. The catch writes
                // it again with flag true.
                OrderBusiness.Instance.WriteOrder2File(orderObject.Id, JsonUtils.Serialize(orderObject), false);
                // Every insert runs inside one ExecuteForTran callback on the db it passes: the
                // header, order-level promotions, then the gathered flavors, item promotions and
                // item pays, then the items, then the pays.
                await ExecuteForTran((db) =>
                {
                    var resultOrderInsert = db.Insert(orderObject);
                    if (orderObject.Promotions.Count > 0)
                    {
                        foreach (var mainPromotionItem in orderObject.Promotions)
                        {
                            db.Insert(mainPromotionItem);
                        }
                    }
                    // The child records of all items are gathered first, so each kind is inserted
                    // as one group.
                    List<FlavorItem> flavors = new List<FlavorItem>();
                    List<PromotionItem> promotions = new List<PromotionItem>();
                    List<OrderItemPay> itemPays = new List<OrderItemPay>();
                    foreach (OrderItem item in orderObject.Items)
                    {
                        if (item.Flavors != null && item.Flavors.Count > 0)
                        {
                            flavors.AddRange(item.Flavors);
                        }
                        // Promotions.Count is read without a null check here. OrderItemSetValue
                        // makes sure converted rows have a list.
                        if (item.Promotions.Count > 0)
                        {
                            promotions.AddRange(item.Promotions);
                        }
                        if (item.ItemPayList != null && item.ItemPayList.Count > 0)
                        {
                            itemPays.AddRange(item.ItemPayList);
                        }
                    }
                    if (flavors.Count > 0)
                    {
                        foreach (var flavorItem in flavors)
                        {
                            db.Insert(flavorItem);
                        }
                    }
                    if (promotions.Count > 0)
                    {
                        foreach (var promotionItem in promotions)
                        {
                            db.Insert(promotionItem);
                        }
                    }
                    if (itemPays.Count > 0)
                    {
                        foreach (var itemPay in itemPays)
                        {
                            db.Insert(itemPay);
                        }
                    }
                    foreach (OrderItem orderItem in orderObject.Items)
                    {
                        db.Insert(orderItem);
                    }
                    foreach (OrderPay pay in orderObject.Pays)
                    {
                        db.Insert(pay);
                    }
                });
                // 如果涉及到线上支付调集锁定
                if (orderObject.Pays.Exists(x => BusinessConsts.OnLinePays.Contains(x.No) || x.No == "02"))
                {
                    var onLinePays = orderObject.Pays.FindAll(x => BusinessConsts.OnLinePays.Contains(x.No) || x.No == "02");
                    foreach (var item in onLinePays)
                    {
                        await OnLinePayLogBusiness.Instance.UpdatePayLogQuoteStatus(item.PayNo, item.VoucherNo, OnlinePayQuoteStatusEnum.Quoted, item.TradeNo, item.PayNo);
                    }
                }
                // The upload flag is set only when every step above completed.
                BusinessConsts.UploadData4Order = true;
            }
            catch (Exception e)
            {
                // 写入订单到本地文本，防止丢失
                isException = true;
                // On failure the order is written to file again, this time with flag true, and the
                // method returns true.
                OrderBusiness.Instance.WriteOrder2File(orderObject.Id, JsonUtils.Serialize(orderObject), true);
                LogUtil.Error(e, "订单保存异常");
            }
            finally
            {
                // Runs whether the save succeeded or failed. Rows whose SalesCode
                // SaveOrderDecorate had filled get it blanked again in memory, so the stored rows
                // keep the order's code while the object returns to how it was.
                orderObject.Items.ForEach(x =>
                {
                    if (settSaleItems.Find(s => s.Id == x.Id) != null)
                    {
                        x.SalesCode = string.Empty;
                        x.SalesName = string.Empty;
                    }
                });
                // The list is emptied so the next save starts with no leftover items.
                settSaleItems.Clear();
                long spendMils = sw.ElapsedMilliseconds;
                LogUtil.Info($"订单保存耗时<{spendMils}>");
                sw.Stop();
            }
            return isException;
        }

        /// <summary>
        /// 订单保存修饰
        /// </summary>
        /// <param name="orderObject"></param>
        private void SaveOrderDecorate(OrderObject orderObject)
        {
            // The list is cleared first, so after this call it holds only items from this order.
            settSaleItems.Clear();
            // One timestamp string is taken once and stamped on the header, promotions, items,
            // flavors, item pays and pays, so they all carry the same finish time.
            var finishDate = DateTimeUtil.GetNowFormat();
            orderObject.FinishDate = finishDate;
            // The shift fields come from the current shift, replacing any shift the source order
            // carried.
            orderObject.ShiftId = BusinessConsts.Shift.Id;
            orderObject.ShiftNo = BusinessConsts.Shift.No;
            orderObject.ShiftName = BusinessConsts.Shift.Name;
            if (orderObject.Promotions.Count > 0)
            {
                foreach (var mainPromotionItem in orderObject.Promotions)
                {
                    mainPromotionItem.FinishDate = finishDate;
                }
            }
            foreach (OrderItem orderItem in orderObject.Items)
            {
                // An empty or whitespace SalesCode takes the order's sales code and name, and the
                // item is remembered so the change can be undone after saving.
                if (string.IsNullOrWhiteSpace(orderItem.SalesCode))
                {
                    orderItem.SalesCode = orderObject.SalesCode;
                    orderItem.SalesName = orderObject.SalesName;
                    settSaleItems.Add(orderItem);
                }
                orderItem.FinishDate = finishDate;
                if (orderItem.Flavors != null && orderItem.Flavors.Count > 0)
                {
                    foreach (var flavorItem in orderItem.Flavors)
                    {
                        flavorItem.FinishDate = finishDate;
                    }
                }
                if (orderItem.Promotions.Count > 0)
                {
                    foreach (var promotionItem in orderItem.Promotions)
                    {
                        promotionItem.FinishDate = finishDate;
                    }
                }
                if (orderItem.ItemPayList != null && orderItem.ItemPayList.Count > 0)
                {
                    foreach (var itemPay in orderItem.ItemPayList)
                    {
                        itemPay.FinishDate = finishDate;
                    }
                }
            }
            foreach (OrderPay pay in orderObject.Pays)
            {
                pay.FinishDate = finishDate;
            }
        }

        /// <summary>
        /// 打印微信订单
        /// </summary>
        /// <param name="orderObject"></param>
        private void DoPrintWxTakeoutOrderTicket(OrderObject orderObject, TakeoutOrder takeoutOrder)
        {
            // The try covers only the clone and the start of the task. Exceptions thrown inside
            // the background task are not caught here.
            try
            {
                // Printing works on a deep copy, so later changes to orderObject by the caller do
                // not affect the ticket.
                OrderObject copyOrderObject = ObjectCopyUtil.DeepCloneByEmit(orderObject);
                // The task is not awaited, so TakeoutOrderFinished returns before printing
                // completes.
                Task.Run(async () =>
                {
                    await PrintHelper.PrintTakeoutOrderTicket(PrintTicketEnum.TakeoutOrder, copyOrderObject, takeoutOrder);
                    // The water label is printed only when it is enabled, and only after the
                    // ticket print finished. It runs on another task that is not awaited.
                    if (OrderBusiness.Instance.EnablePrintWaterLabel())
                    {
                        Task.Run(async () =>
                        {
                            await PrintHelper.PrintOrderLabel(PrintTicketEnum.RetailOrderWaterLabel, copyOrderObject, true);
                        });
                    }
                });
            }
            catch (Exception e)
            {
                LogUtil.Error(e, "打印微信订单异常");
            }
        }
    }
}
