/*
 * Pricing and bookkeeping for POS sales orders. Calculate(order) recalculates every item, applying
 * its promotions in list order, with each bargain-price promotion lowering the item's Price for
 * the next one. It then totals the order from the non-binding rows and its pays.
 * CalculateBindingShare and BuilderItemPayShared both split an amount across rows by proportion,
 * rounding each share to cents and giving the last row the remainder so the shares add up exactly.
 * Serial numbers are counters kept in configuration behind a static semaphore, and
 * BuilderOrderObject reassembles a saved order from its tables.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// 销售单：金额计算、明细生成、单号与持久化
    /// </summary>
    public partial class OrderBusiness : BaseBusiness
    {
        /// <summary>
        /// Static, so all callers share one gate; it keeps the read, increment and save of a
        /// counter from interleaving and handing out the same number twice.
        /// </summary>
        private static readonly SemaphoreSlim _serialNumberLock = new SemaphoreSlim(1, 1);

        #region 金额计算

        /// <summary>
        /// 四舍五入
        /// </summary>
        public static decimal ToRound(decimal value, int decimals = 2)
        {
            return DecimalUtils.ToRound(value, decimals);
        }

        /// <summary>
        /// 折扣率（优惠后价格/原价），保留两位小数
        /// </summary>
        public static decimal ToDiscountPrice(decimal rate)
        {
            return DecimalUtils.ToRound(rate, 2);
        }

        /// <summary>
        /// 促销折扣转成计算用的比率
        /// </summary>
        public static decimal Convert2CalculateRate(decimal discount)
        {
            return DecimalUtils.Convert2CalculateRate(discount);
        }

        /// <summary>
        /// 订单统计计算：逐行计算明细（应用单品促销），再汇总订单金额、数量和支付
        /// </summary>
        public static void Calculate(OrderObject order)
        {
            // Nothing is changed when the order or its item list is null.
            if (order == null || order.Items == null) return;

            foreach (var item in order.Items)
            {
                // Passing true lets each item pick its best single-item promotion again on every
                // recalculation.
                Calculate(item, true);
            }

            // 套餐子商品行只是套餐的分摊，不计入订单合计
            var rows = order.Items.FindAll(x => x.RowType != OrderRowType.Binding);
            order.Amount = rows.Sum(x => x.TotalAmount);
            order.DiscountAmount = rows.Sum(x => x.TotalDiscountAmount);
            // Only the receivable total is rounded again; amount and discount are plain sums of
            // already computed row values.
            order.ReceivableAmount = ToRound(rows.Sum(x => x.TotalReceivableAmonut), 2);
            // 称重商品每行按1件计
            var weightCount = rows.Count(x => x.WeightFlag == 1);
            // On a retail sales return each weighed row counts as -1 instead of 1.
            if (order.CashierAction == CashierAction.RetailSalesReturn)
            {
                weightCount = 0 - weightCount;
            }
            // e.g. rows with quantities 3 and 1 plus two weighed rows give 6, whatever the weights
            // are.
            order.TotalQuantity = rows.FindAll(x => x.WeightFlag == 0).Sum(x => x.Quantity) + weightCount;
            // ItemCount counts every item, including the binding rows left out of the totals
            // above.
            order.ItemCount = order.Items.Count;

            if (order.Pays != null)
            {
                order.PayCount = order.Pays.Count;
                order.ReceivedAmount = order.Pays.Sum(x => x.PaidAmount);
                // PaidAmount is the amount received minus MalingAmount; e.g. 100.00 received with
                // 0.40 maling gives 99.60.
                order.PaidAmount = order.ReceivedAmount - order.MalingAmount;
                order.ChangeAmount = order.Pays.Sum(x => x.ChangeAmount);
                order.OverAmount = order.Pays.Sum(x => x.OverAmount);
            }
        }

        /// <summary>
        /// 明细计算：金额=售价*数量，依次计算每个优惠，应收=金额-优惠，合计含口味
        /// </summary>
        /// <param name="master">明细</param>
        /// <param name="selectPromotion">是否从参与的单品促销(AttendPromotions)中选用最优的一个</param>
        public static void Calculate(OrderItem master, bool selectPromotion)
        {
            if (master == null) return;
            // A null list is replaced so the loops below can run.
            if (master.Promotions == null) master.Promotions = new List<PromotionItem>();

            if (selectPromotion && master.AttendPromotions != null)
            {
                // 单品促销只保留一个：优惠后价格最低的
                master.Promotions.RemoveAll(x => x.PromotionType == PromotionType.Single || x.PromotionType == PromotionType.Special);
                var best = master.AttendPromotions
                    .Where(x => x.Enabled && (x.PromotionType == PromotionType.Single || x.PromotionType == PromotionType.Special))
                    .OrderBy(x => x.BargainPrice)
                    .FirstOrDefault();
                if (best != null)
                {
                    best.ItemId = master.Id;
                    // Inserted at the front so it is applied first and the later promotions start
                    // from its bargain price.
                    master.Promotions.Insert(0, best);
                }
            }

            // Price is reset to SalePrice on every run and then moved by each promotion, so
            // repeated calculation gives the same result.
            master.Price = master.SalePrice;
            // e.g. sale price 10 and quantity 3 give Amount 30.
            master.Amount = ToRound(master.SalePrice * master.Quantity, 2);

            foreach (var promotion in master.Promotions)
            {
                switch (promotion.PromotionType)
                {
                    case PromotionType.SaleT:
                    case PromotionType.CustomerSale:
                    case PromotionType.CUSTOMER_ZDY_ZK:
                    case PromotionType.SaleW:
                    case PromotionType.BargainCommodity:
                    case PromotionType.DetailWipe:
                    case PromotionType.LevelSale:
                    case PromotionType.PLUSMEMBER:
                    case PromotionType.OnlinePromotion:
                    case PromotionType.AbGiftPromotionPro:
                    case PromotionType.CustomerZdy:
                        // These types go through CalculateItem; their DiscountAmount feeds the
                        // same sum below.
                        CalculateItem(master, promotion);
                        break;
                    case PromotionType.ForbiddenSecondDiscount:
                        //禁止二次折扣只是标记
                        break;
                    default:
                        // Every other type, including single-item and order discounts, is priced
                        // by its bargain price.
                        CalculateByBargainPrice(master, promotion);
                        break;
                }
            }

            // DiscountPrice is the price left after the last promotion.
            master.DiscountPrice = master.Price;
            master.DiscountAmount = master.Promotions.Sum(x => x.DiscountAmount);
            // Continuing the example, one single-item promotion at 8 gives DiscountAmount 6 and
            // ReceivableAmount 24.
            master.ReceivableAmount = master.Amount - master.DiscountAmount;

            master.FlavorAmount = master.Flavors == null ? 0m : master.Flavors.Sum(x => x.Amount);
            master.FlavorDiscountAmount = master.Flavors == null ? 0m : master.Flavors.Sum(x => x.DiscountAmount);
            master.FlavorReceivableAmount = master.Flavors == null ? 0m : master.Flavors.Sum(x => x.ReceivableAmount);
            // The gift amount is at sale price and is not part of TotalAmount.
            master.GiftAmount = ToRound(master.GiftQuantity * master.SalePrice, 2);

            master.TotalAmount = master.Amount + master.FlavorAmount;
            master.TotalDiscountAmount = master.DiscountAmount + master.FlavorDiscountAmount;
            // Totals add the flavors' own amounts and discounts to the item's.
            master.TotalReceivableAmonut = master.TotalAmount - master.TotalDiscountAmount;
        }

        /// <summary>
        /// 按优惠后价格计算一个优惠：单品促销、整单折扣、手工优惠、促销分摊等
        /// </summary>
        private static void CalculateByBargainPrice(OrderItem master, PromotionItem promotion)
        {
            // Refunded quantity is left out; quantity 3 with 1 refunded prices 2 units.
            decimal qty = master.Quantity - master.RefundQuantity;

            // 整单折扣/整单优惠按当前价格打折，其余的优惠后价格都相对售价
            decimal basePrice = promotion.PromotionType == PromotionType.OrderDiscount || promotion.PromotionType == PromotionType.OrderPreferential
                ? master.Price
                : master.SalePrice;

            // Amount uses the price before this promotion, so for the second of two promotions it
            // is the first one's bargain price.
            promotion.Amount = ToRound(qty * master.Price, 2);
            promotion.Price = master.Price;
            // e.g. sale price 10, Price already 8 from a single promotion, quantity 2: an order
            // discount at 7.2 gives 1.60, while a non-order promotion at 7.2 gives 5.60, measured
            // from 10.
            promotion.DiscountAmount = ToRound(qty * (basePrice - promotion.BargainPrice), 2);

            // 分摊尾差(Ext1)计入此行
            if (!string.IsNullOrWhiteSpace(promotion.Ext1))
            {
                // On a refund the Ext1 value is subtracted instead of added.
                if (master.CashierAction == CashierAction.Refund)
                {
                    promotion.DiscountAmount = promotion.DiscountAmount - promotion.Ext1.ToDecimal();
                }
                else
                {
                    promotion.DiscountAmount = promotion.DiscountAmount + promotion.Ext1.ToDecimal();
                }
            }

            // The rate is filled only when not preset and the sale price is nonzero; e.g. 8
            // against 10 gives 0.80.
            if (master.SalePrice != 0m && promotion.DiscountRate == 0m)
            {
                promotion.DiscountRate = ToDiscountPrice(promotion.BargainPrice / master.SalePrice);
            }
            promotion.ReceivableAmount = promotion.Amount - promotion.DiscountAmount;

            // Moving Price to the bargain price is what hands this promotion's result to the next
            // one in the list.
            master.Price = promotion.BargainPrice;
        }

        /// <summary>
        /// 计算套餐分摊：套餐行的应收按子商品售价占比分摊到子商品(捆绑商品分摊)
        /// </summary>
        public void CalculateBindingShare(OrderObject orderObject)
        {
            if (orderObject?.Items == null) return;

            foreach (var suit in orderObject.Items.FindAll(x => x.RowType == OrderRowType.Suit))
            {
                // Each suit is recalculated without selecting promotions again, then its
                // TotalReceivableAmonut is shared among the binding rows whose ParentId is the
                // suit's Id.
                Calculate(suit, false);
                var bindings = orderObject.Items.FindAll(x => x.RowType == OrderRowType.Binding && x.ParentId == suit.Id);
                if (bindings.Count == 0) continue;

                // Weights are sale price times quantity, ignoring the bindings' own discounts.
                decimal total = bindings.Sum(x => x.SalePrice * x.Quantity);
                decimal shared = 0m;
                for (int i = 0; i < bindings.Count; i++)
                {
                    var binding = bindings[i];
                    decimal share;
                    if (i == bindings.Count - 1)
                    {
                        // 最后一个子商品取剩余
                        share = suit.TotalReceivableAmonut - shared;
                    }
                    else
                    {
                        // e.g. receivable 20 over three bindings worth 10 each gives 6.67, 6.67
                        // and, for the last, 6.66; with a zero total all but the last get 0 and
                        // the last takes everything.
                        share = total == 0m ? 0m : ToRound(suit.TotalReceivableAmonut * binding.SalePrice * binding.Quantity / total, 2);
                    }
                    shared += share;

                    if (binding.Promotions == null) binding.Promotions = new List<PromotionItem>();
                    // The previous share promotion is removed first, so rerunning replaces the
                    // share instead of stacking it.
                    binding.Promotions.RemoveAll(x => x.PromotionType == PromotionType.AbGiftPromotionPro);
                    var promotion = PromotionBusiness.NewPromotion(binding, PromotionType.AbGiftPromotionPro);
                    promotion.Enabled = true;
                    promotion.Reason = "套餐分摊";
                    promotion.RelationId = suit.Id;
                    // The share becomes a per-unit bargain price kept to 4 decimals; e.g. 6.67
                    // over quantity 2 gives 3.335, and zero quantity gives 0.
                    promotion.BargainPrice = binding.Quantity == 0m ? 0m : ToRound(share / binding.Quantity, 4);
                    binding.Promotions.Add(promotion);

                    // Recalculating applies the new promotion to the binding's own totals.
                    Calculate(binding, false);
                }
            }
        }

        /// <summary>
        /// 会员积分：参与积分的商品按应收金额*积分值计算本次积分
        /// </summary>
        public async Task CalculatePoint(OrderObject order)
        {
            if (order?.Items == null) return;

            foreach (var item in order.Items)
            {
                // e.g. receivable 25.00 with PointValue 1 earns 25 points; binding rows and rows
                // whose PointFlag is not 1 earn 0.
                item.AddPoint = item.PointFlag == 1 && item.RowType != OrderRowType.Binding
                    ? ToRound(item.TotalReceivableAmonut * item.PointValue, 2)
                    : 0m;
            }
            order.AddPoint = order.Items.Sum(x => x.AddPoint);
            // AftPoint builds on the PrePoint already on the order.
            order.AftPoint = order.PrePoint + order.AddPoint;

            // Only the items are saved here; the order's AddPoint and AftPoint are set in memory
            // only.
            await Update(order.Items);
        }

        #endregion

        #region 明细

        /// <summary>
        /// 单品点单：生成加入订单的明细
        /// </summary>
        /// <param name="orderObject">订单</param>
        /// <param name="product">商品</param>
        /// <param name="newMaster">由NewOrderItem生成的明细</param>
        /// <param name="calculate">是否计算生成的明细金额</param>
        /// <returns>Item1:是否成功,Item2:消息,Item3:生成的明细</returns>
        public Tuple<bool, string, List<OrderItem>> GenerateOrderItem(OrderObject orderObject, ProductExt product, OrderItem newMaster, bool calculate)
        {
            bool success = false;
            string msg = string.Empty;
            List<OrderItem> orderItems = new List<OrderItem>();
            try
            {
                if (product == null || newMaster == null)
                {
                    msg = "商品不存在";
                }
                else
                {
                    if (string.IsNullOrEmpty(newMaster.Group))
                    {
                        // An item without a group becomes its own group, keyed by its Id.
                        newMaster.Group = newMaster.Id;
                    }
                    if (calculate)
                    {
                        Calculate(newMaster, false);
                    }
                    orderItems.Add(newMaster);
                    success = true;
                    msg = "执行成功";
                }
            }
            catch (Exception e)
            {
                // An exception gives a failed tuple with an empty list; the error goes to the file
                // log.
                success = false;
                msg = "单品点单处理发生异常";
                LogUtil.Error(e, msg);
            }

            return new Tuple<bool, string, List<OrderItem>>(success, msg, orderItems);
        }

        /// <summary>
        /// 刷新明细序号
        /// </summary>
        public void RefreshItemOrderNo(OrderObject orderObject)
        {
            if (orderObject?.Items == null) return;
            for (int i = 0; i < orderObject.Items.Count; i++)
            {
                // Numbers start at 1 and follow the current list order, so they must be refreshed
                // after any reorder.
                orderObject.Items[i].OrderNo = i + 1;
            }
        }

        /// <summary>
        /// 将支付记录按明细应收占比分摊到明细(明细支付)
        /// </summary>
        public void BuilderItemPayShared(OrderObject orderObject)
        {
            if (orderObject?.Items == null || orderObject.Pays == null) return;

            // Binding rows get no share and keep whatever ItemPayList they had.
            var rows = orderObject.Items.FindAll(x => x.RowType != OrderRowType.Binding);
            decimal total = rows.Sum(x => x.TotalReceivableAmonut);
            foreach (var item in rows)
            {
                // Lists are replaced, so a rerun does not duplicate shares.
                item.ItemPayList = new List<OrderItemPay>();
            }

            foreach (var pay in orderObject.Pays)
            {
                decimal shared = 0m;
                for (int i = 0; i < rows.Count; i++)
                {
                    var item = rows[i];
                    // e.g. a 10.00 pay over three rows each receivable 1.00 gives 3.33, 3.33 and
                    // 3.34; with a zero total all but the last get 0.
                    decimal share = i == rows.Count - 1
                        ? pay.PaidAmount - shared
                        : (total == 0m ? 0m : ToRound(pay.PaidAmount * item.TotalReceivableAmonut / total, 2));
                    shared += share;

                    item.ItemPayList.Add(new OrderItemPay()
                    {
                        Id = SnowFlakeUtil.GetId().ToString(),
                        OrderId = orderObject.Id,
                        TradeNo = orderObject.TradeNo,
                        ItemId = item.Id,
                        ProductId = item.ProductId,
                        SpecId = item.SpecId,
                        PayId = pay.Id,
                        No = pay.No,
                        Name = pay.Name,
                        CouponId = pay.CouponId,
                        CouponNo = pay.CouponNo,
                        CouponName = pay.CouponName,
                        FaceAmount = pay.FaceAmount,
                        ShareCouponLeastCost = pay.CouponLeastCost,
                        ShareAmount = share
                    });
                }
            }

            foreach (var item in rows)
            {
                // RealPayAmount sums shares only from pays whose IncomeFlag is 1, as set by
                // OrderPaySetValue.
                item.RealPayAmount = item.ItemPayList.FindAll(x => orderObject.Pays.Exists(p => p.Id == x.PayId && p.IncomeFlag == 1)).Sum(x => x.ShareAmount);
            }
        }

        #endregion

        #region 支付

        /// <summary>
        /// 设置支付记录的订单信息和本地支付方式
        /// </summary>
        /// <returns>Item1:是否成功,Item2:消息,Item3:支付记录</returns>
        public Tuple<bool, string, OrderPay> OrderPaySetValue(OrderPay pay, OrderObject orderObject)
        {
            // When the pay mode number is unknown, failure is returned with a null pay and the pay
            // is left unchanged.
            var payMode = GetPayMode(pay.No, true);
            if (payMode == null)
            {
                var msg = $"支付方式[{pay.No}]{pay.Name}不存在";
                LogUtil.Error(msg);
                return new Tuple<bool, string, OrderPay>(false, msg, null);
            }

            // An existing id is kept, so setting values again on the same pay keeps its identity.
            pay.Id = string.IsNullOrEmpty(pay.Id) ? SnowFlakeUtil.GetId().ToString() : pay.Id;
            pay.OrderId = orderObject.Id;
            pay.TradeNo = orderObject.TradeNo;
            pay.ShiftId = orderObject.ShiftId;
            pay.ShiftNo = orderObject.ShiftNo;
            pay.ShiftName = orderObject.ShiftName;
            // IncomeFlag comes from the local pay mode, not from the incoming pay.
            pay.IncomeFlag = payMode.IncomeFlag;
            return new Tuple<bool, string, OrderPay>(true, "", pay);
        }

        /// <summary>
        /// 抹零支付方式
        /// </summary>
        public static PayMode? GetMalingPayMode()
        {
            return GetPayMode(BusinessConsts.PAYMODE_CODE_MALING, true);
        }

        #endregion

        #region 单号

        /// <summary>
        /// 生成流水号：按分组和键保存在配置中，每次加1，超出位数后从1开始
        /// </summary>
        public async Task<string> GenerateSerialNumber(int length, string group, string key)
        {
            await _serialNumberLock.WaitAsync();
            try
            {
                // e.g. with length 3 and a stored 999, 1000 is too long, so the counter restarts
                // at 1, saved as "1" and returned as "001".
                var no = BusinessDataCache.Cache.GetConfigIntValue(key) + 1;
                if (no.ToString().Length > length)
                {
                    no = 1;
                }
                await BusinessDataCache.Cache.SaveConfig(group, key, no.ToString());
                // Only the returned text is padded; the stored value is the plain number.
                return no.ToString().PadLeft(length, '0');
            }
            finally
            {
                _serialNumberLock.Release();
            }
        }

        /// <summary>
        /// 生成小票序号
        /// </summary>
        public Task<string> GenerateOrderNo()
        {
            return GenerateSerialNumber(3, "business", "order_no");
        }

        /// <summary>
        /// 生成交班单号：收银机号+日期+流水号
        /// </summary>
        public async Task<string> GenerateShiftNo()
        {
            var serial = await GenerateSerialNumber(4, "business", "shift_no");
            // The 4-digit serial is not tied to the date and wraps only after 9999.
            return $"{BusinessDataCache.Cache.Authc.PosNo}{DateTime.Now:yyyyMMdd}{serial}";
        }

        #endregion

        #region 查询与保存

        /// <summary>
        /// 按交易号查询本地订单
        /// </summary>
        public Task<List<OrderObject>> GetOrderByTradeNo(string tradeNo)
        {
            return Query<OrderObject>(x => x.TradeNo == tradeNo);
        }

        /// <summary>
        /// 从数据库构建完整订单：明细（促销、口味、明细支付）、支付、整单促销
        /// </summary>
        public async Task<OrderObject> BuilderOrderObject(string orderId)
        {
            var order = await Get<OrderObject>(x => x.Id == orderId);
            // Null when no order has this id; child rows are not queried then.
            if (order == null) return null;

            // Items and pays are loaded in OrderNo order; promotions, item pays and flavors are
            // each loaded once for the order and matched to items by ItemId in memory.
            order.Items = await Query<OrderItem>(x => x.OrderId == orderId, x => x.OrderNo);
            var promotions = await Query<PromotionItem>(x => x.OrderId == orderId);
            var itemPays = await Query<OrderItemPay>(x => x.OrderId == orderId);
            var flavors = await GetDb().Table<FlavorItem>().Where(x => x.OrderId == orderId).ToListAsync();
            foreach (var item in order.Items)
            {
                item.Promotions = promotions.FindAll(x => x.ItemId == item.Id);
                item.ItemPayList = itemPays.FindAll(x => x.ItemId == item.Id);
                item.Flavors = flavors.FindAll(x => x.ItemId == item.Id);
            }
            order.Pays = await Query<OrderPay>(x => x.OrderId == orderId, x => x.OrderNo);
            order.Promotions = await Query<PromotionOrder>(x => x.OrderId == orderId);
            return order;
        }

        /// <summary>
        /// 订单写入文件系统（保存前备份；保存异常时另存一份）
        /// </summary>
        public void WriteOrder2File(string orderId, string json, bool isException)
        {
            try
            {
                var filePath = BusinessConsts.OrderFileDataPath;
                if (!Directory.Exists(filePath)) Directory.CreateDirectory(filePath);
                // One file name per order id, so a later write replaces the earlier file; the
                // exception copy has its own name and leaves the backup intact.
                var fileName = isException ? $"{orderId}_exception" : orderId;
                File.WriteAllText(Path.Combine(filePath, fileName), json);
            }
            catch (Exception e)
            {
                // Failures are only logged, so saving the order goes on without the file.
                LogUtil.Error(e, $"订单<{orderId}>写入文件系统异常");
            }
        }

        #endregion

        #region 促销条件

        /// <summary>
        /// 明细的规格属于方案商品
        /// </summary>
        public Predicate<OrderItem> ProductConditionHandler(List<PromotionProduct> products)
        {
            // A null product list matches no item.
            return x => products != null && products.Exists(p => p.SpecId == x.SpecId);
        }

        /// <summary>
        /// 方案商品是明细的规格
        /// </summary>
        public Func<PromotionProduct, bool> ProductConditionHandler(OrderItem item)
        {
            return x => x.SpecId == item.SpecId;
        }

        /// <summary>
        /// 方案分类是明细的分类
        /// </summary>
        public Func<PromotionCategory, bool> CategoryConditionHandler(OrderItem item)
        {
            return x => x.CategoryId == item.CategoryId;
        }

        /// <summary>
        /// 方案品牌是明细的品牌
        /// </summary>
        public Func<PromotionBrand, bool> BrandConditionHandler(OrderItem item)
        {
            return x => x.BrandId == item.BrandId;
        }

        #endregion

        #region 开关

        /// <summary>
        /// 是否打印水单标签（配置了水单标签模板）
        /// </summary>
        public bool EnablePrintWaterLabel()
        {
            // Any non-empty template setting turns printing on.
            return !string.IsNullOrEmpty(BusinessDataCache.Cache.GlobalConfigStringValue(BusinessConsts.WATER_LABEL_TEMPLATE));
        }

        /// <summary>
        /// 客显能否显示合计（开启客显时），首次读取后缓存
        /// </summary>
        public Task<bool> CanSendTotalAmountToGuestShow()
        {
            // Once read, the cached value is returned on every later call, even if the setting
            // changes.
            if (_canSendTotalAmountToGuestShow == null)
            {
                _canSendTotalAmountToGuestShow = BusinessDataCache.Cache.GlobalConfigBoolValue(BusinessConsts.GUESTSHOW_ENABLE);
            }
            return Task.FromResult(_canSendTotalAmountToGuestShow.Value);
        }

        #endregion
    }
}
