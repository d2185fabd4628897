/*
 * Builds and sends receipt print jobs for takeout and group-buy checkout orders, prints a test
 * package label, flips the package-label print switch, and supplies two layout helpers. The
 * takeout and group-buy methods share one flow. They look up the printers configured for a ticket
 * type and may open the cash box once. For each printer they convert it to a PrinterObject and,
 * for each copy, rebuild the template variables, call PrintTicket, and wait the printer's delay.
 * Template variables are VariableValue entries whose Value is a serialized dictionary (Simple) or
 * a list of dictionaries (List), keyed by @名称@ placeholders. Failures are caught and logged, so
 * the void print methods return normally to their callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public static partial class PrintHelper
    {
        #region 通用方法

        /// <summary>
        /// 获取间距
        /// </summary>
        /// <param name="text"></param>
        /// <param name="printSize"></param>
        /// <param name="align"></param>
        /// <returns></returns>
        public static int GetItemSpacing(string text, int printSize, PrintItemAlign align = PrintItemAlign.Right)
        {
            // The width comes from GetStringLen, not from string.Length, so the spacing matches
            // what that helper counts.
            int textLen = text.GetStringLen();
            if (align == PrintItemAlign.Right)
            {
                // Right alignment returns the padding left on the line. For example, a text length
                // of 6 on a printSize of 32 gives 26.
                return printSize - textLen;
            }
            // Any other alignment returns the text's own length instead of a gap.
            return textLen;
        }

        /// <summary>
        /// 大小票 自适应模板
        /// </summary>
        /// <param name="templateList"></param>
        /// <param name="printSize"></param>
        public static void AdaptiveLayout(List<PrintItemTemplate> templateList, int printSize)
        {
            // Lays items out two per row. Items at even indexes (0, 2, …) start a row on the left,
            // and items at odd indexes end it on the right with NewLine set. An empty list leaves
            // the loop without doing anything.
            for (int i = 0; i < templateList.Count; i++)
            {
                var entity = templateList[i];
                //换行添加
                entity.NewLine = (i + 1) % 2 == 0;
                // Align follows NewLine here, before the last-item override below. With 3 items,
                // index 2 stays Left even though it later gets NewLine = true.
                entity.Align = entity.NewLine ? PrintItemAlign.Right : PrintItemAlign.Left;
                if (templateList.Count == 1)
                {
                    // A lone item keeps its existing Width and is aligned Left. It also gets
                    // NewLine from the last-item rule.
                    entity.Align = PrintItemAlign.Left;
                }
                else
                {
                    // With two or more items, each one takes half the line. For example, printSize
                    // 48 gives Width 24, and integer division drops any odd remainder.
                    entity.Width = printSize / 2;
                }
                // The final item always ends its row, so nothing printed after the template joins
                // its line.
                if (i == templateList.Count - 1)
                {
                    entity.NewLine = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// 打印快速盘点单
        /// </summary>
        /// <param name="ticket"></param>
        /// <param name="title"></param>
        /// <param name="order"></param>
        /// <param name="ticketNo"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        public static async Task PrintQuickInventoryTicket(PrintTicketEnum ticket, string title, OrderObject order, string ticketNo, Dictionary<string, decimal> dic)
        {
            try
            {
                //获得打印机
                List<PrinterTicket> list = GetPrinterTicket(ticket);
                if (list != null && list.Count > 0)
                {
                    foreach (var printer in list)
                    {
                        // A printer with zero copies is logged and skipped, and the other printers
                        // are still processed.
                        if (printer.Copies == 0)
                        {
                            LogUtil.Warn("快速盘点单打印份数设置为<0>，忽略本次打印");
                            continue;
                        }
                        PrinterObject printerObject = ConvertPrinterObject(printer);
                        for (int i = 0; i < printer.Copies; i++)
                        {
                            List<VariableValue> variableList = BuilderQuickInventoryTicketVariable(order, title, ticketNo, dic);
                            // Delay is configured in seconds and converted to milliseconds. A
                            // Delay of 2 waits 2000 ms, and the wait also runs after the last
                            // copy.
                            await Task.Delay(printer.PrinterItem.Delay * 1000);
                        }
                    }
                    // Returning here skips the "not configured" warning below, which is only
                    // reached when no printer list came back.
                    return;
                }
                LogUtil.Warn("快速盘点单打印机没有配置，忽略本次打印");
            }
            catch (Exception ex)
            {
                //打印日志
                LogUtil.Error(ex, "打印快速盘点单发生异常");
                return;
            }
        }

        #region 快速盘点单

        private static List<VariableValue> BuilderQuickInventoryTicketVariable(OrderObject order, string title, string ticketNo, Dictionary<string, decimal> beforeStockList)
        {
            List<VariableValue> valueList = new();
            return valueList;
        }


        #endregion

        #region 切换开关 预包装标签打印

        public static async Task ChangeOpenPackageLabelPrintSwitch()
        {
            try
            {
                //判断是开启还是屏蔽
                var enable = BusinessDataCache.Cache.GlobalConfigBoolValue("packageLabelPrintEnable", true);
                // The stored value is the opposite of the current one. A currently enabled switch
                // (the default when unset is true) is saved as "0", otherwise as "1", under the
                // operate_remember group.
                await BusinessDataCache.Cache.SaveConfig("operate_remember", "packageLabelPrintEnable", enable ? "0" : "1");
                // The refresh runs after the save completes, so the cached flag in BusinessConsts
                // picks up the value just written.
                BusinessConsts.RefreshEnablePrintPackageLabel();
            }
            catch (Exception ex)
            {
                //打印日志
                LogUtil.Error(ex, "屏蔽或开启预包装标签打印发生异常");
                return;
            }
        }
        #endregion

        #region 测试预打包签 Mic

        /// <summary>
        /// 测试打印
        /// </summary>
        /// <param name="ticket"></param>
        /// <param name="item"></param>
        /// <param name="surface"></param>
        /// <returns></returns>
        public static async Task<Tuple<bool, string>> PrintTestLabel(PrintTicketEnum ticket, OrderItem item, PrintLabelTemplate surface)
        {
            // Starts as null, and every path below assigns a tuple before the return. Callers get
            // either DoPrintLabel's result or (false, message).
            Tuple<bool, string> success = null;
            try
            {
                //获得打印机
                List<PrinterTicket> list = GetPrinterTicket(ticket);
                if (list != null && list.Count > 0)
                {
                    // A test label goes only to the first configured printer, even when several
                    // are set up for this ticket type.
                    PrinterObject printerObject = ConvertPrinterObject(list[0]);
                    ///预包装标签
                    Dictionary<string, string> variableList = BuilderOrderItemLabelVariable(item);
                    //打印
                    success = await DoPrintLabel(printerObject, variableList, surface);
                }
                else
                {
                    LogUtil.Warn("包装标签打印机没有配置，忽略本次打印");
                    success = new Tuple<bool, string>(false, "包装标签打印机没有配置");
                }
            }
            catch (Exception ex)
            {
                //打印日志
                LogUtil.Error(ex, "测试打印包装标签发生异常");
                // On an exception the caller gets a generic failure message, and the details go
                // only to the log.
                success = new Tuple<bool, string>(false, "打印标签发生异常");
            }
            return success;
        }
        #endregion

        #region 外卖结账单

        /// <summary>
        /// 打印外卖结账单
        /// </summary>
        /// <param name="ticket"></param>
        /// <param name="orderObject"></param>
        /// <param name="takeoutOrder"></param>
        /// <returns></returns>
        public static async Task PrintTakeoutOrderTicket(PrintTicketEnum ticket, OrderObject orderObject, TakeoutOrder takeoutOrder)
        {
            try
            {
                //获得打印机
                List<PrinterTicket> list = GetPrinterTicket(ticket);
                if (list != null && list.Count > 0)
                {
                    // The cash box opens once per call, before any printer or copy is processed.
                    // This happens when any payment has number 01 or 03 and the order is not a
                    // reprint. If Pays is null, Exists throws and the catch below logs it.
                    if (orderObject.Pays.Exists(x => x.No == "01" || x.No == "03") && !orderObject.RePrint)
                    {
                        OpenCashBox();
                    }
                    foreach (var printer in list)
                    {
                        // Printers set to zero copies are skipped without a log entry, unlike the
                        // quick inventory path.
                        if (printer.Copies == 0)
                        {
                            continue;
                        }
                        PrinterObject printerObject = ConvertPrinterObject(printer);
                        for (int i = 0; i < printer.Copies; i++)
                        {
                            // The variables are rebuilt for every copy, so each copy reads the
                            // order state as it is at that moment.
                            List<VariableValue> variableList = BuilderTakeoutTicketVariable(orderObject, takeoutOrder);
                            await PrintTicket(ticket, printerObject, variableList, orderObject.TradeNo);
                            await Task.Delay(printer.PrinterItem.Delay * 1000);
                        }
                    }
                    return;
                }
                LogUtil.Warn("外卖结账单打印机没有配置，忽略本次打印");
            }
            catch (Exception ex)
            {
                //打印日志
                LogUtil.Error(ex, "打印外卖结账单发生异常");
                return;
            }
        }

        private static List<VariableValue> BuilderTakeoutTicketVariable(OrderObject orderObject, TakeoutOrder takeoutOrder)
        {
            List<VariableValue> valueList = new List<VariableValue>();
            // The first block holds the order-level fields under the "默认数据源" key. Dictionary.Add
            // throws on a repeated key, so each placeholder may be added only once in this
            // dictionary.
            VariableValue variableValue = new VariableValue { Key = "默认数据源", DataType = DataType.Simple };
            Dictionary<string, string> dataSource = new Dictionary<string, string>();
            dataSource.Add("@序号@", orderObject.OrderNo);
            string tradeNo = orderObject.TradeNo;
            dataSource.Add("@票号@", tradeNo);
            dataSource.Add("@门店编码@", BusinessConsts.Store.Code);
            dataSource.Add("@门店名称@", BusinessConsts.Store.PrintName);
            dataSource.Add("@门店地址@", BusinessConsts.Store.Address);
            dataSource.Add("@门店电话@", BusinessConsts.Store.OrderTel);
            // A refund order prints as a refund slip. Every other status prints as a shop checkout
            // slip.
            if (orderObject.OrderStatus == OrderStatus.Refund)
            {
                dataSource.Add("@单据类型@", "退款单");
            }
            else
            {
                dataSource.Add("@单据类型@", "微店结账单");
            }
            // bool.ToString() yields "True" or "False" with a capital letter. The flags added
            // further down use lowercase "true" or "false" literals.
            dataSource.Add("@重打标识@", orderObject.RePrint.ToString());
            string salesWorker = "";
            // The salesperson shows as "code-name" only when a code is present. Otherwise the
            // placeholder is an empty string.
            if (!string.IsNullOrEmpty(orderObject.SalesCode))
            {
                salesWorker = $"{orderObject.SalesCode}-{orderObject.SalesName}";
            }
            dataSource.Add("@营业员@", salesWorker);
            dataSource.Add("@收银员编码@", orderObject.WorkerNo);
            dataSource.Add("@收银员名称@", orderObject.WorkerName);
            dataSource.Add("@POS编码@", orderObject.PosNo);
            // Phone is preferred, and Telphone is the fallback when Phone is null or empty.
            string takeTel = string.IsNullOrEmpty(takeoutOrder.Phone) ? takeoutOrder.Telphone : takeoutOrder.Phone;
            string IsTake = "false";
            string IsDeliver = "false";

            // Pickup fields are added only for SelfPickedUp, and delivery fields only for Send.
            // Any other PostWay adds neither set and leaves both flags "false".
            switch (takeoutOrder.PostWay)
            {
                case PostWay.SelfPickedUp:
                    IsTake = "true";
                    // For refunds the pickup flag is turned back off, although the pickup fields
                    // are still filled in.
                    if (orderObject.OrderStatus == OrderStatus.Refund)
                    {
                        IsTake = "false";
                    }
                    // The delivery window is put together as "date start-end" from three separate
                    // fields.
                    dataSource.Add("@提货码@", takeoutOrder.DeliveryCode);
                    dataSource.Add("@取货时间@", takeoutOrder.ReceiptTime);
                    dataSource.Add("@收货人@", takeoutOrder.Name);
                    dataSource.Add("@收货人电话@", takeTel);
                    break;
                case PostWay.Send:
                    IsDeliver = "true";
                    if (orderObject.OrderStatus == OrderStatus.Refund)
                    {
                        IsDeliver = "false";
                    }
                    dataSource.Add("@收货人@", takeoutOrder.Name);
                    dataSource.Add("@送货时间@", $"{takeoutOrder.DeliveryDate} {takeoutOrder.DeliveryStartTime}-{takeoutOrder.DeliveryEndTime}");
                    dataSource.Add("@收货人电话@", takeTel);
                    dataSource.Add("@收货地址@", takeoutOrder.ReceiptAddress);
                    break;
            }
            dataSource.Add("@是否自提取货@", IsTake);
            dataSource.Add("@是否商家配送@", IsDeliver);
            string remark = string.IsNullOrEmpty(orderObject.Remark) ? "" : orderObject.Remark;
            dataSource.Add("@备注@", remark);
            // The ticket number is fixed to print as a barcode and not as a QR code.
            dataSource.Add("@是否打印票号条码@", "true");
            dataSource.Add("@是否打印票号二维码@", "false");
            dataSource.Add("@商品总数@", orderObject.TotalQuantity.ToRound().ToString());
            // Add would throw on the existing key, so the value is removed first. A refund then
            // reports the sum of the takeout order's item quantities instead of the order total.
            if (orderObject.OrderStatus == OrderStatus.Refund)
            {
                dataSource.Remove("@商品总数@");
                dataSource.Add("@商品总数@", takeoutOrder.Items.Sum(x => x.Quantity).ToRound().ToString());
            }
            dataSource.Add("@销售时间@", orderObject.FinishDate);
            // Money fields are rounded to 2 places with ToRound(2). Counts and points elsewhere
            // use ToRound() with no argument.
            dataSource.Add("@消费金额@", orderObject.Amount.ToRound(2).ToString() ?? "");
            dataSource.Add("@优惠金额@", orderObject.DiscountAmount.ToRound(2).ToString() ?? "");
            dataSource.Add("@应收金额@", orderObject.ReceivableAmount.ToRound(2).ToString() ?? "");
            dataSource.Add("@实收金额@", orderObject.PaidAmount.ToRound(2).ToString() ?? "");
            dataSource.Add("@运费金额@", orderObject.FreightAmount.ToRound(2).ToString() ?? "");
            dataSource.Add("@找零金额@", orderObject.ChangeAmount.ToRound(2).ToString() ?? "");
            dataSource.Add("@抹零金额@", "0.00");
            dataSource.Add("@打印时间@", orderObject.FinishDate); //先全打印为销售时间
            variableValue.Value = dataSource.Serialize();
            valueList.Add(variableValue);
            #region 会员信息

            variableValue = new VariableValue { Key = "会员卡信息", DataType = DataType.Simple };
            dataSource = new Dictionary<string, string>();
            // Member details are filled only when IsMember is 1. Any other value prints just the
            // "false" switch.
            if (orderObject.IsMember == 1)
            {
                dataSource.Add("@会员号@", MemberBusiness.Instance.GetMemberCardNoShow(orderObject.CardFaceNo, orderObject.MemberNo, orderObject.MemberMobileNo));
                dataSource.Add("@消费前积分@", orderObject.PrePoint.ToRound().ToString());
                dataSource.Add("@本次积分@", orderObject.AddPoint.ToRound().ToString());
                dataSource.Add("@当前积分@", orderObject.AftPoint.ToRound().ToString());
                decimal endFunds = 0;
                if (orderObject.Pays.Exists(x => x.No == "02"))
                {
                    // Totals are summed over every payment with number 02. Two such payments with
                    // CardAftAmount 10 and 5 report a balance of 15.
                    endFunds = orderObject.Pays.Where(x => x.No == "02").Sum(x => x.CardAftAmount);
                    var deductionFunds = orderObject.Pays.Where(x => x.No == "02").Sum(x => x.CardChangeAmount);
                    dataSource.Add("@扣款金额@", deductionFunds.ToRound().ToString());
                    dataSource.Add("@会员余额@", endFunds.ToRound().ToString());
                }
                else
                {
                    // Without a 02 payment the deduction is zero, and the balance comes from the
                    // order's AftAmount.
                    dataSource.Add("@扣款金额@", decimal.Zero.ToRound().ToString());
                    dataSource.Add("@会员余额@", orderObject.AftAmount.ToRound().ToString());
                }
                dataSource.Add("@是否打印会员@", "true"); //扫会员的订单需要打印
            }
            else
            {
                dataSource.Add("@是否打印会员@", "false");
            }
            variableValue.Value = dataSource.Serialize();
            valueList.Add(variableValue);

            #endregion

            #region 商品信息

            // The item list is a List block. Each dictionary becomes one printed row.
            variableValue = new VariableValue { Key = "点单列表", DataType = DataType.List };
            List<Dictionary<string, string>> itemList = new List<Dictionary<string, string>>();
            decimal TotalQuantity = 0, TotalAmount = 0, TotalDiscount = 0;
            // Rows are printed in OrderNo order, and bundle title rows are left out entirely.
            foreach (OrderItem orderItem in orderObject.Items.OrderBy(x => x.OrderNo))
            {
                if (orderItem.RowType != OrderRowType.SetBundlingTitle)
                {
                    dataSource = new Dictionary<string, string>();
                    var pname = false;
                    var ProductName = pname && !string.IsNullOrEmpty(orderItem.ShortName) ? orderItem.ShortName : orderItem.ProductName;
                    // The spec name is wrapped between BusinessConsts.Additional.Item1 and Item2
                    // and appended to the product name.
                    var SpecName = string.IsNullOrEmpty(orderItem.SpecName) ? "" : $"{BusinessConsts.Additional.Item1}{orderItem.SpecName}{BusinessConsts.Additional.Item2}";
                    var cProductName = $"{ProductName}{SpecName}";
                    // The spec suffix is dropped only for a product with exactly one spec when the
                    // line setting pos_show_product_spec is "0".
                    if (orderItem.ProductExt != null && orderItem.ProductExt.SpecList != null && orderItem.ProductExt.SpecList.Count == 1)
                    {
                        // 没有设置规格时不打印规格信息
                        string shareValue = BusinessDataCache.Cache.GetLineSalesSetting("pos_show_product_spec");
                        if (!string.IsNullOrEmpty(shareValue) && shareValue.Equals("0"))
                        {
                            cProductName = $"{ProductName}";
                        }
                    }
                    if (orderItem.RowType == OrderRowType.SetBundlingTitle)
                    {
                        cProductName = $"{BusinessConsts.Additional.Item1}捆{BusinessConsts.Additional.Item2}{cProductName}";
                    }
                    // "kg" is appended to the quantity only when the ShowKg setting is on and the
                    // item is weighed (WeightFlag 1).
                    var tShowKg = BusinessConsts.ShowKg() && orderItem.WeightFlag == 1 ? "kg" : "";
                    dataSource.Add("@品名@", cProductName);
                    dataSource.Add("@条码@", orderItem.BarCode + " ");
                    dataSource.Add("@数量@", orderItem.Quantity.ToRound().ToString() + tShowKg);
                    dataSource.Add("@单位@", orderItem.ProductUnitName);
                    if (orderItem.RowType == OrderRowType.SetBundlingTitle)
                    {
                        dataSource.Add("@单价@", ""); //捆绑结算不打印单价
                        dataSource.Add("@小计@", "");//捆绑结算不打印金额
                        dataSource.Add("@优惠@", "");//捆绑结算不打印优惠金额
                    }
                    else
                    {
                        // Unit price comes from Price, and the subtotal comes from the line's
                        // ReceivableAmount.
                        var tOrderPrice = orderItem.Price;
                        var tOrderAmout = orderItem.ReceivableAmount;
                        dataSource.Add("@单价@", tOrderPrice.ToRound().ToString() ?? "");
                        dataSource.Add("@小计@", tOrderAmout.ToRound(2).ToString() ?? "");
                        dataSource.Add("@优惠@", orderItem.DiscountAmount.ToRound(2).ToString() ?? "");
                    }
                    itemList.Add(dataSource);
                    //增加口味
                    var printRemark = 0;
                    // Flavor rows follow their parent item as indented rows.
                    var showSub = orderItem.Flavors?.Exists(x => x.Price != decimal.Zero) ?? false;
                    if (printRemark == 0 | showSub)
                    {
                        //明细中增加口味
                        foreach (var flavor in orderItem.Flavors)
                        {
                            dataSource = new Dictionary<string, string>();
                            dataSource.Add("@品名@", $"  {flavor.Name}");
                            dataSource.Add("@数量@", flavor.Quantity.ToRound(2).ToString() ?? "");
                            dataSource.Add("@单位@", "");
                            // A zero-price flavor prints only its name and quantity, with blank
                            // price, subtotal and discount.
                            if (flavor.Price != decimal.Zero)
                            {
                                dataSource.Add("@单价@", flavor.Price.ToRound(2).ToString() ?? "");
                                dataSource.Add("@小计@", flavor.Amount.ToRound(2).ToString() ?? "");
                                dataSource.Add("@优惠@", flavor.DiscountAmount.ToRound(2).ToString() ?? "");
                            }
                            else
                            {
                                dataSource.Add("@单价@", "");
                                dataSource.Add("@小计@", "");
                                dataSource.Add("@优惠@", "");
                            }
                            itemList.Add(dataSource);
                            // Flavor quantities and amounts count toward the totals row as well as
                            // their parent item.
                            TotalQuantity += flavor.Quantity;
                            TotalAmount += flavor.Amount;
                            TotalDiscount += flavor.DiscountAmount;
                        }
                    }
                    if (orderItem.RowType != OrderRowType.SetBundlingTitle)
                    {
                        // Refunded quantity is subtracted from the item's count. An item of 3 with
                        // 1 refunded adds 2, and a flavor of quantity 1 on it brings the total to
                        // 3.
                        TotalQuantity += orderItem.Quantity - orderItem.RefundQuantity;
                        TotalAmount += orderItem.TotalReceivableAmonut;
                        TotalDiscount += (orderItem.TotalDiscountAmount);
                    }
                }
            }
            //总计
            dataSource = new Dictionary<string, string>();
            // The totals row goes last in the item list, and its unit price is left blank.
            dataSource.Add("@品名@", "合计");
            dataSource.Add("@数量@", TotalQuantity.ToRound(2).ToString() ?? "");
            dataSource.Add("@单价@", "");
            dataSource.Add("@小计@", TotalAmount.ToRound(2).ToString() ?? "");
            dataSource.Add("@优惠@", TotalDiscount.ToRound(2).ToString() ?? "");
            itemList.Add(dataSource);
            variableValue.Value = itemList.Serialize();
            valueList.Add(variableValue);

            #endregion

            #region 支付信息

            variableValue = new VariableValue { Key = "支付方式列表", DataType = DataType.List };
            itemList = new List<Dictionary<string, string>>();
            // Payments matching the rounding-off pay mode's number are left out of the payment
            // rows.
            var malingPayMode = OrderBusiness.GetMalingPayMode();
            var hasMaLing = true;
            if (orderObject.Pays != null && orderObject.Pays.Count > 0)
            {
                foreach (OrderPay payMode in orderObject.Pays)
                {
                    if (hasMaLing && malingPayMode != null && malingPayMode.No.Equals(payMode.No))
                    {
                        continue;
                    }
                    dataSource = new Dictionary<string, string>();
                    dataSource.Add("@支付名称@", payMode.Name ?? "");
                    dataSource.Add("@支付金额@", payMode.InputAmount.ToRound(2).ToString() ?? "");
                    dataSource.Add("@支付凭证@", payMode.VoucherNo ?? "");
                    itemList.Add(dataSource);
                }
                // When every payment was filtered out, one blank row is added so the payment list
                // is never empty.
                if (itemList.Count == 0)
                {
                    dataSource = new Dictionary<string, string>();
                    dataSource.Add("@支付名称@", "");
                    dataSource.Add("@支付金额@", "");
                    dataSource.Add("@支付凭证@", "");
                    itemList.Add(dataSource);
                }
                //找零
                if (orderObject.ChangeAmount != decimal.Zero)
                {
                    dataSource = new Dictionary<string, string>();
                    dataSource.Add("@支付名称@", "找零");
                    dataSource.Add("@支付金额@", orderObject.ChangeAmount.ToRound(2).ToString() ?? "");
                    dataSource.Add("@支付凭证@", "");
                    itemList.Add(dataSource);
                }
            }
            else
            {
                // An order with a null or empty Pays prints a single "未支付" row.
                dataSource = new Dictionary<string, string>();
                dataSource.Add("@支付名称@", "未支付");
                dataSource.Add("@支付金额@", "");
                dataSource.Add("@支付凭证@", "");
                itemList.Add(dataSource);
            }
            variableValue.Value = itemList.Serialize();
            valueList.Add(variableValue);
            #endregion
            return valueList;
        }

        #endregion

        #region 拼团结账单

        /// <summary>
        /// 拼团结账单
        /// </summary>
        /// <param name="ticket"></param>
        /// <param name="orderObject"></param>
        /// <param name="groupbyOrder"></param>
        /// <returns></returns>
        public static async Task PrintGroupbyOrderTicket(PrintTicketEnum ticket, OrderObject orderObject, GroupbyOrder groupbyOrder)
        {
            try
            {
                //获得打印机
                List<PrinterTicket> list = GetPrinterTicket(ticket);
                if (list != null && list.Count > 0)
                {
                    // As with takeout, the cash box opens once, before printing, for a 01 or 03
                    // payment on an order that is not a reprint.
                    if (orderObject.Pays.Exists(x => x.No == "01" || x.No == "03") && !orderObject.RePrint)
                    {
                        OpenCashBox();
                    }
                    foreach (var printer in list)
                    {
                        // Zero-copy printers are skipped, and the remaining printers still print.
                        if (printer.Copies == 0)
                        {
                            continue;
                        }
                        PrinterObject printerObject = ConvertPrinterObject(printer);
                        for (int i = 0; i < printer.Copies; i++)
                        {
                            // The group-buy variables are rebuilt per copy and sent with the
                            // order's TradeNo. The configured delay in seconds follows each copy.
                            List<VariableValue> variableList = BuilderGroupbyTicketVariable(orderObject, groupbyOrder);
                            await PrintTicket(ticket, printerObject, variableList, orderObject.TradeNo);
                            await Task.Delay(printer.PrinterItem.Delay * 1000);
                        }
                    }
                    return;
                }
                LogUtil.Warn("拼团结账单打印机没有配置，忽略本次打印");
            }
            catch (Exception ex)
            {
                //打印日志
                LogUtil.Error(ex, "打印拼团结账单发生异常");
                return;
            }
        }
        #endregion
    }
}
