/*
 * Builds ticket content and sends it to configured printers for checkout receipts, test prints and
 * shift-handover tickets, and opens the cash drawer through a receipt printer. Checkout printing
 * may first open the drawer. It then prints the configured number of copies on each printer
 * assigned to the ticket type. The drawer path reads global settings, finds the printer by id, and
 * sends raw ESC/POS bytes as Base64 content. Both DoPrint overloads turn content or a parsed
 * DesignerSurface template into printer output. Most public methods log exceptions and return a
 * failure result, while PrintShiftTicket rethrows.
 */
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public static partial class PrintHelper
    {
        /// <summary>
        /// Packs every placeholder value into one data source of simple type, whose value is the
        /// placeholder-to-text map serialized as a JSON string. Both the member number and the old
        /// card number use the same display form of the member's default card, so
        /// member.DefaultCard must not be null. Print time is local time as "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        private static List<VariableValue> BuilderVipCardExchangeVariable(Member member, string newCardNo, string totalAmount)
        {
            List<VariableValue> args = new List<VariableValue>();
            VariableValue datasource = new VariableValue();
            datasource.Key = "默认数据源";
            datasource.DataType = DataType.Simple;
            var dicData = new Dictionary<string, string>();
            dicData.Add("@门店名称@", BusinessConsts.Store.PrintName);
            dicData.Add("@门店编码@", BusinessConsts.StoreNo);
            dicData.Add("@收银员编码@", BusinessConsts.Worker.No);
            dicData.Add("@收银员名称@", BusinessConsts.Worker.Name);
            dicData.Add("@POS编码@", BusinessConsts.PosNo);
            dicData.Add("@会员号@", MemberBusiness.Instance.GetMemberCardNoShow(member.DefaultCard.CardFaceNo, member.DefaultCard.CardNo, member.Mobile, null));
            dicData.Add("@打印时间@", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            dicData.Add("@会员姓名@", member.Name);
            dicData.Add("@会员旧卡号@", MemberBusiness.Instance.GetMemberCardNoShow(member.DefaultCard.CardFaceNo, member.DefaultCard.CardNo, member.Mobile, null));
            dicData.Add("@会员新卡号@", newCardNo);
            dicData.Add("@卡内余额@", totalAmount);
            datasource.Value = JsonUtils.Serialize(dicData);
            args.Add(datasource);
            return args;
        }

        /// <summary>
        /// 测试打印
        /// </summary>
        /// <param name="ticket"></param>
        /// <param name="pcontent"></param>
        /// <returns></returns>
        public static async Task<Tuple<bool, String>> PrintTestTicket(PrintTicketEnum ticket, List<PrintContent> pcontent)
        {
            // Stays (true, null) only if DoPrint reports that. A missing printer or an exception
            // gives false with a message.
            Tuple<bool, String> res = null;
            try
            {
                List<PrinterTicket> printers = GetPrinterTicket(ticket);
                if (printers != null && printers.Count > 0)        //启用打印
                {
                    // Only the first configured printer is used, converted with the flag false.
                    // The cash-drawer path passes true.
                    res = await DoPrint(ConvertPrinterObject(printers[0], false), pcontent);
                }
                else
                {
                    LogUtil.Warn("结账单打印机没有配置，忽略本次打印");//报警提示
                    res = new Tuple<bool, String>(false, "结账单打印机没有配置");
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "打印结账单发生异常");
                res = new Tuple<bool, string>(false, "打印结账单发生异常");
            }
            return res;
        }

        /// <summary>
        /// 开打钱箱
        /// </summary>
        /// <returns></returns>
        public static async Task<Tuple<bool, string>> OpenCashBox(OrderObject orderObject = null)
        {
            try
            {
                // A missing "cashboxEnable" setting counts as false, so the drawer stays shut
                // unless it is switched on explicitly.
                if (!BusinessDataCache.Cache.GlobalConfigBoolValue("cashboxEnable", false))
                {
                    var errMsg = "未开启钱箱配置";
                    LogUtil.Error(errMsg);
                    return new Tuple<bool, String>(false, errMsg);
                }
                var cashboxParameter = BusinessDataCache.Cache.GlobalConfigStringValue("cashboxParameter");
                if (string.IsNullOrEmpty(cashboxParameter))
                {
                    var errMsg = "启用钱箱，但未配置钱箱";
                    LogUtil.Error(errMsg);
                    return new Tuple<bool, String>(false, errMsg);
                }

                // A parameter that fails to deserialize, or that deserializes to null, ends up in
                // the catch below. The catch returns the generic failure message.
                CashBoxParam cbp = JsonUtils.Deserialize<CashBoxParam>(cashboxParameter);
                string device = cbp.Device;
                // The stored integer is cast without checking, so values outside the enum reach
                // the default branch.
                CashBoxConnectTypeEnum connectType = (CashBoxConnectTypeEnum)cbp.ConnectType;
                switch (connectType)
                {
                    case CashBoxConnectTypeEnum.Printer:
                        {
                            if (string.IsNullOrEmpty(device))
                            {
                                var errMsg = "设置通过收银打印机连接，但未选择打印设备";
                                LogUtil.Error(errMsg);
                                return new Tuple<bool, String>(false, errMsg);
                            }
                            List<PrinterItem> printers = BusinessDataCache.Cache.PrinterItems;
                            if (printers == null || printers.Count == 0)
                            {
                                var errMsg = "设置通过收银打印机连接，但未配置对应打印机";
                                LogUtil.Error(errMsg);
                                return new Tuple<bool, String>(false, errMsg);
                            }

                            // The configured device string is compared with printer Id by plain
                            // equality. The first match wins.
                            var printer = printers.FirstOrDefault(x => x.Id == device);
                            if (printer == null)
                            {
                                var errMsg = "设置通过收银打印机连接，但找不到对应打印机";
                                LogUtil.Error(errMsg);
                                return new Tuple<bool, String>(false, errMsg);
                            }

                            return await OpenCashBoxByPrinter(printer, orderObject);
                        }
                    // Keyboard-connected drawers get the same unsupported result as unknown types.
                    case CashBoxConnectTypeEnum.Keyboard:
                        return new Tuple<bool, String>(false, "暂未支持该种钱箱配置");
                    default:
                        return new Tuple<bool, String>(false, "暂未支持该种钱箱配置");
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "打开钱箱发生异常");
                return new Tuple<bool, String>(false, "打开钱箱发生异常");
            }
        }

        /// <summary>
        /// 开打钱箱
        /// </summary>
        /// <returns></returns>
        public static Task<Tuple<bool, String>> OpenCashBoxByPrinter(PrinterItem printer, OrderObject orderObject = null)
        {
            // The init command is always queued and sent. Only the drawer command depends on the
            // checks below, so a printer still receives the init bytes when the drawer stays shut.
            var printContents = new List<PrintContent>();
            //步骤1:获取指定机型
            PrinterObject po = ConvertPrinterObject(printer, true);
            var command = po.EscPosCommand;
            var pc1 = new PrintContent
            {
                Format = RowFormat.Line,
                BitmapFile = ParseEscPosCommand(command.InitCommand)
            };
            printContents.Add(pc1);

            // With no order, with the pay-type cache null, or with an order that has no payments,
            // the drawer opens. Otherwise it opens only if some payment's No matches a pay mode
            // with MoneyBoxFlag 1. For example, cash (flag 1) plus card opens it, and card alone
            // (flag 0) does not.
            var openFlag = false;
            if (orderObject != null)
            {
                var payList = BusinessDataCache.Cache.PayTypes;
                if (payList != null && orderObject.Pays.Count > 0)
                {
                    var payTypeHash = new Dictionary<string, object>();
                    foreach (PayMode payMode in payList)
                    {
                        if (payMode.MoneyBoxFlag == 1)
                        {
                            // Dictionary.Add throws if two flagged pay modes share the same No.
                            payTypeHash.Add(payMode.No, payMode);
                        }
                    }
                    foreach (var payOrder in orderObject.Pays)
                    {
                        if (payTypeHash.ContainsKey(payOrder.No))
                        {
                            openFlag = true;
                            break;
                        }
                    }
                }
                else
                {
                    openFlag = true;
                }
            }
            else
            {
                openFlag = true;
            }
            // The non-short-circuit & evaluates both flags, with the same result as &&. The
            // printer's own OpenCashbox setting must also be on.
            if (po.OpenCashbox & openFlag)
            {
                var cbcommand = ParseEscPosCommand(command.CashboxCommand);
                var pc2 = new PrintContent
                {
                    Format = RowFormat.Line,
                    BitmapFile = cbcommand
                };
                printContents.Add(pc2);

                // The operation log records the raw comma-separated command text, not the Base64
                // form.
                var log = $"门店:{BusinessConsts.Store.Name},[{BusinessConsts.Worker.Name}]执行了[开钱箱]操作{command.CashboxCommand}";
                LogBusiness.Instance.Write(LogAction.KeypadEvent, ModuleKeyCode.OpenCashDrawer, log, "");
            }

            // The printer task is returned unawaited. Failures inside it surface at the caller's
            // await, which is inside the try block in OpenCashBox.
            return PrinterUtils.PrintContent(po, printContents);
        }

        /// <summary>
        /// Expects comma-separated decimal byte values; "27, 64" becomes bytes 27 and 64, then
        /// Base64 "G0A=". Whitespace around each value is trimmed. A non-number or an empty command
        /// throws FormatException. A value over 255 or below 0 throws OverflowException.
        /// </summary>
        private static string ParseEscPosCommand(string command)
        {
            var cmds = command.Split(',');
            var cmdbytes = new List<byte>();
            foreach (string cmd in cmds)
            {
                cmdbytes.Add(Convert.ToByte(cmd.Trim()));
            }
            // The bytes travel Base64-encoded in BitmapFile, which the printer layer sends out as
            // they are; text in Content is encoded as GBK, which would change bytes above 127.
            return Convert.ToBase64String(cmdbytes.ToArray());
        }

        /// <summary>
        /// The drawer opens only when a printer is configured for this ticket type, and the order
        /// must not be a reprint. It opens before the "ticketPrintEnable" check, so the drawer
        /// still opens when receipt printing is switched off. The drawer result is ignored.
        /// </summary>
        public static async Task PrintCheckoutTicket(PrintTicketEnum ticket, OrderObject orderObject)
        {
            try
            {
                List<PrinterTicket> printers = GetPrinterTicket(ticket);
                if (printers != null && printers.Count > 0)        //启用打印
                {
                    if (!orderObject.RePrint)
                    {
                        //开钱箱
                        await OpenCashBox(orderObject);
                    }
                    // A missing "ticketPrintEnable" setting counts as true.
                    if (!BusinessDataCache.Cache.GlobalConfigBoolValue("ticketPrintEnable", true))
                    {
                        LogUtil.Info("打印销售单开关关闭，忽略本次打印");
                        return;
                    }
                    foreach (PrinterTicket pt in printers)
                    {
                        // Zero copies skips this printer. A negative count also prints nothing,
                        // because the loop below never runs.
                        if (pt.Copies == 0)
                        {
                            LogUtil.Warn("结账单打印份数设置为<0>，忽略本次打印");
                            continue;
                        }
                        PrinterObject pobject = ConvertPrinterObject(pt, false);
                        for (int i = 0; i < pt.Copies; i++)
                        {
                            // Content is rebuilt for each copy, always with the Sell layout, while
                            // PrintTicket below receives the caller's ticket type.
                            List<PrintContent> printContents = await GetPrintContents(orderObject, PrintTicketEnum.Sell, pobject);
                            if (printContents == null)
                            {
                                LogUtil.Warn("没有设置打印模板");
                                // A null result skips both this copy and its delay.
                                continue;
                            }
                            await PrintTicket(ticket, pobject, null, orderObject.TradeNo, printContents);
                            // Waits Delay seconds after every copy, the last one included. For
                            // example, Delay 2 with 3 copies adds 6 seconds in total.
                            await Task.Delay(pt.PrinterItem.Delay * 1000);
                        }
                    }
                }
                else
                {
                    LogUtil.Warn("结账单打印机没有配置，忽略本次打印");//报警提示
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so callers cannot tell whether anything
                // printed.
                LogUtil.Error(ex, "打印结账单发生异常");
            }
        }

        /// <summary>
        /// Returns true only when an exception occurred. A successful print, a print the printer
        /// reports as failed, and a missing template all return false.
        /// </summary>
        private static async Task<bool> PrintTicket(PrintTicketEnum ticket, PrinterObject pobject, List<VariableValue> args, string busNo = null, List<PrintContent> printContents = null)
        {
            bool isException = false;
            try
            {
                DesignerSurface designerSurface = null;
                if (printContents != null)
                {
                    // Ready-made content goes through an empty DesignerSurface. The content
                    // overload of DoPrint then parses printContents directly, and its result is
                    // discarded.
                    designerSurface = new DesignerSurface();
                    await DoPrint(pobject, args, designerSurface, printContents);
                    return false;
                }

                //步骤2:获取通用模板
                string key = string.Format("{0}_通用模版_{1}", ticket, pobject.PageWidth);
                string printstr = BusinessDataCache.Cache.GetConfigStringValue(key);
                if (!string.IsNullOrWhiteSpace(printstr))
                {
                    // Uses the print engine's own JSON deserializer rather than JsonUtils.
                    designerSurface = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.JSON.Deserialize<DesignerSurface>(printstr);
                    await DoPrint(pobject, args, designerSurface);
                }
                else
                {
                    LogUtil.Warn($"{ticket}<{busNo}>没有打印,原因:没有找到模板");
                }
            }
            catch (Exception ex)
            {
                isException = true;
                LogUtil.Error(ex, "打印单据<" + ticket.ToString() + ">信息异常");
            }
            return isException;
        }

        /// <summary>
        /// 执行打印 需要判断有没有开启打印功能
        /// </summary>
        /// <param name="pobject"></param>
        /// <param name="pcontent"></param>
        /// <returns></returns>
        public static async Task<Tuple<bool, String>> DoPrint(PrinterObject pobject, List<PrintContent> pcontent)
        {
            // For the scale brand named below, nothing is parsed or sent, and the default (true,
            // null) is returned.
            Tuple<bool, String> res = new Tuple<bool, String>(true, null);
            if (pobject.BrandName != "托利多iSmart或FreshWayPC秤")
            {
                PrinterTemplate template = new PrinterTemplate();
                // The template rewrites the content for this printer before it is sent.
                pcontent = template.Parse(pobject, pcontent);

                //调用打印
                res = await PrinterUtils.PrintContent(pobject, pcontent);
            }
            return res;
        }

        /// <summary>
        /// 打印文档
        /// </summary>
        /// <param name="pobject">打印机</param>
        /// <param name="args">绑定数据</param>
        /// <param name="surface">模板数据</param>
        /// <param name="printContents">打印内容</param>
        public static async Task<Tuple<bool, String>> DoPrint(PrinterObject pobject, List<VariableValue> args, DesignerSurface surface, List<PrintContent> printContents = null)
        {
            // A null surface returns (false, null) without printing.
            Tuple<bool, String> res = new Tuple<bool, String>(true, null);
            if (surface != null)
            {
                PrinterTemplate template = null;
                if (surface.DataSource != null)
                {
                    // Data-source binding runs only when the surface defines a data source;
                    // otherwise template stays null.
                    template = surface.Parse(args);
                }

                List<PrintContent> pcontents = null;
                // For this scale brand, text content is built and then cleared without being sent.
                // The result stays (true, null).
                if (pobject.BrandName == "托利多iSmart或FreshWayPC秤")
                {
                    if (printContents == null)
                    {
                        pcontents = template.Parse2TextContent(pobject, args);
                    }
                    else
                    {
                        template = new PrinterTemplate();
                        pcontents = template.Parse2TextContent2(pobject, printContents);
                    }
                    pcontents.Clear();
                }
                else
                {
                    if (printContents == null)
                    {
                        pcontents = template.ParseEx(pobject, args);
                    }
                    else
                    {
                        // Supplied content replaces any template produced from the surface, so
                        // only printContents is printed.
                        template = new PrinterTemplate();
                        pcontents = template.Parse(pobject, printContents);
                    }

                    //调用打印
                    res = await PrinterUtils.PrintContent(pobject, pcontents);
                }
            }
            else
            {
                res = new Tuple<bool, String>(false, null);
            }

            return res;
        }

        /// <summary>
        /// 打印交班单
        /// </summary>
        /// <param name="title"></param>
        /// <param name="shiftOrder"></param>
        /// <returns></returns>
        public static async Task<bool> PrintShiftTicket(string title, ShiftOverTicket shiftOrder)
        {
            // Stays false if no printer or copy is attempted.
            PrintTicketEnum ticket = PrintTicketEnum.ShiftOver;
            bool res = false;
            try
            {
                List<PrinterTicket> printers = GetPrinterTicket(ticket);
                if (printers != null && printers.Count > 0)        //启用打印
                {
                    foreach (PrinterTicket pt in printers)
                    {
                        if (pt.Copies == 0)
                        {
                            LogUtil.Warn("寄存单打印份数设置为<0>，忽略本次打印");
                            continue;
                        }
                        PrinterObject pobject = ConvertPrinterObject(pt, false);
                        for (int i = 0; i < pt.Copies; i++)
                        {
                            // Variables are rebuilt for every copy, using the converted printer
                            // object.
                            List<VariableValue> args = BuilderShiftTicketVariable(shiftOrder, title, pobject);

                            // Only the last copy's result is kept. It is true when that copy's
                            // PrintTicket call threw.
                            res = await PrintTicket(ticket, pobject, args, shiftOrder.No);
                        }
                    }
                }
                else
                {
                    LogUtil.Warn("交班单打印机没有配置，忽略本次打印");
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "打印交班单发生异常");
                // Unlike the other print methods here, the exception is rethrown after logging.
                throw;
            }
            return res;
        }
    }
}
