/*
 * Prints hang-order vouchers and per-cup labels for an order on every printer entry configured for
 * the ticket type. For a voucher, each printer entry gets the order's ticket variables once per
 * copy, with the document type in the default data source set to show whether this is a reprint.
 * For labels, InstallLabelList turns the flagged items into one variable dictionary per unit.
 * Those dictionaries are printed for every copy on every printer entry. The printed items then
 * have LabelQty set to their Quantity, which is saved through OrderBusiness only when asked.
 * Exceptions in either print path are logged and not rethrown.
 */
using NLog;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;

namespace DALLALIN.RENRIRA.AndroidBusiness;

public static partial class PrintHelper
{
    /// <summary>
    /// 打印挂单凭证
    /// </summary>
    /// <param name="ticket"></param>
    /// <param name="orderObject"></param>
    public async static Task PrintHangCheckoutTicket(PrintTicketEnum ticket, OrderObject orderObject, bool isRePrint = false)
    {
        try
        {
            var ticketList = GetPrinterTicket(ticket);
            if (ticketList != null && ticketList.Count > 0)
            {
                foreach (var item in ticketList)
                {
                    // A copy count of zero skips the entry with a warning. A negative count also
                    // prints nothing, because the copy loop below never runs.
                    if (item.Copies == 0)
                    {
                        LogUtil.Warn("挂单打印份数设置为<0>，忽略本次打印");
                        continue;
                    }

                    var pobject = ConvertPrinterObject(item);

                    for (var i = 0; i < item.Copies; i++)
                    {
                        // The variables are rebuilt for every copy, so each PrintTicket call gets
                        // its own list.
                        var variableList = BuilderTicketVariable(orderObject);
                        foreach (var itemVar in variableList)
                        {
                            if (itemVar.Key == "默认数据源")
                            {
                                // Only the first entry keyed 默认数据源 is rewritten. Its JSON is
                                // parsed into a string map, the document type is overwritten (for
                                // example 挂单凭证(补打) when isRePrint is true), and the map is
                                // serialized back into the same entry.
                                Dictionary<string, string> dataSource = JsonUtils.Deserialize<Dictionary<string, string>>(itemVar.Value.ToString());
                                // 单据类型还需要加上(补打)
                                dataSource["@单据类型@"] = "挂单凭证" + (isRePrint ? "(补打)" : "");
                                itemVar.Value = JsonUtils.Serialize(dataSource);

                                break;
                            }
                        }

                        // Copies are awaited one after another, so they print in order.
                        await PrintTicket(ticket, pobject, variableList, orderObject.TradeNo);
                    }
                }
            }
            else
            {
                LogUtil.Warn("挂单打印机没有配置，忽略本次打印");
            }
        }
        catch (Exception ex)
        {
            LogUtil.Error(ex, "打印挂单发生异常");
        }
    }

    /// <summary>
    /// 打印标签票
    /// </summary>
    /// <param name="ticket"></param>
    /// <param name="orderObject"></param>
    public async static Task PrintOrderLabel(PrintTicketEnum ticket, OrderObject orderObject, bool updateDbPrintNum = true)
    {
        try
        {
            // 设置打印标签的菜品
            var printLabelItems = orderObject.Items.FindAll(x => x.LabelPrintFlag == 1);
            if (printLabelItems.Count == 0)
            {
                LogUtil.Info("订单[" + orderObject.TradeNo + "]没有需要打印的贴杯标签");
                return;
            }

            // 整理打印数据
            var (labelList, printItemList) = InstallLabelList(ticket, orderObject, printLabelItems);
            // This list can be empty even when items are flagged. For example, outside a reprint,
            // an item with quantity 2 whose ChuDaLabelQty is already 2 gives no labels.
            if (labelList.Count == 0)
            {
                LogUtil.Info("订单[" + orderObject.TradeNo + "]没有需要打印的贴杯标签2");
                return;
            }


            var ticketList = GetPrinterTicket(ticket);
            if (ticketList != null && ticketList.Count > 0)
            {
                foreach (var item in ticketList)
                {
                    if (item.Copies == 0)
                    {
                        LogUtil.Warn("打印贴杯标签打印份数设置为<0>，忽略本次打印");
                        continue;
                    }
                    var pobject = ConvertPrinterObject(item);

                    // Each copy prints the whole label sequence before the next copy starts. With
                    // two copies and labels A and B, the order is A, B, A, B.
                    for (var i = 0; i < item.Copies; i++)
                    {
                        foreach (var labelDic in labelList)
                        {
                            await PrintLabel(ticket, pobject, labelDic, orderObject.TradeNo);
                        }
                    }
                }

                if (printItemList.Count > 0)
                {
                    foreach (var printItem in printItemList)
                    {
                        // This runs once after all printer entries and only when a printer is
                        // configured. When updateDbPrintNum is false, the change stays on the
                        // in-memory items.
                        printItem.LabelQty = printItem.Quantity;
                    }

                    if (updateDbPrintNum == true)
                        await OrderBusiness.Instance.Update(printItemList);
                }
            }
            else
            {
                LogUtil.Warn("标签打印机没有配置，忽略本次打印");
            }
        }
        catch (Exception ex)
        {
            LogUtil.Error(ex, "打印标签发生异常");
        }
    }

