/*
 * Prints three kinds of receipt: deposit and pickup slips, member points-to-balance exchanges, and
 * member times-recharge orders. Each public method follows the same path. It asks GetPrinterTicket
 * for the printers set up for the ticket type, skips entries with zero copies, converts each entry
 * with ConvertPrinterObject, and sends every copy to PrintTicket, waiting the printer's delay in
 * seconds after each one. The deposit method builds its layout in code: ordered print areas plus a
 * DepositReceiveDataSource, rendered by PrintPage into content. The exchange and recharge methods
 * instead pass lists of variable values whose payloads are JSON-serialized dictionaries. Each
 * public method logs exceptions and warnings rather than throwing them.
 */
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using EPOS.Core.PrintEngine;
using Newtonsoft.Json.Linq;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public static partial class PrintHelper
    {
        /// <summary>
        /// 打印取货单
        /// </summary>
        /// <param name="ticket"></param>
        /// <param name="title"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public static async Task PrintDepositTicket(PrintTicketEnum ticket, string title, DepositOrder order)
        {
            // Everything, including the awaited prints, sits inside this try. Any exception stops
            // the remaining copies and printers, and the catch only logs it.
            try
            {
                // GetPrinterTicket returns one entry for each printer configured for this ticket
                // type. A null or empty result skips the whole block and reaches the warning after
                // it.
                var prints = GetPrinterTicket(ticket);
                if (prints != null && prints.Count > 0)
                {
                    foreach (var printItem in prints)
                    {
                        // Zero copies skips this printer alone; the other printers still print. A
                        // negative count would also print nothing, because the copy loop below
                        // never runs.
                        if (printItem.Copies == 0)
                        {
                            LogUtil.Warn("交班单打印份数设置为<0>，忽略本次打印");
                            continue;
                        }

                        // The converted object supplies the page width used for layout, and it is
                        // the printer target handed to PrintTicket.
                        var printConvertItem = ConvertPrinterObject(printItem, false);

                        // Maps paper width to characters per line: 80 gives 48 characters, 76
                        // gives 35, and any other width (for example 58) gives 32. Every column
                        // width and the dashed rule below come from this number.
                        var paperSize = printConvertItem.PageWidth == 80 ? 48 : printConvertItem.PageWidth == 76 ? 35 : 32;

                        // The whole template is rebuilt for each copy, so the time in the header
                        // is taken again on every copy.
                        for (var i = 0; i < printItem.Copies; i++)
                        {
                            #region 打印对象

                            // A full-width blank line: IsPrintEmpty with a single-space default
                            // makes it print an empty row. The same instance is used as a spacer
                            // in the header, residue and customer areas.
                            PrintItemTemplate itemLineChangeName = new PrintItemTemplate
                            {
                                IsPrintEmpty = true,
                                Width = paperSize,
                                DefaultValue = " ",
                                NewLine = true,
                                ItemType = PrintItemType.Text,
                                ItemCode = PrintItemNameEnums.AutoText,
                            };
                            //单头
                            DepositReceivePrintTemplate print = new DepositReceivePrintTemplate();
                            // Only the exact title "寄存单" gives "寄存"; any other title, including
                            // "取货单", gives "取货". The word is used in the goods heading and the
                            // quantity column header.
                            var title1 = title == "寄存单" ? "寄存" : "取货";
                            #region 单头
                            // The store name is centred, double height and width, and wraps
                            // (ChangeLine) instead of being cut. The order-type line below starts
                            // from these settings.
                            PrintItemTemplate itemStoreName = new PrintItemTemplate
                            {
                                Align = PrintItemAlign.Center,
                                CutType = PrintItemCutType.ChangeLine,
                                DefaultValue = "",
                                IsPrintEmpty = true,
                                NewLine = true,
                                Width = paperSize,
                                ItemCode = PrintItemNameEnums.StoreName,
                                FontSize = PrintItemFontSize.DoubleHeightWidth
                            };
                            // The clone keeps the centred double-size style, but AutoText with
                            // DefaultValue prints the given title text rather than a data field.
                            PrintItemTemplate itemOrderType = itemStoreName.DeepCloneByEmit<PrintItemTemplate>();
                            itemOrderType.DefaultValue = title;
                            itemOrderType.ItemCode = PrintItemNameEnums.AutoText;

                            //单号
                            PrintItemTemplate itemOrderNo = itemStoreName.DeepCloneByEmit<PrintItemTemplate>();
                            // From here on, left-aligned normal-size lines with a title label come
                            // from this order-number item. The cashier, trade number, sales, time
                            // and goods heading items all clone it.
                            itemOrderNo.Align = PrintItemAlign.Left;
                            itemOrderNo.Title = "单号";
                            itemOrderNo.FontSize = PrintItemFontSize.Normal;
                            itemOrderNo.ItemCode = PrintItemNameEnums.OrderNo;
                            // The cashier line is cloned from the order-number item, so it keeps
                            // its left alignment, normal font and title label, and binds to the
                            // Cashier field.
                            PrintItemTemplate itemWorkerName = itemOrderNo.DeepCloneByEmit<PrintItemTemplate>();
                            itemWorkerName.Title = "收银员";
                            itemWorkerName.Width = paperSize;
                            itemWorkerName.ItemCode = PrintItemNameEnums.Cashier;
                            itemWorkerName.DefaultValue = "";

                            //消费单号
                            PrintItemTemplate itemTradeNo = itemOrderNo.DeepCloneByEmit<PrintItemTemplate>();
                            itemTradeNo.Title = "消费单号";
                            itemTradeNo.ItemCode = PrintItemNameEnums.TradeNo;

                            //导购
                            PrintItemTemplate itemSalerName = itemOrderNo.DeepCloneByEmit<PrintItemTemplate>();
                            itemSalerName.Title = "导购";
                            itemSalerName.ItemCode = PrintItemNameEnums.SalesName;

                            //时间
                            PrintItemTemplate itemOrderDate = itemOrderNo.DeepCloneByEmit<PrintItemTemplate>();
                            // This line shows the time of printing as fixed text, not the order's
                            // SetDate. SetDate only goes into the data source as DepositDate.
                            itemOrderDate.Title = "时间";
                            itemOrderDate.ItemCode = PrintItemNameEnums.AutoText;
                            itemOrderDate.DefaultValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                            //寄存商品标题
                            PrintItemTemplate itemSaveGoods = itemOrderNo.DeepCloneByEmit<PrintItemTemplate>();
                            // The title is cleared so that only the text "寄存商品" or "取货商品" prints,
                            // at double height.
                            itemSaveGoods.Title = "";
                            itemSaveGoods.ItemCode = PrintItemNameEnums.AutoText;
                            itemSaveGoods.DefaultValue = title1 + "商品";
                            itemSaveGoods.FontSize = PrintItemFontSize.DoubleHeight;

                            // A rule of dashes exactly one line wide: 48 dashes on 80 paper, 35 on
                            // 76, 32 otherwise. CutRight trims anything that would overflow.
                            PrintItemTemplate itemHLineText = new PrintItemTemplate
                            {
                                ItemCode = PrintItemNameEnums.AutoText,
                                Align = PrintItemAlign.Center,
                                ItemType = PrintItemType.Text,
                                CutType = PrintItemCutType.CutRight,
                                DefaultValue = "".PadRight(paperSize, '-'),
                                Width = paperSize,
                            };

                            // The header's top-to-bottom order. The spacer instance appears both
                            // first and last.
                            List<PrintItemTemplate> items = new List<PrintItemTemplate>
                            {
                                itemLineChangeName,
                                itemStoreName,
                                itemOrderType,
                                itemOrderNo,
                                itemWorkerName,
                                itemTradeNo,
                                itemSalerName,
                                itemOrderDate,
                                itemLineChangeName//空一行
                            };

                            // The goods heading is added only for the exact title "取货单". A deposit
                            // slip goes straight from the header to the column table.
                            if (title == "取货单")
                            {
                                items.Add(itemSaveGoods);//顾客取货的寄存商品
                            }

                            // The areas get SortIndex 1 to 6 in the order they are added here:
                            // header, column headings, details, residue headings, residue details,
                            // customer.
                            print.PrintAreas.Add(new PrintArea
                            {
                                Items = items,
                                SortIndex = 1,
                                LoopDataSourceProperty = "",
                            });
                            #endregion

                            #region 打印明细
                            // The three columns take 0.4, 0.25 and 0.35 of the line, and
                            // Convert.ToInt32 rounds to the nearest whole number. For 48 this
                            // gives 19 + 12 + 17 = 48, for 35 it gives 14 + 9 + 12 = 35, and for
                            // 32 it gives 13 + 8 + 11 = 32, so each row fills the line exactly.
                            PrintItemTemplate itemTHeaderProductName = new PrintItemTemplate
                            {
                                ItemCode = PrintItemNameEnums.AutoText,
                                Align = PrintItemAlign.Left,
                                ItemType = PrintItemType.Text,
                                DefaultValue = "品名",
                                NewLine = false,
                                Width = Convert.ToInt32(paperSize * 0.4),
                            };
                            // The spec and quantity headings are clones of the product-name
                            // heading. NewLine stays false on the first two so the three headings
                            // share one row.
                            PrintItemTemplate itemTHeaderSpec = itemTHeaderProductName.DeepCloneByEmit<PrintItemTemplate>();
                            itemTHeaderSpec.DefaultValue = "规格";
                            itemTHeaderSpec.Width = Convert.ToInt32(paperSize * 0.25);
                            itemTHeaderSpec.Align = PrintItemAlign.Center;

                            PrintItemTemplate itemTHeaderQuantity = itemTHeaderProductName.DeepCloneByEmit<PrintItemTemplate>();
                            itemTHeaderQuantity.DefaultValue = title1 + "数量";
                            itemTHeaderQuantity.Width = Convert.ToInt32(paperSize * 0.35);
                            itemTHeaderQuantity.Align = PrintItemAlign.Center;
                            // Only the last column ends the row. Without NewLine here the next
                            // area would continue on the same line.
                            itemTHeaderQuantity.NewLine = true;

                            //寄存明细标题
                            print.PrintAreas.Add(new PrintArea
                            {
                                Items = new List<PrintItemTemplate>()
                                {
                                   itemHLineText,
                                   itemTHeaderProductName,
                                   itemTHeaderSpec,
                                   itemTHeaderQuantity,
                                   itemHLineText
                                },
                                SortIndex = 2,
                                LoopDataSourceProperty = "",
                            });

                            //寄存明细内容
                            PrintItemTemplate itemDProductName = new PrintItemTemplate
                            {
                                Align = PrintItemAlign.Left,
                                ItemType = PrintItemType.Text,
                                IsPrintEmpty = true,
                                ItemCode = PrintItemNameEnums.ProductName,
                                NewLine = false,
                                Width = Convert.ToInt32(paperSize * 0.4),
                                CutType = PrintItemCutType.ChangeLine,
                                FontSize = PrintItemFontSize.Normal,
                            };

                            // The spec column uses ShowOmit, which marks overflow instead of
                            // wrapping, so a long spec does not push the row onto extra lines.
                            PrintItemTemplate itemDSpecName = itemDProductName.DeepCloneByEmit<PrintItemTemplate>();
                            itemDSpecName.Width = Convert.ToInt32(paperSize * 0.25);
                            itemDSpecName.ItemCode = PrintItemNameEnums.Spec;
                            itemDSpecName.CutType = PrintItemCutType.ShowOmit;
                            itemDSpecName.Align = PrintItemAlign.Center;

                            // The quantity column binds to DepositReceiveQuantity, is typed as a
                            // number, and ends each detail row.
                            PrintItemTemplate itemDQuantity = itemDProductName.DeepCloneByEmit<PrintItemTemplate>();
                            itemDQuantity.Width = Convert.ToInt32(paperSize * 0.35);
                            itemDQuantity.ItemCode = PrintItemNameEnums.DepositReceiveQuantity;
                            itemDQuantity.Align = PrintItemAlign.Center;
                            itemDQuantity.NewLine = true;
                            itemDQuantity.ItemType = PrintItemType.Number;

                            // LoopDataSourceProperty names the DepositLoop list that is passed to
                            // the data source below. This is the only area here bound to a list
                            // rather than to single fields.
                            print.PrintAreas.Add(new PrintArea
                            {
                                Items = new List<PrintItemTemplate>() { itemDProductName, itemDSpecName, itemDQuantity },//对名称+规格+数量换行打印
                                SortIndex = 3,
                                LoopDataSourceProperty = "DepositLoop",
                            });
                            #endregion 打印明细

                            // Two lists come from the order: the quantities handled in this
                            // operation, and what stays on deposit afterwards. A null Items list
                            // leaves both empty.
                            var depostiList = new List<DepositData>();
                            var residueList = new List<DepositData>();
                            order.Items?.ForEach(x =>
                            {
                                // Only lines with a SpecId go into the detail list, using Quantity
                                // as the amount for this operation. Lines without one contribute
                                // only to the residue list.
                                if (!string.IsNullOrWhiteSpace(x.SpecId))
                                {
                                    depostiList.Add(new DepositData
                                    {
                                        DepositReceiveQuantity = x.Quantity,
                                        ProductName = x.ProductName,
                                        Spec = x.SpecName,

                                    });

                                    // What remains after this operation. Example: 10 deposited, 3
                                    // already collected and 4 collected now leaves 10 - 3 - 4 = 3.
                                    var residueQuantity = x.DepositQuantity - x.ReceiveQuantity - x.Quantity;
                                    // A residue of zero or less adds no row, so fully collected
                                    // goods do not appear.
                                    if (residueQuantity > 0)
                                    {
                                        residueList.Add(new DepositData
                                        {
                                            ResidueQuantity = residueQuantity,
                                            ProductName = x.ProductName,
                                            Spec = x.SpecName,
                                        });
                                    }
                                }
                                else
                                {
                                    // Lines without a SpecId do not take Quantity off. Example: 10
                                    // deposited and 3 collected before leaves 7.
                                    var residueQuantity = x.DepositQuantity - x.ReceiveQuantity;
                                    if (residueQuantity > 0)
                                    {
                                        residueList.Add(new DepositData
                                        {
                                            ResidueQuantity = residueQuantity,
                                            ProductName = x.ProductName,
                                            Spec = x.SpecName,
                                        });
                                    }
                                }
                            });

                            #region 剩余寄存商品循环区块

                            // The residue section is added only for the exact title "取货单" and only
                            // when something remains. A deposit slip never shows it, even though
                            // residueList is still filled.
                            if (title == "取货单" && residueList.Count > 0)
                            {
                                //剩余寄存商品标题
                                PrintItemTemplate itemResidueSaveGoods = itemOrderNo.DeepCloneByEmit<PrintItemTemplate>();
                                itemResidueSaveGoods.Title = "";
                                itemResidueSaveGoods.ItemCode = PrintItemNameEnums.AutoText;
                                itemResidueSaveGoods.DefaultValue = "剩余寄存商品";
                                itemResidueSaveGoods.FontSize = PrintItemFontSize.DoubleHeight;
                                // The widths are set again to the same 0.4/0.25/0.35 fractions as
                                // the main table, so both tables share column positions.
                                PrintItemTemplate itemResidueTHeaderProductName = itemTHeaderProductName.DeepCloneByEmit<PrintItemTemplate>();
                                itemResidueTHeaderProductName.DefaultValue = "品名";
                                itemResidueTHeaderProductName.Width = Convert.ToInt32(paperSize * 0.4);
                                PrintItemTemplate itemResidueTHeaderSpec = itemTHeaderSpec.DeepCloneByEmit<PrintItemTemplate>();
                                itemResidueTHeaderSpec.DefaultValue = "规格";
                                itemResidueTHeaderSpec.Width = Convert.ToInt32(paperSize * 0.25);
                                PrintItemTemplate itemResidueTHeaderQuantity = itemTHeaderQuantity.DeepCloneByEmit<PrintItemTemplate>();
                                itemResidueTHeaderQuantity.Width = Convert.ToInt32(paperSize * 0.35);
                                itemResidueTHeaderQuantity.DefaultValue = "剩余数量";
                                print.PrintAreas.Add(new PrintArea
                                {
                                    Items = new List<PrintItemTemplate>()
                                    {
                                        itemLineChangeName,
                                        itemResidueSaveGoods,
                                        itemHLineText,
                                        itemResidueTHeaderProductName,
                                        itemResidueTHeaderSpec,
                                        itemResidueTHeaderQuantity,
                                        itemHLineText
                                    },
                                    SortIndex = 4,
                                    LoopDataSourceProperty = "",
                                });

                                //剩余寄存明细内容
                                PrintItemTemplate itemRDProductName = new PrintItemTemplate
                                {
                                    Align = PrintItemAlign.Left,
                                    ItemType = PrintItemType.Text,
                                    IsPrintEmpty = true,
                                    ItemCode = PrintItemNameEnums.ProductName,
                                    NewLine = false,
                                    Width = Convert.ToInt32(paperSize * 0.4),
                                    CutType = PrintItemCutType.ChangeLine,
                                    FontSize = PrintItemFontSize.Normal,
                                };

                                PrintItemTemplate itemRDSpecName = itemRDProductName.DeepCloneByEmit<PrintItemTemplate>();
                                itemRDSpecName.Width = Convert.ToInt32(paperSize * 0.25);
                                itemRDSpecName.ItemCode = PrintItemNameEnums.Spec;
                                itemRDSpecName.CutType = PrintItemCutType.ShowOmit;
                                itemRDSpecName.Align = PrintItemAlign.Center;

                                PrintItemTemplate itemRDQuantity = itemRDProductName.DeepCloneByEmit<PrintItemTemplate>();
                                itemRDQuantity.Width = Convert.ToInt32(paperSize * 0.35);
                                // The quantity column binds to ResidueQuantity, the only quantity
                                // set on residue rows.
                                itemRDQuantity.ItemCode = PrintItemNameEnums.ResidueQuantity;
                                itemRDQuantity.Align = PrintItemAlign.Center;
                                itemRDQuantity.NewLine = true;
                                itemRDQuantity.ItemType = PrintItemType.Number;

                                // SortIndex 5 follows the residue headings at 4. This area is
                                // bound to the ResidueDepositLoop list of the data source.
                                print.PrintAreas.Add(new PrintArea
                                {
                                    Items = new List<PrintItemTemplate>() { itemRDProductName, itemRDSpecName, itemRDQuantity },//对名称+规格+数量换行打印
                                    SortIndex = 5,
                                    LoopDataSourceProperty = "ResidueDepositLoop",
                                });
                            }
                            #endregion

                            // The customer lines start from the product-name heading but take the
                            // full line width and end their own rows. The name and the mobile
                            // number each print on a separate line.
                            PrintItemTemplate itemCustomName = itemTHeaderProductName.DeepCloneByEmit<PrintItemTemplate>();
                            itemCustomName.Title = "顾客姓名";
                            itemCustomName.ItemCode = PrintItemNameEnums.CustomName;
                            itemCustomName.DefaultValue = "";
                            itemCustomName.NewLine = true;
                            itemCustomName.Width = paperSize;
                            PrintItemTemplate itemCustomMobile = itemCustomName.DeepCloneByEmit<PrintItemTemplate>();
                            itemCustomMobile.ItemCode = PrintItemNameEnums.Mobile;
                            itemCustomMobile.Title = "手机号";

                            // The customer block is framed by blank spacer lines and is added for
                            // both deposit and pickup slips.
                            var customItems = new List<PrintItemTemplate>
                            {
                                itemLineChangeName,
                                itemCustomName,
                                itemCustomMobile,
                                itemLineChangeName
                            };

                            print.PrintAreas.Add(new PrintArea
                            {
                                Items = customItems,
                                SortIndex = 6,
                                LoopDataSourceProperty = "",
                            });

                            #endregion

                            #region 渲染数据
                            // PrintPage combines the template areas, the data source and the line
                            // width. The header store name comes from Store.Name, while the
                            // variable builder below uses Store.PrintName.
                            PrintPage page = new PrintPage(new DepositReceiveDataSource()
                            {
                                StoreName = BusinessConsts.Store.Name,
                                CustomName = order.MemberName,
                                DepositDate = order.SetDate,
                                DepositLoop = depostiList,
                                Mobile = order.Mobile,
                                OrderNo = order.OrderNo,
                                Cashier = order.WorkerName,
                                ResidueDepositLoop = residueList,
                                SalesName = string.Empty,
                                TradeNo = order.TradeNo,
                            }, print, paperSize, false);
                            #endregion

                            // A null result is logged and only this copy is skipped. The loop
                            // moves to the next copy without the printer delay.
                            var printContent = page.GetPrintContent();
                            if (printContent == null)
                            {
                                LogUtil.Warn("没有设置打印模板");
                                continue;
                            }

                            // The prebuilt text content is passed, with null variables and an
                            // empty fourth argument.
                            await PrintTicket(ticket, printConvertItem, null, "", printContent);

                            // Delay is in seconds and is converted to milliseconds. It also runs
                            // after the last copy, so the method returns only after the final
                            // wait.
                            await Task.Delay(printItem.PrinterItem.Delay * 1000);
                        }
                    }
                    // Returning here means the "not configured" warning below is reached only when
                    // no printer list came back.
                    return;
                }
                LogUtil.Warn("交班单打印机没有配置，忽略本次打印");
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, $"打印交班单发生异常");
            }
        }

        /// <summary>
        /// Builds the deposit data as engine variables instead of a coded layout. The single-value
        /// variable "默认数据源" holds one JSON dictionary of @…@ placeholders. The list variable "商品列表"
        /// holds one dictionary per order line. Unlike the PrintPage path, every line is listed
        /// regardless of SpecId, and no residue is worked out.
        /// </summary>
        private static List<PrintEngine.Printer.VariableValue> BuilderDepositTicketVariable(DepositOrder order, string title)
        {
            List<PrintEngine.Printer.VariableValue> variableValues = new List<PrintEngine.Printer.VariableValue>();

            var value = new PrintEngine.Printer.VariableValue();
            value.Key = "默认数据源";
            value.DataType = PrintEngine.Printer.DataType.Simple;
            var val = new Dictionary<string, string>();
            // Each placeholder key is a distinct literal, because Dictionary.Add throws on a
            // duplicate key.
            val.Add("@单据类型@", title);
            val.Add("@门店名称@", BusinessConsts.Store.PrintName);
            val.Add("@寄存单号@", order.OrderNo);
            // The name and mobile go through MemberBusiness display helpers rather than being
            // copied raw into the slip.
            val.Add("@顾客姓名@", MemberBusiness.Instance.GetMemberNameShow(order.MemberName));
            val.Add("@手机号@", MemberBusiness.Instance.GetMemberMobileShow(order.Mobile));
            val.Add("@寄存时间@", order.SetDate);
            // The sales-person placeholder is always filled with an empty string.
            val.Add("@营业员@", "");
            val.Add("@收银员名称@", order.WorkerName);
            val.Add("@消费单号@", order.TradeNo);
            val.Add("@打印时间@", DateTimeUtil.GetNowFormat());

            value.Value = JsonUtils.Serialize(val);
            variableValues.Add(value);

            value = new PrintEngine.Printer.VariableValue();
            value.Key = "商品列表";
            value.DataType = PrintEngine.Printer.DataType.List;
            List<Dictionary<string, string>> vals = new List<Dictionary<string, string>>();
            // With null or empty Items, the list variable still gets added, serialized from an
            // empty list.
            if (order.Items != null && order.Items.Count > 0)
            {
                foreach (var orderItem in order.Items)
                {
                    Dictionary<string, string> v = new Dictionary<string, string>();
                    v.Add("@品名@", orderItem.ProductName);
                    v.Add("@规格@", orderItem.SpecName);
                    // Quantity here is the amount for this operation, the same value that the
                    // coded layout prints as DepositReceiveQuantity.
                    v.Add("@数量@", orderItem.Quantity.ToString());
                    vals.Add(v);
                }
            }
            value.Value = JsonUtils.Serialize(vals);
            variableValues.Add(value);
            return variableValues;
        }

        /// <summary>
        /// 打印会员兑换储值小票
        /// </summary>
        /// <param name="ticket"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public static async Task PrintVipRechargeAmount(PrintTicketEnum ticket, MemberPointExchange order, string exchangeMode, string exchangeRatio, Member member)
        {
            try
            {
                // Same printer loop as the deposit slip, except that content comes from template
                // variables instead of a PrintPage layout.
                var prints = GetPrinterTicket(ticket);
                if (prints != null && prints.Count > 0)
                {
                    foreach (var printItem in prints)
                    {
                        if (printItem.Copies == 0)
                        {
                            LogUtil.Warn("会员兑换储值打印份数设置为<0>，忽略本次打印");
                            continue;
                        }

                        var printConvertItem = ConvertPrinterObject(printItem, false);

                        for (var i = 0; i < printItem.Copies; i++)
                        {
                            // The variables are rebuilt for each copy, so each copy gets its own
                            // print time.
                            var val = BuilderVipRechargeAmountVariable(order, exchangeMode, exchangeRatio, member);
                            // Only the variable list is passed, and no order number, unlike the
                            // times-recharge method below.
                            await PrintTicket(ticket, printConvertItem, val);

                            await Task.Delay(printItem.PrinterItem.Delay * 1000);
                        }
                    }
                    return;
                }
                LogUtil.Warn("会员兑换储值打印机没有配置，忽略本次打印");
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, $"打印会员兑换储值发生异常");
            }
        }
        /// <summary>
        /// Builds one single-value variable from the exchange response, the current session (store,
        /// worker, POS) and the member. Cashier fields come from BusinessConsts.Worker, not from
        /// the exchange record.
        /// </summary>
        private static List<PrintEngine.Printer.VariableValue> BuilderVipRechargeAmountVariable(MemberPointExchange response, string exchangeMode, string exchangeRatio, Member member)
        {
            List<PrintEngine.Printer.VariableValue> variableValues = new List<PrintEngine.Printer.VariableValue>();
            var value = new PrintEngine.Printer.VariableValue();
            value.Key = "默认数据源";
            value.DataType = PrintEngine.Printer.DataType.Simple;
            var val = new Dictionary<string, string>();
            val.Add("@门店名称@", BusinessConsts.Store.PrintName);
            val.Add("@门店编码@", BusinessConsts.StoreNo);
            val.Add("@收银员编码@", BusinessConsts.Worker.No);
            val.Add("@收银员名称@", BusinessConsts.Worker.Name);
            val.Add("@POS编码@", BusinessConsts.PosNo);
            // The displayed card number is derived from the default card's face number, the card
            // number and the mobile number. A member without a DefaultCard throws here, and the
            // caller's catch then logs the error.
            val.Add("@会员号@", MemberBusiness.Instance.GetMemberCardNoShow(member.DefaultCard.CardFaceNo, member.DefaultCard.CardNo, member.Mobile));
            val.Add("@打印时间@", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            val.Add("@会员姓名@", member.Name);
            val.Add("@兑换方式@", exchangeMode);
            val.Add("@兑换比率@", exchangeRatio);

            // Amounts and points arrive as strings and are parsed with decimal.Parse in the
            // current culture. A null or non-numeric value throws, so that copy and all later
            // copies are lost to the caller's catch. Each value is rounded to two places before
            // ToString.
            val.Add("@会员兑换前金额@", OrderUtils.ToRound(decimal.Parse(response.PreTotalAmount), 2).ToString());
            val.Add("@会员兑换后金额@", OrderUtils.ToRound(decimal.Parse(response.AftTotalAmount), 2).ToString());
            val.Add("@会员兑换前积分@", OrderUtils.ToRound(decimal.Parse(response.PreTotalPoint), 2).ToString());
            val.Add("@会员兑换后积分@", OrderUtils.ToRound(decimal.Parse(response.AftTotalPoint), 2).ToString());
            val.Add("@兑换积分@", OrderUtils.ToRound(decimal.Parse(response.ShouldPoint), 2).ToString());
            val.Add("@兑换金额@", OrderUtils.ToRound(decimal.Parse(response.ShouldAmount), 2).ToString());

            // All placeholders go into one JSON-serialized dictionary. This ticket has no list
            // variable.
            value.Value = JsonUtils.Serialize(val);
            variableValues.Add(value);
            return variableValues;
        }

        /// <summary>
        /// 打印会员计次充值发票
        /// </summary>
        /// <param name="ticket"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public static async Task PrintVipTimesRechargeTicket(PrintTicketEnum ticket, MemberTimesRechargeOrder order)
        {
            try
            {
                // Same printer loop as the other tickets: zero-copy entries are skipped, and each
                // remaining entry prints its copies with the configured delay.
                var prints = GetPrinterTicket(ticket);
                if (prints != null && prints.Count > 0)
                {
                    foreach (var printItem in prints)
                    {
                        if (printItem.Copies == 0)
                        {
                            LogUtil.Warn("会员计次充值单打印份数设置为<0>，忽略本次打印");
                            continue;
                        }

                        var printConvertItem = ConvertPrinterObject(printItem, false);

                        for (var i = 0; i < printItem.Copies; i++)
                        {
                            // The variables are rebuilt for each copy, and the order's TradeNo is
                            // passed to PrintTicket as the fourth argument.
                            var val = BuilderVipTimeRechargeTicketVariable(order);
                            await PrintTicket(ticket, printConvertItem, val, order.TradeNo);
                            // The delay also runs after the last copy of each printer, as in the
                            // other methods.
                            await Task.Delay(printItem.PrinterItem.Delay * 1000);
                        }
                    }
                    // Reaching the return means at least one printer entry existed. The warning
                    // below fires only when none were configured.
                    return;
                }
                LogUtil.Warn("计次充值打印机没有配置，忽略本次打印");
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, $"打印计次充值发生异常");
            }
        }
    }
}
