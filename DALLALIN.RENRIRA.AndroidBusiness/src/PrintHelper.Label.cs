/*
 * Builds and prints product labels. GetPrinterTicket picks the cached printer tickets for one
 * ticket kind and attaches each ticket's printer. ConvertPrinterObject turns a ticket into a
 * printer object. BuilderOrderItemLabelVariable maps '#…#' placeholders to an order item's values.
 * PrintLabel chooses a JSON template from global config by ticket kind, deserializes it and passes
 * it to DoPrintLabel, which fills the placeholders and sends the content to the printer.
 */
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using OrderItem = DALLALIN.RENRIRA.AndroidModel.DataModels.OrderItem;
using Product = DALLALIN.RENRIRA.AndroidModel.Product;
namespace DALLALIN.RENRIRA.AndroidBusiness
{


    public static partial class PrintHelper
    {
        /// <summary>
        /// Matches tickets whose PrintTicket string equals the enum name, then sets each match's
        /// PrinterItem to the cached printer with the same Id. Returns an empty list when the cache
        /// has no tickets.
        /// </summary>
        public static List<PrinterTicket> GetPrinterTicket(PrintTicketEnum ticket)
        {
            List<PrinterTicket> list = new List<PrinterTicket>();
            try
            {
                List<PrinterTicket> ticketSet = BusinessDataCache.Cache.PrinterTickets;
                if (ticketSet != null)
                {
                    list = ticketSet.FindAll((x) => { return x.PrintTicket == ticket.ToString(); });
                }
                if (!list.IsNullOrEmpty())
                {
                    list.ForEach((r) =>
                    {
                        // Find yields null when no printer matches. The assignment changes the
                        // cached ticket objects themselves, so every caller of the cache sees it.
                        r.PrinterItem = BusinessDataCache.Cache.PrinterItems.Find((t) => { return t.Id == r.PrinterId; });
                    });
                }
            }
            catch (Exception exp)
            {
                // The exception is swallowed, and the caller gets the list as it stood, possibly
                // with only some PrinterItem values set.
                LogUtil.Error(exp, "加载打印单据列表异常");
            }

            return list;
        }