    #region 私有方法
    /// <summary>
    /// 设置打印标签模板的参数
    /// </summary>
    /// <returns></returns>
    static Tuple<List<Dictionary<string, string>>, List<OrderItem>> InstallLabelList(PrintTicketEnum ticket, OrderObject order, List<OrderItem> printLabelItems)
    {
        // Builds one dictionary per label, keyed by template placeholders, and also returns the
        // items that produced at least one label. The ticket argument is not read here.
        List<Dictionary<string, string>> labelList = new List<Dictionary<string, string>>();
        // 计算实际需要打印的标签数量
        decimal printLabelNum = default;
        if (order.RePrint)//补打
        {
            // This total is the denominator of #商品序号#. On a reprint, quantities 2 and 1 give 3, so
            // the labels read [1/3], [2/3] and [3/3].
            printLabelNum = printLabelItems.Sum(x => x.Quantity);
        }
        else
        {
            printLabelNum = printLabelItems.Sum(x => x.Quantity - x.ChuDaLabelQty);
        }

        // 截取票号后2位
        string orderNo = (order.TradeNo);
        int takeLeft = 2;
        // Only the last two characters are kept, and only when the number is longer than two. For
        // example, "A1057" becomes "57", while "7" stays "7".
        if (takeLeft > 0 && orderNo.Length - takeLeft > 0)
        {
            orderNo = orderNo.Substring(orderNo.Length - takeLeft);
        }

        var timeFormat = "MM-dd HH:mm";
        var orderTel = BusinessConsts.Store.OrderTel;

        // A value of 0 is passed to FormatDataSwitch as the decimal setting for the label price.
        var priceDecimal = 0;
        string shopNameAb = string.Empty;
        // In practice mode, this prefix is put before every product name.
        if (BusinessConsts.CashierMenuItemMode == CashierMenuItemModeEnum.Practise)
        {
            shopNameAb = "!练习!";
        }

        List<OrderItem> printItemList = new List<OrderItem>();
        int currentItemSort = 1;
        //转换
        foreach (OrderItem orderItem in printLabelItems)
        {
            decimal price = default;
            // Flavor cost is spread across units. Price 12 with FlavorAmount 3 and quantity 3
            // gives 13. A zero quantity leaves the price at 0 and skips the division.
            if (orderItem.Quantity != decimal.Zero)
            {
                price = orderItem.Price + (orderItem.FlavorAmount / orderItem.Quantity);
                price = price.FormatDataSwitch(priceDecimal).GetDecimal();
            }

            bool existPrint = false;
            decimal currentPrintNum = default;
            if (order.RePrint)//补打
            {
                currentPrintNum = orderItem.Quantity;
            }
            else
            {
                currentPrintNum = orderItem.Quantity - orderItem.ChuDaLabelQty;
            }

            // The integer counter is compared with a decimal, so a remainder of 1.5 yields two
            // labels, and zero or a negative remainder yields none.
            for (int i = 0; i < currentPrintNum; i++)
            {
                var labelDic = new Dictionary<string, string>();
                labelDic["#桌号#"] = order.TableName;
                labelDic["#营业模式#"] = order.PostWay.ToString();
                labelDic["#商品序号#"] = $"[{currentItemSort}/{printLabelNum}]";
                labelDic["#订单序号#"] = order.OrderNo;
                if (BusinessConsts.CashierMenuItemMode == CashierMenuItemModeEnum.Practise)
                {
                    //练习模式
                    labelDic["#订单序号#"] = "999";
                }

                // The reprint form is set after the practice value, so on a reprint it replaces
                // "999".
                if (order.RePrint)
                {
                    labelDic["#订单序号#"] = "." + order.OrderNo;
                }
                labelDic["#店铺名称#"] = BusinessConsts.Store.PrintName;
                labelDic["#金额#"] = $"￥{price}";
                labelDic["#价格#"] = $"￥{price}";
                labelDic["#票号#"] = orderNo;
                labelDic["#做法#"] = orderItem.LabelFlavorNames;
                string productName = orderItem.ShortName;
                if (!string.IsNullOrEmpty(orderItem.SpecName))
                {
                    productName = $"{orderItem.ShortName}[{orderItem.SpecName}]";
                }

                labelDic["#条码#"] = orderItem.BarCode;
                labelDic["#品名#"] = shopNameAb + productName;
                labelDic["#单位#"] = orderItem.ProductUnitName;
                // Each label stands for a single unit, so the quantity is always "1".
                labelDic["#数量#"] = "1";
                labelDic["#品牌#"] = orderItem.BrandName;
                // The finish date is formatted as month-day hour:minute.
                labelDic["#打印时间#"] = Convert.ToDateTime(order.FinishDate).ToString(timeFormat);

                // The sequence number continues across items, so a second item's labels follow on
                // from the first item's labels.
                currentItemSort += 1;

                labelList.Add(labelDic);
                existPrint = true;
            }

            // Items that produced no label are left out, so the caller does not update their
            // LabelQty.
            if (existPrint)
            {
                printItemList.Add(orderItem);
            }
        }

        return new Tuple<List<Dictionary<string, string>>, List<OrderItem>>(labelList, printItemList);
    }
    #endregion
}
