/*
 * Builds the printer data for member tickets and sends each ticket to every printer configured for
 * its ticket type. The ticket types are times-card recharge, card correction, times consumption,
 * times refund and points gift exchange. Most print methods follow the same steps. They fetch the
 * printer list with GetPrinterTicket and skip printers set to zero copies. For each remaining
 * printer they convert it once, then for each copy rebuild the variables, call PrintTicket and
 * wait the printer's Delay. Variables are VariableValue entries whose Value is JSON: a placeholder
 * dictionary for simple sources, or a list of row dictionaries for list sources. The refund ticket
 * differs: it builds a layout template in code, renders it with PrintPage and passes the finished
 * content to PrintTicket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public static partial class PrintHelper
    {
        #region 会员充值打印
        /// <summary>
        /// Builds a single simple data source from a times-card recharge order. Each key is an
        /// @-wrapped placeholder that a template can reference. Dictionary.Add throws on a
        /// duplicate key, so each placeholder may appear only once. Store, worker and POS values
        /// come from BusinessConsts rather than from the order.
        /// </summary>
        private static List<DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.VariableValue> BuilderVipTimeRechargeTicketVariable(MemberTimesRechargeOrder response)
        {
            List<PrintEngine.Printer.VariableValue> vars = new List<PrintEngine.Printer.VariableValue>();
            PrintEngine.Printer.VariableValue defVar = new PrintEngine.Printer.VariableValue();
            // Every builder in this file uses this key for its simple placeholders, so templates
            // can read the same source name across tickets.
            defVar.Key = "默认数据源";
            defVar.DataType = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.DataType.Simple;
            Dictionary<string, string> defValue = new Dictionary<string, string>();
            defValue.Add("@门店名称@", BusinessConsts.Store.PrintName);
            defValue.Add("@门店编码@", BusinessConsts.StoreNo);
            defValue.Add("@收银员编码@", BusinessConsts.Worker.No);
            defValue.Add("@收银员名称@", BusinessConsts.Worker.Name);
            defValue.Add("@POS编码@", BusinessConsts.PosNo);
            defValue.Add("@充值单号@", response.TradeNo);
            defValue.Add("@凭证号@", response.VoucherNo);
            // The mobile number and member name pass through MemberBusiness display helpers, so
            // the ticket shows their output rather than the raw values.
            defValue.Add("@手机号码@", MemberBusiness.Instance.GetMemberMobileShow(response.Mobile));
            defValue.Add("@打印时间@", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            defValue.Add("@会员姓名@", MemberBusiness.Instance.GetMemberNameShow(response.MemberName));
            // Description is the only field here that is coalesced; a null becomes an empty string
            // so the placeholder still gets a value.
            defValue.Add("@备注@", response.Description ?? "");
            defValue.Add("@充值项目@", response.ProjectName);
            defValue.Add("@支付方式@", response.PayTypeName);
            // Amount and quantities are turned into text with StringUtils.GetString, so the
            // template receives them already formatted.
            defValue.Add("@支付金额@", StringUtils.GetString(response.ActualAmount));
            defValue.Add("@充值次数@", StringUtils.GetString(response.RechargeQuantity));
            defValue.Add("@赠送次数@", StringUtils.GetString(response.GiftQuantity));
            defValue.Add("@剩余次数@", StringUtils.GetString(response.TotalQuantity));
            
            // The whole placeholder dictionary is stored as one JSON string in Value, not as one
            // variable per placeholder.
            defVar.Value = JsonUtils.Serialize(defValue);
            vars.Add(defVar);
            return vars;
        }
        #endregion

        #region 会员充值错冲打印
        /// <summary>
        /// 会员卡错冲打印
        /// </summary>
        public async static Task PrintVipRechargeErrorTicket(PrintTicketEnum ticket, Dictionary<string, object> dic)
        {
            // The try wraps the whole loop. A failure on any copy stops all remaining copies and
            // printers, and it is logged once below instead of reaching the caller.
            try
            {
                // One ticket type can map to several printers, and each printer carries its own
                // Copies and Delay settings.
                List<PrinterTicket> printer = GetPrinterTicket(ticket); //选择的小票模版
                if (printer != null && printer.Count > 0)
                {
                    foreach (PrinterTicket item in printer)
                    {
                        // A printer set to zero copies is skipped with a warning. The while loop
                        // would print nothing for it anyway, so this check mainly adds the log
                        // entry.
                        if (item.Copies == 0)
                        {
                            LogUtil.Warn($"会员卡错冲单打印份数设置为<0>，忽略本次打印");
                            continue;
                        }
                        // The printer conversion runs once per printer, and the result is reused
                        // for all of that printer's copies.
                        PrintEngine.Printer.PrinterObject pobject = ConvertPrinterObject(item);
                        int CopyIndex = 0;
                        while (CopyIndex < item.Copies)
                        {
                            // The variables are rebuilt on every copy, so @打印时间@ carries each
                            // copy's own print time.
                            List<DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.VariableValue> vars = BuilderVipRechargeErrorTicketVariable(dic);
                            // dic must contain "orderNo". A missing key throws
                            // KeyNotFoundException, which the catch below logs, and then nothing
                            // further is printed.
                            await PrintTicket(ticket, pobject, vars, dic["orderNo"].ToString());
                            // Delay is in seconds and is scaled to milliseconds. For example,
                            // Delay 2 waits 2000 ms. The wait also runs after the last copy, so
                            // the method returns only after it ends.
                            await Task.Delay(item.PrinterItem.Delay * 1000);
                            CopyIndex++;
                        }
                    }
                }
                else
                {
                    // A null or empty printer list only produces a warning; no exception is
                    // raised.
                    LogUtil.Warn($"会员卡错冲打印机没有配置，忽略本次打印");
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, $"打印会员卡错冲单发生异常");
            }

        }

        /// <summary>
        /// Reads nine fixed keys from dic: phone, memberName, cardNo, remark, amount, giftAmount,
        /// preAmount, aftAmount and orderNo. A missing key throws KeyNotFoundException, and a null
        /// value fails on ToString. Values print as their own ToString text, so amounts appear
        /// exactly as the caller formatted or stored them.
        /// </summary>
        private static List<DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.VariableValue> BuilderVipRechargeErrorTicketVariable(Dictionary<string, object> dic)
        {
            List<PrintEngine.Printer.VariableValue> vars = new List<PrintEngine.Printer.VariableValue>();
            PrintEngine.Printer.VariableValue defVar = new PrintEngine.Printer.VariableValue();
            defVar.Key = "默认数据源";
            defVar.DataType = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.DataType.Simple;
            Dictionary<string, string> defValue = new Dictionary<string, string>();
            // This ticket uses its own placeholder names (@收银员@, @收银机@) rather than the
            // @收银员名称@/@POS编码@ names of the other builders, so its template must match these names.
            defValue.Add("@收银员@", BusinessConsts.Worker.Name);
            defValue.Add("@收银机@", BusinessConsts.PosNo);
            defValue.Add("@手机号@", dic["phone"].ToString());
            defValue.Add("@姓名@", dic["memberName"].ToString());
            defValue.Add("@卡号@", dic["cardNo"].ToString());
            defValue.Add("@备注@", dic["remark"].ToString());
            defValue.Add("@实际实收金额@", dic["amount"].ToString());
            defValue.Add("@实际赠送金额@", dic["giftAmount"].ToString());
            defValue.Add("@操作前卡内余额@", dic["preAmount"].ToString());
            defValue.Add("@操作后卡内余额@", dic["aftAmount"].ToString());
            defValue.Add("@业务单号@", dic["orderNo"].ToString());
            // The print time is formatted explicitly as yyyy-MM-dd HH:mm:ss, with the hour on a
            // 24-hour clock.
            defValue.Add("@打印时间@", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            defVar.Value = JsonUtils.Serialize(defValue);
            vars.Add(defVar);
            return vars;
        }
        #endregion

        #region 会员计次消费打印
        /// <summary>
        /// 会员计次消费
        /// </summary>
        public async static Task PrintConsumeTimesTicket(PrintTicketEnum ticket, MemberConsumeTimesResponse consumeTimesData, string description)
        {
            // Same printer, copy and delay flow as the correction ticket, but PrintTicket is
            // called without an order number.
            try
            {
                List<PrinterTicket> printer = GetPrinterTicket(ticket); //选择的小票模版
                if (printer != null && printer.Count > 0)
                {
                    foreach (PrinterTicket item in printer)
                    {
                        
                        if (item.Copies == 0)
                        {
                            LogUtil.Warn($"会员计次消费打印份数设置为<0>，忽略本次打印");
                            continue;
                        }
                        PrintEngine.Printer.PrinterObject pobject = ConvertPrinterObject(item);
                        int CopyIndex = 0;
                        while (CopyIndex < item.Copies)
                        {
                            // The caller's description goes straight to @备注@ without coalescing.
                            List<DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.VariableValue> vars = BuilderConsumeTimesVariable(consumeTimesData, description);
                            await PrintTicket(ticket, pobject, vars);
                            await Task.Delay(item.PrinterItem.Delay * 1000);
                            CopyIndex++;
                        }
                    }
                }
                else
                {
                    LogUtil.Warn($"会员计次消费打印机没有配置，忽略本次打印");
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, $"打印会员计次消费发生异常");
            }

        }

        /// <summary>
        /// When consumeTimesData is null this returns an empty list, so the template gets no data
        /// sources. Otherwise it returns two sources: the simple default source and a list source
        /// named 计次消费汇总.
        /// </summary>
        private static List<DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.VariableValue> BuilderConsumeTimesVariable(MemberConsumeTimesResponse consumeTimesData, string description)
        {
            List<PrintEngine.Printer.VariableValue> vars = new List<PrintEngine.Printer.VariableValue>();
            if (consumeTimesData != null)
            {
                #region 添加默认数据源
                PrintEngine.Printer.VariableValue defVar = new PrintEngine.Printer.VariableValue();
                defVar.Key = "默认数据源";
                defVar.DataType = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.DataType.Simple;
                Dictionary<string, string> defValue = new Dictionary<string, string>();
                defValue.Add("@门店名称@", BusinessConsts.Store.PrintName);
                defValue.Add("@POS编码@", BusinessConsts.PosNo);
                defValue.Add("@门店编码@", BusinessConsts.StoreNo);
                defValue.Add("@收银员编码@", BusinessConsts.Worker.No);
                defValue.Add("@收银员名称@", BusinessConsts.Worker.Name);
                // The time here comes from the ToDateTimeString extension instead of the explicit
                // format string used by the other builders.
                defValue.Add("@打印时间@", DateTime.Now.ToDateTimeString());
                // MemberId and ConsumeDate are added as they are, so they must already be strings.
                defValue.Add("@会员ID@", consumeTimesData.MemberId);
                defValue.Add("@会员姓名@", MemberBusiness.Instance.GetMemberNameShow(consumeTimesData.Name));
                defValue.Add("@会员电话@", MemberBusiness.Instance.GetMemberMobileShow(consumeTimesData.Mobile));
                defValue.Add("@消费时间@", consumeTimesData.ConsumeDate);
                defValue.Add("@备注@", description);
                defVar.Value = JsonUtils.Serialize(defValue);
                vars.Add(defVar);
                #endregion
                #region 添加计次消费汇总
                // defVar is pointed at a new object. The default source already added to vars
                // keeps its own values.
                defVar = new PrintEngine.Printer.VariableValue();
                defVar.Key = "计次消费汇总";
                // The List data type means Value holds a JSON array of row dictionaries: one row
                // per project, then one total row.
                defVar.DataType = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.DataType.List;
                List<Dictionary<string, string>> defValueList = new List<Dictionary<string, string>>();
                var cachesDetaolList = consumeTimesData.ConsumeProjectList;
                // ConsumeProjectList must not be null, because iterating a null list throws. The
                // exception then surfaces in the calling print method's catch.
                foreach (var item in cachesDetaolList)
                {
                    // A fresh dictionary is made for each row because defValueList keeps
                    // references. Reusing one dictionary would fail on Add with duplicate keys.
                    defValue = new Dictionary<string, string>();
                    defValue.Add("@编号@", item.ProjectNo);
                    defValue.Add("@项目@", item.ProjectName);
                    defValue.Add("@本次消费@", item.ConsumeQuantity.ToString());
                    defValue.Add("@剩余次数@", item.AftQuantity.ToString());
                    defValueList.Add(defValue);
                }
                // The totals are summed over the same list. For example, projects that consumed 1
                // and 2 with 5 and 0 left give totals of 3 and 5. An empty list gives 0 and 0, so
                // only the total row is printed.
                int sumCurrentTimesCount = cachesDetaolList.Sum(x => x.ConsumeQuantity);
                int sumAftTimesCount = cachesDetaolList.Sum(x => x.AftQuantity);
                defValue = new Dictionary<string, string>();
                // The total row puts 合计 in the number column and leaves the project column blank,
                // and it is appended last so it prints under the project rows.
                defValue.Add("@编号@", "合计");
                defValue.Add("@项目@", "");
                defValue.Add("@本次消费@", sumCurrentTimesCount.ToString() ?? "");
                defValue.Add("@剩余次数@", sumAftTimesCount.ToString() ?? "");
                defValueList.Add(defValue);
                defVar.Value = JsonUtils.Serialize(defValueList);
                vars.Add(defVar);
                #endregion
            }
            return vars;
        }
        #endregion

        #region 会员计次退款打印
        /// <summary>
        /// 会员计次退款打印
        /// </summary>
        public async static Task PrintVipTimesRefundTicket(PrintTicketEnum ticket, TimesRefundDataSource dataSource)
        {
            // Unlike the other tickets, this one builds its layout in code. It fills a
            // TimesRefundPrintTemplate with four ordered areas and renders it against dataSource.
            try
            {
                List<PrinterTicket> printer = GetPrinterTicket(ticket); //选择的小票模版
                if (printer != null && printer.Count > 0)
                {
                    foreach (PrinterTicket item in printer)
                    {
                        if (item.Copies == 0)
                        {
                            // Here the LogUtil calls are awaited, while the other print methods in
                            // this file call them without await.
                            await LogUtil.Warn($"会员退次卡打印份数设置为<0>，忽略本次打印");
                            continue;
                        }
                        DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.PrinterObject pobject =
                            ConvertPrinterObject(item);
                        // printSize is the number of characters per line, chosen from the page
                        // width: 80 gives 48, 76 gives 35, and any other width keeps 32.
                        int printSize = 32;
                        switch (pobject.PageWidth)
                        {
                            case 80:
                                printSize = 48;
                                break;
                            case 76:
                                printSize = 35;
                                break;
                            default: break;
                        }
                        // The four columns take 15%, 35%, 20% and 30% of the line. Convert.ToInt32
                        // rounds halves to even. At 48 this gives 7, 17, 10 and 14, which sum to
                        // 48. At 35 it gives 5, 12, 7 and 10 (10.5 rounds to 10), which sum to 34.
                        // At 32 it gives 5, 11, 6 and 10, which sum to 32.
                        int itemNoWidth = Convert.ToInt32(printSize * 0.15);
                        int projectWidth = Convert.ToInt32(printSize * 0.35);
                        int currentTimesCountWidth = Convert.ToInt32(printSize * 0.2);
                        int aftTimesCountWidth = Convert.ToInt32(printSize * 0.3);
                        int CopyIndex = 0;
                        // The whole template is rebuilt for each copy, so the print time row holds
                        // the time of that copy.
                        while (CopyIndex < item.Copies)
                        {
                            #region 组装模版数据
                            #region 模版公共数据
                            // line01 is a full-width blank row, using a space default and
                            // IsPrintEmpty. The same instance is placed in several areas as a
                            // spacer.
                            PrintItemTemplate line01 = new PrintItemTemplate()
                            {
                                IsPrintEmpty = true,
                                Width = printSize,
                                DefaultValue = " ",
                                NewLine = true,
                                ItemType = PrintItemType.Text,
                                ItemCode = PrintItemNameEnums.AutoText,
                            };
                            TimesRefundPrintTemplate template = new TimesRefundPrintTemplate();
                            // The ticket title is centred, printed in double height and wraps to a
                            // new line when it is too long.
                            PrintItemTemplate titleItem = new PrintItemTemplate()
                            {
                                Align = PrintItemAlign.Center,
                                CutType = PrintItemCutType.ChangeLine,
                                DefaultValue = "会员计次退款",
                                IsPrintEmpty = true,
                                NewLine = true,
                                Width = printSize,
                                ItemCode = PrintItemNameEnums.AutoText,
                                FontSize = PrintItemFontSize.DoubleHeight
                            };
                            // The title is deep-cloned so the edits below leave titleItem
                            // unchanged. The clone becomes the left-aligned, normal-size labelled
                            // row that the header and amount rows are copied from.
                            PrintItemTemplate titleItemLeft = ObjectCopyUtil.DeepCloneByEmit(titleItem);
                            titleItemLeft.Align = PrintItemAlign.Left;
                            titleItemLeft.Title = "门店名称";
                            titleItemLeft.FontSize = PrintItemFontSize.Normal;
                            titleItemLeft.DefaultValue = BusinessConsts.Store.Name;
                            PrintItemTemplate worker = ObjectCopyUtil.DeepCloneByEmit(titleItemLeft);
                            worker.Title = "收银员";
                            worker.DefaultValue = BusinessConsts.Worker.Name;
                            PrintItemTemplate posNo = ObjectCopyUtil.DeepCloneByEmit(titleItemLeft);
                            posNo.Title = "POS编码";
                            // The POS number is read from BusinessDataCache.Cache.Authc, whereas
                            // the other builders use BusinessConsts.PosNo.
                            posNo.DefaultValue = BusinessDataCache.Cache.Authc.PosNo;

                            PrintItemTemplate memberName = ObjectCopyUtil.DeepCloneByEmit(titleItemLeft);
                            memberName.Title = "会员姓名";
                            memberName.DefaultValue = dataSource.MemberName;
                            PrintItemTemplate memberMobile = ObjectCopyUtil.DeepCloneByEmit(titleItemLeft);
                            memberMobile.Title = "手机号";
                            memberMobile.DefaultValue = dataSource.MemberMobile;
                            PrintItemTemplate Remark = ObjectCopyUtil.DeepCloneByEmit(titleItemLeft);
                            Remark.Title = "备注";
                            Remark.DefaultValue = dataSource.Remark;

                            PrintItemTemplate titleItemSplit = ObjectCopyUtil.DeepCloneByEmit(titleItem);
                            // The section heading text is passed through PadBSide with printSize
                            // and '-', and it stays in double height.
                            titleItemSplit.DefaultValue = "退卡信息".PadBSide(printSize, '-');
                            titleItemSplit.FontSize = PrintItemFontSize.DoubleHeight;
                            // titleLine is a full row of dashes with CutRight, used to frame the
                            // column headings and the total row.
                            PrintItemTemplate titleLine = new PrintItemTemplate()
                            {
                                ItemCode = PrintItemNameEnums.AutoText,
                                Align = PrintItemAlign.Center,
                                ItemType = PrintItemType.Text,
                                CutType = PrintItemCutType.CutRight,
                                DefaultValue = "-".PadRight(printSize, '-'),
                                Width = printSize,
                            };





                            // valueLine has the same dash row but in double height, and it is used
                            // only directly under the title.
                            PrintItemTemplate valueLine = ObjectCopyUtil.DeepCloneByEmit(titleLine);
                            valueLine.FontSize = PrintItemFontSize.DoubleHeight;
                            valueLine.DefaultValue = "-".PadRight(printSize, '-');
                            #endregion
                            #region 模版-头部
                            // List order is print order within this area. The same line01 object
                            // opens and closes the header.
                            List<PrintItemTemplate> header = new List<PrintItemTemplate>
                                    {
                                        line01,
                                        titleItem,
                                        valueLine,
                                        titleItemLeft,
                                        worker,
                                        posNo,
                                        memberName,
                                        memberMobile,
                                        Remark,
                                        titleItemSplit,
                                        line01,
                                    };
                            // SortIndex orders the four areas 1 to 4. Only area 3 names a
                            // LoopDataSourceProperty; the others leave it empty.
                            template.PrintAreas.Add(new PrintArea()
                            {
                                Items = header,
                                SortIndex = 1,
                                LoopDataSourceProperty = "",
                            });
                            #endregion
                            #region 模版-卡信息

                            // Column heading cells set NewLine false so they stay on one line.
                            // Each cell's text is passed through PadBSide with its own column
                            // width.
                            PrintItemTemplate titleItemsName = new PrintItemTemplate()
                            {
                                ItemCode = PrintItemNameEnums.AutoText,
                                Align = PrintItemAlign.Center,
                                ItemType = PrintItemType.Text,
                                DefaultValue = "编号".PadBSide(itemNoWidth, ' '),
                                NewLine = false,
                                Width = itemNoWidth
                            };
                            PrintItemTemplate titleItemNameProjdect =
                                ObjectCopyUtil.DeepCloneByEmit(titleItemsName);
                            titleItemNameProjdect.DefaultValue = "项目".PadBSide(projectWidth, ' ');
                            titleItemNameProjdect.Width = projectWidth;
                            PrintItemTemplate titleItemNameCurrentCount =
                                ObjectCopyUtil.DeepCloneByEmit(titleItemsName);
                            titleItemNameCurrentCount.DefaultValue = "本次退卡".PadBSide(currentTimesCountWidth, ' ');
                            titleItemNameCurrentCount.Width = currentTimesCountWidth;
                            PrintItemTemplate titleItemNameAftCount =
                                ObjectCopyUtil.DeepCloneByEmit(titleItemsName);

                            titleItemNameAftCount.DefaultValue = "剩余次数".PadBSide(aftTimesCountWidth, ' ');
                            titleItemNameAftCount.Width = aftTimesCountWidth;
                            // Only the last heading column sets NewLine, which ends the heading
                            // row.
                            titleItemNameAftCount.NewLine = true;
                            template.PrintAreas.Add(new PrintArea()
                            {
                                Items = new List<PrintItemTemplate>
                                        {
                                            titleItemsName,
                                            titleItemNameProjdect,
                                            titleItemNameCurrentCount,
                                            titleItemNameAftCount,
                                            titleLine,
                                        },
                                SortIndex = 2,
                                LoopDataSourceProperty = "",
                            });
                            #endregion
                            #region 卡信息-详情
                            // Detail cells have no DefaultValue. ItemCode selects which field each
                            // cell prints, and the widths match the heading columns so values line
                            // up beneath them.
                            PrintItemTemplate projectItemsName = new PrintItemTemplate()
                            {
                                Align = PrintItemAlign.Center,
                                ItemType = PrintItemType.Text,
                                IsPrintEmpty = true,
                                ItemCode = PrintItemNameEnums.ItemNo,
                                NewLine = false,
                                Width = itemNoWidth,
                                CutType = PrintItemCutType.ChangeLine
                            };
                            PrintItemTemplate projectItemNameProjdect =
                                ObjectCopyUtil.DeepCloneByEmit(projectItemsName);
                            projectItemNameProjdect.Width = projectWidth;
                            projectItemNameProjdect.ItemCode = PrintItemNameEnums.ProjectName;
                            // Long project names, counts and remaining values use ShowOmit, while
                            // the number column (from projectItemsName) keeps ChangeLine.
                            projectItemNameProjdect.CutType = PrintItemCutType.ShowOmit;
                            PrintItemTemplate projectItemNameCurrentCount =
                                ObjectCopyUtil.DeepCloneByEmit(projectItemsName);
                            projectItemNameCurrentCount.Width = currentTimesCountWidth;
                            projectItemNameCurrentCount.ItemCode = PrintItemNameEnums.CurrentTimesCount;
                            projectItemNameCurrentCount.CutType = PrintItemCutType.ShowOmit;
                            PrintItemTemplate projectItemNameAftCount =
                                ObjectCopyUtil.DeepCloneByEmit(projectItemsName);
                            projectItemNameAftCount.Width = aftTimesCountWidth;
                            projectItemNameAftCount.ItemCode = PrintItemNameEnums.AftTimesCount;
                            projectItemNameAftCount.CutType = PrintItemCutType.ShowOmit;
                            projectItemNameAftCount.NewLine = true;
                            // Area 3 takes its rows from the property named by the string
                            // VipTimesRefundItems. Because it is a string, the compiler does not
                            // check it against any type.
                            template.PrintAreas.Add(new PrintArea()
                            {
                                Items = new List<PrintItemTemplate>
                                        {
                                            projectItemsName,
                                            projectItemNameProjdect,
                                            projectItemNameCurrentCount,
                                            projectItemNameAftCount,
                                        },
                                SortIndex = 3,
                                LoopDataSourceProperty = "VipTimesRefundItems"
                            });
                            #endregion
                            #region 模版-尾部
                            // Footer cells are cloned from the heading cells, so the total row
                            // keeps the same column widths and alignment.
                            PrintItemTemplate summary = ObjectCopyUtil.DeepCloneByEmit(titleItemsName);
                            summary.DefaultValue = "合计".PadBSide(itemNoWidth, ' ');
                            summary.Width = itemNoWidth;
                            PrintItemTemplate summarSpace = ObjectCopyUtil.DeepCloneByEmit(titleItemNameProjdect);
                            summarSpace.DefaultValue = " ".PadBSide(projectWidth, ' ');
                            summarSpace.Width = projectWidth;
                            summarSpace.IsPrintEmpty = true;
                            PrintItemTemplate summarCurrentTimes =
                                ObjectCopyUtil.DeepCloneByEmit(titleItemNameCurrentCount);
                            // The current-times total is passed through PadBSide with its column
                            // width, while the remaining-times total on the next item is assigned
                            // unpadded.
                            summarCurrentTimes.DefaultValue = dataSource.summaryCurrentTimes.PadBSide(currentTimesCountWidth, ' ');
                            summarCurrentTimes.Width = currentTimesCountWidth;

                            // The clone keeps NewLine true from titleItemNameAftCount, so this
                            // cell ends the total row.
                            PrintItemTemplate summarAftTimes = ObjectCopyUtil.DeepCloneByEmit(titleItemNameAftCount);
                            summarAftTimes.DefaultValue = dataSource.summaryAftTimes;
                            summarAftTimes.Width = aftTimesCountWidth;

                            // The amount, pay type, order number and print time rows are cloned
                            // from titleItemLeft, so they print as labelled left-aligned rows like
                            // the header.
                            PrintItemTemplate RefundAmount =
                                ObjectCopyUtil.DeepCloneByEmit(titleItemLeft);
                            RefundAmount.DefaultValue = dataSource.RefundAmount;
                            RefundAmount.Title = "退款金额";

                            PrintItemTemplate PayType = ObjectCopyUtil.DeepCloneByEmit(RefundAmount);
                            PayType.DefaultValue = dataSource.PayName;
                            PayType.Title = "支付方式";
                            PrintItemTemplate RefundNo = ObjectCopyUtil.DeepCloneByEmit(RefundAmount);
                            RefundNo.DefaultValue = dataSource.RefundNo;
                            RefundNo.Title = "单号";
                            PrintItemTemplate PrintDate = ObjectCopyUtil.DeepCloneByEmit(RefundAmount);
                            PrintDate.DefaultValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            PrintDate.Title = "打印时间";
                            #endregion
                            #region 模版-底部
                            // The same titleLine instance frames the total row above and below it,
                            // and line01 adds blank rows around the payment details.
                            List<PrintItemTemplate> footer = new List<PrintItemTemplate>
                                    {
                                        titleLine,
                                        summary,
                                        summarSpace,
                                        summarCurrentTimes,
                                        summarAftTimes,
                                        titleLine,
                                        //空行
                                        line01,

                                        RefundAmount,
                                        PayType,
                                        RefundNo,
                                        PrintDate,
                                        line01,

                                    };
                            template.PrintAreas.Add(new PrintArea()
                            {
                                Items = footer,
                                SortIndex = 4,
                                LoopDataSourceProperty = "",
                            });
                            #endregion
                            #endregion

                            // PrintPage combines the data source, template and line width into
                            // finished print content.
                            PrintPage printPage = new PrintPage(dataSource, template,
                            printSize, false);
                            var printContent = printPage.GetPrintContent();
                            // When the content is null, only a warning is logged for this copy.
                            // The delay below still runs, and the loop moves on to the next copy.
                            if (printContent == null)
                            {
                                await LogUtil.Warn($"没有设置打印模板");
                            }
                            else
                            {
                                // Variables are null and the order number is empty here because
                                // the pre-rendered content is passed as the last argument instead.
                                await PrintTicket(ticket, pobject, null, "", printContent);
                                // The wait after each copy is awaited once, below.

                            }
                            // The wait runs after every copy, including one that was skipped for
                            // missing content.
                            await Task.Delay(item.PrinterItem.Delay * 1000);
                            CopyIndex++;
                        }
                    }
                }
                else
                {
                    await LogUtil.Warn($"计次充值打印机没有配置，忽略本次打印");
                }
            }
            catch (Exception ex)
            {
                await LogUtil.Error(ex, $"打印计次充值发生异常");
            }

        }


        #endregion

        #region 会员积分兑换礼品打印
        /// <summary>
        /// 会员积分兑换礼品打印
        /// </summary>
        public async static Task PrintVipRechargeGift(PrintTicketEnum ticket, MemberPointExchange order, List<GiftExchangeProduct> productList, List<MemberGiftInfo> infoList, Member member)
        {
            // Same printer, copy and delay flow as the times consumption ticket, with the
            // variables built from the exchange order, products, gift info and member.
            try
            {
                List<PrinterTicket> printer = GetPrinterTicket(ticket); //选择的小票模版
                if (printer != null && printer.Count > 0)
                {
                    foreach (PrinterTicket item in printer)
                    {
                        if (item.Copies == 0)
                        {
                            LogUtil.Warn($"会员兑换礼品打印份数设置为<0>，忽略本次打印");
                            continue;
                        }
                        PrintEngine.Printer.PrinterObject pobject = ConvertPrinterObject(item);
                        int CopyIndex = 0;
                        while (CopyIndex < item.Copies)
                        {
                            // All four inputs are passed again on every copy, so any time
                            // placeholder the builder sets can differ between copies.
                            List<DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.VariableValue> vars = BuilderVipRechargeGiftVariable(order, productList, infoList, member);
                            await PrintTicket(ticket, pobject, vars);
                            await Task.Delay(item.PrinterItem.Delay * 1000);
                            CopyIndex++;
                        }
                    }
                }
                else
                {
                    LogUtil.Warn($"会员兑换礼品打印机没有配置，忽略本次打印");
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the variable builder, ends printing for all
                // printers and is only logged here.
                LogUtil.Error(ex, $"打印会员兑换礼品发生异常");
            }

        }
        #endregion
    }
}