        private static Dictionary<string, decimal> dic = new Dictionary<string, decimal>();
        /// <summary>
        /// Passes the ticket's PrinterItem to the overload, which is null if GetPrinterTicket found
        /// no matching printer.
        /// </summary>
        public static PrinterObject ConvertPrinterObject(PrinterTicket printerTicket, bool openCashbox = false)
        {
            PrinterObject pobject = ConvertPrinterObject(printerTicket.PrinterItem, openCashbox);
            return pobject;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each placeholder must be added exactly once
        /// on every path below.
        /// </summary>
        private static Dictionary<string, string> BuilderOrderItemLabelVariable(OrderItem item)
        {
            Dictionary<string, string> variable = new Dictionary<string, string>();
            variable.Add("#店铺名称#", BusinessConsts.Store.PrintName);
            variable.Add("#收银员#", BusinessConsts.Worker.Name);
            variable.Add("#外送电话#", BusinessConsts.Store.OrderTel);
            variable.Add("#POS编码#", BusinessDataCache.Cache.Authc.PosNo);
            variable.Add("#打印时间#", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            variable.Add("#票号#", item.TradeNo.ToString());
            variable.Add("#条码#", item.BarCode);
            variable.Add("#商品序号#", item.OrderNo.ToString());
            variable.Add("#订单序号#", item.OrderNo.ToString());
            variable.Add("#规格#", item.SpecName);
            variable.Add("#品名#", item.ProductName);
            variable.Add("#单位#", item.ProductUnitName);
            variable.Add("#品牌#", item.BrandName);
            variable.Add("#价格#", item.Price.ToRound().ToString());
            // The cast to Product throws if ProductExt holds any other type.
            string validdays = (item.ProductExt != null ? ((Product)item.ProductExt).ValidDays.ToString() : string.Empty);
            variable.Add("#保质期#", validdays);
            decimal total = item.TotalReceivableAmonut; //修改为应收金额
            bool showMaling = BusinessDataCache.Cache.GlobalConfigBoolValue("cart_show_single_maling", false);
            bool maling_signle_calc = BusinessDataCache.Cache.GlobalConfigBoolValue("malingSignleEnable", false);
            // Both config flags must be on. The rounding amount is negated and added to the total:
            // if CalculateMaling returns 0.37 for a total of 12.37, the total becomes 12.00.
            if (showMaling && maling_signle_calc)
            {
                decimal signleMaling = OrderBusiness.Instance.CalculateMaling(total, "malingSingleRule", "malingSignleEnable") * -1;
                if (signleMaling != 0)
                {
                    total = total + signleMaling;
                }
            }

            // For weighted items, the printed barcode is generated from the stored code, the
            // weighing mode, the amount and the quantity, at length 13. Other items print their
            // stored BarCode.
            if (item.WeightFlag == 1)
            {
                variable.Add("#数量#", item.Quantity.ToString());
                // The amount uses decimal's default formatting after the ￥ sign, so 12.00 prints
                // as "￥12.00".
                variable.Add("#金额#", string.Format("{0}{1}", "￥", total));
                Tuple<bool, string> result = OrderUtils.GeneratePrintBarcode(item.BarCode, item.WeightWay, total, item.Quantity, 13);
                if (result.Item1)
                {
                    variable.Add("#条形码#", result.Item2);
                }
                else
                {
                    // On failure the reason is logged and the key is still added, as an empty
                    // string, so the template always finds it.
                    LogUtil.Error("生成条码错误<" + result.Item2 + ">", (Exception)null);
                    variable.Add("#条形码#", string.Empty);
                }
            }
            else
            {
                variable.Add("#数量#", item.Quantity.ToString());
                variable.Add("#金额#", string.Format("{0}{1}", "￥", total));
                variable.Add("#条形码#", item.BarCode);
            }
            string productArea = (item.ProductExt != null ? ((Product)item.ProductExt).ProductArea : string.Empty);
            variable.Add("#产地#", productArea);
            return variable;
        }

        #region Print Label

        private static string[] NeedNewLinePrintItemNames = new string[] { };
        private static string[] NeedSplitPrintItemNames = new string[] { "品名" };

        private readonly static object _lockerTemplate = new object();

        /// <summary>
        /// Returns true only when an exception was caught. A missing template, or a ticket kind
        /// other than the two label kinds, only logs a warning and returns false.
        /// </summary>
        private static async Task<bool> PrintLabel(PrintTicketEnum ticket, PrinterObject pobject,
            Dictionary<string, string> args, string busNo)
        {
            bool isException = false;
            try
            {
                string template = null;
                switch (ticket)
                {
                    case PrintTicketEnum.PackageLabel:
                        template = BusinessDataCache.Cache.GlobalConfigStringValue("package_label_template");
                        break;
                    case PrintTicketEnum.WaterLabel:
                        template = BusinessDataCache.Cache.GlobalConfigStringValue("water_label_template");
                        break;
                }
                if (!string.IsNullOrEmpty(template))
                {
                    PrintLabelTemplate surface = JsonUtils.Deserialize<PrintLabelTemplate>(template);
                    // The tuple returned by DoPrintLabel is not read here, so a failure reported
                    // that way leaves isException false.
                    await DoPrintLabel(pobject, args, surface);
                }
                else
                {
                    LogUtil.Warn(ticket.ToString() + "<" + busNo + ">标签没有打印,原因:未设置模板", null);
                }
            }
            catch (Exception exp)
            {
                isException = true;
                LogUtil.Error(exp, "打印标签<" + ticket.ToString() + ">信息异常");
            }
            return isException;
        }
        /// <summary>
        /// The template parses itself against the printer object and the placeholder values into
        /// print content. PrinterUtils' result tuple is returned unchanged.
        /// </summary>
        public static async Task<Tuple<bool, string>> DoPrintLabel(PrinterObject pobject, Dictionary<string, string> args, PrintLabelTemplate surface)
        {
            List<PrintContent> list = surface.Parse(pobject, args);
            return await PrinterUtils.PrintContent(pobject, list);
        }
        #endregion
    }
}
