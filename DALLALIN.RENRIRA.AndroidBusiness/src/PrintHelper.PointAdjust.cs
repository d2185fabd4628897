/*
 * Prints a member points adjustment slip on each printer set up for the given ticket type. For
 * each printer entry with a copy count above zero, it picks a line width from the page width. It
 * then builds a fresh three-area template for each copy: a header with the title, cashier, till
 * and member, then the point figures, then the reason, order number and print time. The template
 * is bound to a data source filled from the dictionary, rendered, and sent to the printer, with a
 * pause after each copy. Any exception stops all further printing and is only logged.
 */
using EPOS.Core.PrintEngine;
using EPOS.Core.PrintEngine.DataPrint;
using NLog.Filters;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using System.Diagnostics;
using System.Net.Security;
using System.Reflection.Emit;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public static partial class PrintHelper
    {
        /// <summary>
        /// 会员积分调整打印
        /// </summary>
        /// <param name="ticket">调整</param>
        /// <param name="title">标题</param>
        /// <param name="dic">数据</param>
        public static async Task PrintPointAjustTicket(PrintTicketEnum ticket, string title, Dictionary<string, string> dic)
        {
            try
            {
                #region 查询打印机小票

                Stopwatch st = new Stopwatch();
                st.Start();
                // A null or empty result goes to the warning branch at the end, so nothing prints
                // and nothing throws.
                var list = GetPrinterTicket(ticket);

                if (list is not null && list.Count > 0)
                {
                    foreach (var printTicket in list)
                    {
                        // A zero copy count skips this printer with a warning and moves on to the
                        // next one. The copy loop below also runs no times for a negative count,
                        // but without the warning.
                        if (printTicket.Copies == 0)
                        {
                            LogUtil.Warn("会员积分调整单打印份数设置为<0>，忽略本次打印");
                            continue;
                        }
                        // The converted printer object supplies the page width used for the line
                        // width and is the target passed to PrintTicket.
                        var printObj = ConvertPrinterObject(printTicket, false);
                        // The line width is a character count taken from the page width: 80 gives
                        // 48, 76 gives 35, and any other width (for example 58) gives 32. Every
                        // item width, the dash rule and the separator padding use it.
                        var size = printObj.PageWidth == 80 ? 48 : printObj.PageWidth == 76 ? 35 : 32;
                        // The whole template and data source are rebuilt for every copy, so each
                        // copy gets its own print time.
                        for (int i = 0; i < printTicket.Copies; i++)
                        {
                            // The same blank spacer instance opens area 1 and closes area 3, so
                            // editing it changes both places.
                            var emptyLine = new PrintItemTemplate()
                            {
                                IsPrintEmpty = true,
                                Width = size,
                                DefaultValue = " ",
                                NewLine = true,
                                ItemType = PrintItemType.Text,
                                ItemCode = PrintItemNameEnums.AutoText
                            };

                            EPOS.Core.PrintEngine.PointAdjustDataSourcePrintTemplate pst = new()
                            {

                            };
                            #region 第一部分
                            // The title wraps onto new lines (ChangeLine) instead of being cut,
                            // and prints at double height and width.
                            var itemtitle = new PrintItemTemplate()
                            {
                                Align = PrintItemAlign.Center,
                                CutType = PrintItemCutType.ChangeLine,
                                DefaultValue = title,
                                IsPrintEmpty = true,
                                NewLine = true,
                                Width = size,
                                ItemCode = PrintItemNameEnums.AutoText,
                                FontSize = PrintItemFontSize.DoubleHeightWidth,
                            };


                            // The cashier line is cloned from the title so that it keeps the
                            // title's cut type, new-line and print-empty settings. After cloning,
                            // only the alignment, label, font, default value and bound field
                            // change. Later items are cloned from this one, so changing it changes
                            // them too.
                            var cashier = ObjectCopyUtil.DeepCloneByEmit<PrintItemTemplate>(itemtitle);
                            cashier.Align = PrintItemAlign.Left;
                            cashier.Title = "收银员";
                            cashier.FontSize = PrintItemFontSize.Normal;
                            cashier.ItemCode = PrintItemNameEnums.Cashier;
                            cashier.DefaultValue = "";

                            var posno = ObjectCopyUtil.DeepCloneByEmit<PrintItemTemplate>(cashier);
                            posno.Title = "收银机";
                            posno.Width = size;
                            posno.ItemCode = PrintItemNameEnums.PosNo;
                            // The default is set empty here as well, so nothing shows as the
                            // default when the till number is empty.
                            posno.DefaultValue = "";

                            var vipName = ObjectCopyUtil.DeepCloneByEmit<PrintItemTemplate>(cashier);
                            vipName.Title = "姓名";
                            vipName.ItemCode = PrintItemNameEnums.VipName;

                            var vipNo = ObjectCopyUtil.DeepCloneByEmit<PrintItemTemplate>(cashier);
                            vipNo.Title = "会员号";
                            vipNo.ItemCode = PrintItemNameEnums.VipNo;

                            // A row of dashes exactly as long as the line width, for example 48
                            // dashes at width 48. This one instance closes both area 1 and area 2.
                            var line = new PrintItemTemplate
                            {
                                ItemCode = PrintItemNameEnums.AutoText,
                                Align = PrintItemAlign.Center,
                                ItemType = PrintItemType.Text,
                                CutType = PrintItemCutType.CutRight,
                                DefaultValue = "-".PadRight(size, '-'),
                                Width = size
                            };

                            // The separator takes the title's centring and wrapping but uses the
                            // normal font. Its text is the ticket enum's name, padded with dashes
                            // to the line width by PadBSide.
                            var spitline = ObjectCopyUtil.DeepCloneByEmit<PrintItemTemplate>(itemtitle);
                            spitline.DefaultValue = $"{ticket}".PadBSide(size, '-');
                            spitline.FontSize = PrintItemFontSize.Normal;


                            // Item order here is the order within area 1: blank line, title, dash
                            // rule, cashier, till, name, member number, separator.
                            List<PrintItemTemplate> item1 = new List<PrintItemTemplate>() { emptyLine, itemtitle, line, cashier, posno, vipName, vipNo, spitline };

                            // SortIndex 1 to 3 number the three areas in the order they are added.
                            // The empty loop property gives no loop data source to repeat over.
                            pst.PrintAreas.Add(new PrintArea() { Items = item1, SortIndex = 1, LoopDataSourceProperty = "" });

                            #endregion
                            #region 第二部分

                            // The label is built from the "operat" dictionary value plus the
                            // points suffix. A missing key throws KeyNotFoundException, which the
                            // outer catch logs, and that ends the whole print run.
                            var pointTitle = new PrintItemTemplate
                            {
                                ItemCode = PrintItemNameEnums.Point,
                                Align = PrintItemAlign.Left,
                                ItemType = PrintItemType.Text,
                                Title = dic["operat"] + "积分",
                                DefaultValue = "",
                                NewLine = true,
                                Width = size
                            };
                            // The two balance lines are marked as numbers and wrap onto new lines,
                            // unlike the points line they are cloned from. The after-balance line
                            // inherits these settings from this one.
                            var beforePoint = ObjectCopyUtil.DeepCloneByEmit<PrintItemTemplate>(pointTitle);
                            beforePoint.Title = "调整前积分";
                            beforePoint.Width = size;
                            beforePoint.NewLine = true;
                            beforePoint.ItemCode = PrintItemNameEnums.BeforePoint;
                            beforePoint.CutType = PrintItemCutType.ChangeLine;
                            beforePoint.ItemType = PrintItemType.Number;

                            var aftetPoint = ObjectCopyUtil.DeepCloneByEmit<PrintItemTemplate>(beforePoint);
                            aftetPoint.Title = "调整后积分";
                            aftetPoint.ItemCode = PrintItemNameEnums.AftPoint;

                            pst.PrintAreas.Add(new PrintArea() { Items = new List<PrintItemTemplate> { pointTitle, beforePoint, aftetPoint, line }, SortIndex = 2, LoopDataSourceProperty = "" });
                            #endregion

                            #region 第三部分

                            // Cloning from the cashier keeps left alignment, the normal font and
                            // wrapping.
                            var reason = ObjectCopyUtil.DeepCloneByEmit<PrintItemTemplate>(cashier);
                            reason.Title = "调整原因";
                            reason.ItemCode = PrintItemNameEnums.Reason;
                            // The default is already empty (cleared on cashier). The order number
                            // and print time lines are cloned from this item, so they inherit the
                            // empty default and the forced new line.
                            reason.DefaultValue = "";
                            reason.NewLine = true;

                            var sellNur = ObjectCopyUtil.DeepCloneByEmit<PrintItemTemplate>(reason);
                            sellNur.ItemCode = PrintItemNameEnums.OrderNo;
                            sellNur.Title = "业务单号";

                            var tmie = ObjectCopyUtil.DeepCloneByEmit<PrintItemTemplate>(reason);
                            tmie.ItemCode = PrintItemNameEnums.PrintTime;
                            tmie.Title = "打印时间";
                            List<PrintItemTemplate> item3 = new List<PrintItemTemplate>() { reason, sellNur, tmie, emptyLine };

                            pst.PrintAreas.Add(new PrintArea() { Items = item3, SortIndex = 3, LoopDataSourceProperty = "" });
                            #endregion
                            // Every dictionary key read here must be present, or
                            // KeyNotFoundException aborts the run through the outer catch. The
                            // string values are not null-checked before ToString, so a null value
                            // also ends up in the catch. The print time is the local clock,
                            // formatted for example as 2024-01-05 14:30:00.
                            var page = new PrintPage(new PointAdjustDataSource
                            {
                                AftPoint =TryConvertUtil.ToDecimal(dic["afterPoint"]),
                                BeforePoint = TryConvertUtil.ToDecimal(dic["beforePoint"]),
                                Cashier = dic["cashier"].ToString(),
                                OrderNo = dic["orderNo"].ToString(),
                                Point = TryConvertUtil.ToDecimal(dic["point"]),
                                PrintTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                                PosNo = dic["posNo"].ToString(),
                                Reason = dic["reason"].ToString(),
                                VipName = dic["memberName"].ToString(),
                                VipNo = dic["memberNo"].ToString()
                            }, pst, size, false);

                            // A null result means no content could be produced. It is logged, this
                            // copy is skipped without the pause, and the loop goes on to the next
                            // copy.
                            var data = page.GetPrintContent();
                            if (data is null)
                            {
                                LogUtil.Warn("没有设置打印模板");
                            }
                            else
                            {
                                // Copies are sent one after another. Each send is awaited before
                                // the pause and before the next copy is built.
                                await PrintTicket(ticket, printObj, null, "", data);
                                // The printer's delay is in seconds and is multiplied to
                                // milliseconds, so a delay of 2 waits 2000 ms. The pause also
                                // follows the last copy.
                                await Task.Delay(printTicket.PrinterItem.Delay * 1000);
                            }
                        }
                    }
                }
                else
                {
                    // Reached only when no printer entries exist for this ticket type.
                    LogUtil.Warn("积分调整单打印机没有配置，忽略本次打印");
                }
                #endregion
            }
            catch (Exception e)
            {
                // The exception is not rethrown, so the caller's task always completes normally,
                // and any copies or printers left after the failure are not printed.
                LogUtil.Error(e, "打印积分调整单发生异常");
            }
        }
    }
}
