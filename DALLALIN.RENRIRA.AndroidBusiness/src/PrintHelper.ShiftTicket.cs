/*
 * Turns one shift handover record into the named data sources a print template fills in. Each data
 * source is a VariableValue whose Value is JSON: a single dictionary for the header, or a list of
 * dictionaries, one per printed row. The header, the payment reconciliation and the cash detail
 * sources are added on every call; the other sections are added only when the record's matching
 * enable flag is set. One store setting, read once at the start, decides whether most money
 * amounts print as "*" instead of figures.
 */
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// 统一集中打印创建帮助类
    /// </summary>
    public static partial class PrintHelper
    {
        /// <summary>
        /// Returns the data sources in a fixed order: header, payment reconciliation, then online
        /// and offline, small change, the four recharge sections, products, categories, sale styles
        /// and discounts (each only if enabled), and cash detail last. Only shiftOrder and title
        /// are read here. Every value placed in a row dictionary is already a string, so the
        /// template gets formatted text rather than numbers.
        /// </summary>
        private static List<VariableValue> BuilderShiftTicketVariable(ShiftOverTicket shiftOrder, string title, PrinterObject printerObject)
        {
            // Masking is on only when the setting's value is exactly "1"; any other value,
            // including a missing one, prints real figures. When on, the affected amounts are
            // replaced by a single "*" while labels, counts and some sections stay readable.
            var starReplaceAmount = BusinessDataCache.Cache.GetLineSalesSetting("shift_blind_star_replace_amount") == "1";
            List<VariableValue> variableValues = new List<VariableValue>();
            //基础数据源
            var defaultSource = new VariableValue();
            // The Simple data type marks a source that holds one dictionary of placeholder-to-text
            // pairs rather than a list of rows.
            defaultSource.Key = "默认数据源";
            defaultSource.DataType = DataType.Simple;
            // Dictionary.Add throws on a duplicate key, so each placeholder may be added only once
            // per dictionary; adding a new header field under an existing name would fail at
            // runtime.
            Dictionary<string, string> dicHeader = new Dictionary<string, string>();
            dicHeader.Add("@单据类型@", title);
            dicHeader.Add("@门店@", string.Format("{0}-{1}", BusinessConsts.Store.Code, BusinessConsts.Store.Name));
            dicHeader.Add("@上机时间@", shiftOrder.DatetimeBegin);
            dicHeader.Add("@交班时间@", shiftOrder.DatetimeShift);
            // The handover date comes from the device clock at print time, not from DatetimeShift,
            // so a reprint on a later day shows the reprint's date here.
            dicHeader.Add("@交班日期@", DateTime.Now.Date.ToString("yyyy-MM-dd"));
            dicHeader.Add("@pos编号@", shiftOrder.PosNo);
            // Boolean values are written with bool.ToString, giving "True" or "False", and the
            // template receives them as those strings.
            dicHeader.Add("@重打标识@", shiftOrder.RePrint.ToString());
            dicHeader.Add("@收银员@", string.Format("{0}-{1}", shiftOrder.WorkNo, shiftOrder.WorkName));
            // A null memo is replaced by a single space, so the placeholder is always present with
            // a non-null value.
            dicHeader.Add("@备注@", shiftOrder.Memo ?? " ");
            dicHeader.Add("@打印时间@", DateTimeUtil.GetNowFormat());
            dicHeader.Add("@盲交标识@", (shiftOrder.ShiftBlindFlag == 1).ToString());
            // The suffix records the sign of the difference: positive is marked over (长款),
            // negative short (短款), and exactly zero gets no suffix.
            string diffFlag = string.Empty;
            if (shiftOrder.DiffMoney > 0)
            {
                diffFlag = "(长款)";
            }
            else if (shiftOrder.DiffMoney < 0)
            {
                diffFlag = "(短款)";
            }
            // Rounded to two places and followed by the suffix, for example DiffMoney 12.3 gives
            // "12.30(长款)" and -5 gives "-5.00(短款)". With masking on the figure becomes "*" but the
            // suffix is still appended, for example "*(短款)".
            dicHeader.Add("@差异金额@", $"{(!starReplaceAmount ? DecimalUtils.ToRound(shiftOrder.DiffMoney, 2).ToString() : "*")}{diffFlag}");
            // The manual deposit amount is printed as a figure whether or not masking is on.
            dicHeader.Add("@手工缴款金额@", DecimalUtils.ToRound(shiftOrder.HandsMoney, 2).ToString());
            // Without a TicketCash object, the cash to hand in prints as "0.00" (or "*" when
            // masked) instead of failing on the null.
            var cash = "0.00";
            if (shiftOrder.TicketCash != null)
            {
                cash = DecimalUtils.ToRound(shiftOrder.TicketCash.TotalCash, 2).ToString();
            }
            dicHeader.Add("@应上交现金@", starReplaceAmount ? "*" : cash);
            // These flags are copied into the header so the template can show or hide each
            // optional section.
            dicHeader.Add("@是否打印商品对账@", shiftOrder.SaleProductPayEnable.ToString());
            dicHeader.Add("@是否打印类别-大类对账@", shiftOrder.ProductCategoryPayEnable.ToString());
            dicHeader.Add("@是否打印商品销售方式对账@", shiftOrder.SaleStylePayEnable.ToString());
            dicHeader.Add("@是否打印线上-线下对账@", shiftOrder.LinePayEnable.ToString());
            dicHeader.Add("@是否打印会员零钱存入对账@", shiftOrder.SmallChangeAmountEnable.ToString());
            dicHeader.Add("@是否打印充值收款对账@", shiftOrder.CardPayEnable.ToString());
            dicHeader.Add("@是否打印优惠汇总@", shiftOrder.OrderDiscountPayEnable.ToString());
            // The header dictionary is serialized only after every key has been added; keys added
            // to dicHeader after this line would not reach the ticket.
            defaultSource.Value = JsonUtils.Serialize(dicHeader);
            variableValues.Add(defaultSource);
            //收款对账
            defaultSource = new VariableValue();
            defaultSource.Key = "收款对账";
            defaultSource.DataType = DataType.List;
            List<Dictionary<string, string>> infoPayAll = new List<Dictionary<string, string>>();
            // totalPay sums the unrounded row amounts; rounding happens once on the final total.
            decimal totalPay = 0;
            // The small change amount is folded into the cash row and the grand total below; it
            // stays 0 when there are no pays or when this is a reprint.
            decimal payWithSmallChangeAmount = 0;
            if (shiftOrder.Pays != null && shiftOrder.Pays.Count > 0)
            {
                // On a reprint the small change amount is not added, so a reprinted ticket shows
                // the pay amounts without it.
                if (!shiftOrder.RePrint)
                {
                    // Only the first small change entry is taken; any further entries in the list
                    // are ignored here.
                    var smallChangeAmount = shiftOrder.SmallChangeAmounts?.FirstOrDefault();
                    if (smallChangeAmount != null)
                    {
                        payWithSmallChangeAmount = smallChangeAmount.Amount;
                    }
                }
                foreach (var item in shiftOrder.Pays)
                {
                    var dicInfo = new Dictionary<string, string>();
                    dicInfo.Add("@收款方式@", item.PayModeName);
                    dicInfo.Add("@笔数@", item.Quantity.ToString());
                    // The small change amount is added only to rows whose pay mode number is "01",
                    // and only when the list is non-empty and its section is enabled. Example:
                    // pays "01" = 100 and "02" = 50 with small change 5 give rows 105.00 and
                    // 50.00.
                    if (item.PayModeNo == "01" && shiftOrder.SmallChangeAmounts != null && shiftOrder.SmallChangeAmounts.Any() && shiftOrder.SmallChangeAmountEnable)
                    {
                        dicInfo.Add("@收款金额@", $"{(!starReplaceAmount ? DecimalUtils.ToRound(item.Amount + payWithSmallChangeAmount, 2).ToString() : "*")}");
                    }
                    else
                    {
                        dicInfo.Add("@收款金额@", $"{(!starReplaceAmount ? DecimalUtils.ToRound(item.Amount, 2).ToString() : "*")}");
                    }
                    infoPayAll.Add(dicInfo);
                    // The accumulated total uses item.Amount without the small change, which is
                    // added once on the total row, so the example above totals 100 + 50 + 5 =
                    // 155.00.
                    totalPay += item.Amount;
                }
            }
            // The total row is appended even when there are no pays, so this section always prints
            // at least one row, showing 0.00 or the small change amount.
            var investigateAmount = new Dictionary<string, string>();
            investigateAmount.Add("@收款方式@", "合计：");
            investigateAmount.Add("@笔数@", "");
            investigateAmount.Add("@收款金额@", $"{(!starReplaceAmount ? DecimalUtils.ToRound(totalPay + payWithSmallChangeAmount, 2).ToString() : "*")}");
            infoPayAll.Add(investigateAmount);
            // infoPayAll is reused further down for the cash detail, so it must be serialized here
            // before it is replaced.
            defaultSource.Value = JsonUtils.Serialize(infoPayAll);
            variableValues.Add(defaultSource);

            //线上对账
            if (shiftOrder.LinePayEnable)
            {
                defaultSource = new VariableValue();
                defaultSource.Key = "线上对账";
                defaultSource.DataType = DataType.List;
                List<Dictionary<string, string>> infoTakeoutAll = new List<Dictionary<string, string>>();
                decimal totalTakeout = 0;
                // With no takeout pays the list stays empty and no total row is added, unlike the
                // payment reconciliation above.
                if (shiftOrder.TakeoutPays != null && shiftOrder.TakeoutPays.Count > 0)
                {
                    foreach (var item in shiftOrder.TakeoutPays)
                    {
                        var dicInfo = new Dictionary<string, string>();
                        dicInfo.Add("@线上收入来源@", item.PayModeName);
                        dicInfo.Add("@单数@", item.Quantity.ToString());
                        dicInfo.Add("@金额@", $"{(!starReplaceAmount ? DecimalUtils.ToRound(item.Amount, 2).ToString() : "*")}");
                        // Every row carries the enable flag, so the template can hide the section
                        // row by row.
                        dicInfo.Add("@是否打印线上-线下对账@", shiftOrder.LinePayEnable.ToString());
                        infoTakeoutAll.Add(dicInfo);
                        totalTakeout += item.Amount;
                    }
                    var dicInfoAll = new Dictionary<string, string>();
                    dicInfoAll.Add("@线上收入来源@", $"线上合计：");
                    dicInfoAll.Add("@单数@", "");
                    dicInfoAll.Add("@金额@", $"{(!starReplaceAmount ? DecimalUtils.ToRound(totalTakeout, 2).ToString() : "*")}");
                    dicInfoAll.Add("@是否打印线上-线下对账@", shiftOrder.LinePayEnable.ToString());
                    infoTakeoutAll.Add(dicInfoAll);
                }
                // The source is added even when the list is empty, so the template always finds
                // this key while the flag is set.
                defaultSource.Value = JsonUtils.Serialize(infoTakeoutAll);
                variableValues.Add(defaultSource);

                //线下对账
                defaultSource = new VariableValue();
                defaultSource.Key = "线下对账";
                defaultSource.DataType = DataType.List;
                List<Dictionary<string, string>> infoPOSPayAll = new List<Dictionary<string, string>>();
                decimal subTotal = 0;
                // Width passed to PadBSide for the indented sale and refund sub-row labels.
                var length = 16;
                if (shiftOrder.POSPays != null && shiftOrder.POSPays.Count > 0)
                {
                    //支付列表
                    foreach (var items in shiftOrder.POSPays.GroupBy(x => x.PayModeNo).ToList())
                    {
                        // The row label comes from the first entry of the group; entries sharing a
                        // number but with different names show only that first name.
                        var item = items.ToList().FirstOrDefault();
                        var dicInfo = new Dictionary<string, string>
                        {
                            { "@POS收入来源@", item.PayModeName }
                        };
                        dicInfo.Add("@单数@", items.Sum(x => x.Quantity).ToString());
                        dicInfo.Add("@金额@",
                            $"{(!starReplaceAmount ? OrderUtils.ToRound(items.Sum(x => x.Amount), 2).ToString() : "*")}");
                        dicInfo.Add("@是否打印线上-线下对账@", shiftOrder.LinePayEnable.ToString());
                        infoPOSPayAll.Add(dicInfo);
                        //销售
                        var salePay = shiftOrder.SalePays?.FirstOrDefault(c => c.PayModeNo == item.PayModeNo);
                        if (salePay != null)
                        {
                            var dicInfo2 = new Dictionary<string, string>
                            {
                                { "@POS收入来源@", StringExtend.PadBSide("销售", length, ' ') }
                            };
                            dicInfo2.Add("@单数@", salePay.Quantity.ToString());
                            dicInfo2.Add("@金额@",
                                $"{(!starReplaceAmount ? salePay.Amount.ToString() : "*")}");
                            dicInfo2.Add("@是否打印线上-线下对账@", shiftOrder.LinePayEnable.ToString());
                            infoPOSPayAll.Add(dicInfo2);
                        }

                        //退货
                        var refundPay = shiftOrder.RefundPays?.FirstOrDefault(c => c.PayModeNo == item.PayModeNo);
                        if (refundPay != null)
                        {
                            var dicInfo2 = new Dictionary<string, string>
                            {
                                { "@POS收入来源@", StringExtend.PadBSide("退货", length, ' ') }
                            };
                            dicInfo2.Add("@单数@", refundPay.Quantity.ToString());
                            dicInfo2.Add("@金额@",
                                $"{(!starReplaceAmount ? refundPay.Amount.ToString() : "*")}");
                            dicInfo2.Add("@是否打印线上-线下对账@", shiftOrder.LinePayEnable.ToString());
                            infoPOSPayAll.Add(dicInfo2);
                        }

                        // Each group sum is rounded to two places before it is added, so the POS
                        // total is the sum of the rounded row amounts; sale and refund sub-rows
                        // are not added to it.
                        subTotal += items.Sum(x => x.Amount).ToRound(2);
                    }
                    // As with the online section, the total row exists only when there are POS
                    // pays.
                    var dicInfoAll = new Dictionary<string, string>();
                    dicInfoAll.Add("@POS收入来源@", $"POS合计：");
                    dicInfoAll.Add("@单数@", "");
                    dicInfoAll.Add("@金额@", $"{(!starReplaceAmount ? DecimalUtils.ToRound(subTotal, 2).ToString() : "*")}");
                    dicInfoAll.Add("@是否打印线上-线下对账@", shiftOrder.LinePayEnable.ToString());
                    infoPOSPayAll.Add(dicInfoAll);
                }
                defaultSource.Value = JsonUtils.Serialize(infoPOSPayAll);
                variableValues.Add(defaultSource);
            }
            //会员零钱存入对账
            if (shiftOrder.SmallChangeAmountEnable)
            {
                defaultSource = new VariableValue();
                defaultSource.Key = "会员零钱存入对账";
                defaultSource.DataType = DataType.List;
                List<Dictionary<string, string>> smallChangeAmounts = new List<Dictionary<string, string>>();
                if (shiftOrder.SmallChangeAmounts != null && shiftOrder.SmallChangeAmounts.Count > 0)
                {
                    decimal totalPrint = 0;
                    foreach (var item in shiftOrder.SmallChangeAmounts)
                    {
                        var dicInfo = new Dictionary<string, string>();
                        // Every row gets the same fixed label; rows differ only in count and
                        // amount.
                        dicInfo.Add("@会员零钱存入@", "存入人民币");
                        dicInfo.Add("@单数@", item.Quantity.ToString());
                        dicInfo.Add("@金额@", DecimalUtils.ToRound(item.Amount, 2).ToString());
                        dicInfo.Add("@是否打印会员零钱存入对账@", shiftOrder.SmallChangeAmountEnable.ToString());
                        smallChangeAmounts.Add(dicInfo);
                        // The total sums unrounded amounts and rounds once at the end, so it can
                        // differ by a cent from adding the printed rows.
                        totalPrint += item.Amount;
                    }
                    var dicInfoAll = new Dictionary<string, string>();
                    dicInfoAll.Add("@会员零钱存入@", $"会员零钱存入合计：");
                    dicInfoAll.Add("@单数@", "");
                    dicInfoAll.Add("@金额@", DecimalUtils.ToRound(totalPrint, 2).ToString());
                    dicInfoAll.Add("@是否打印会员零钱存入对账@", shiftOrder.SmallChangeAmountEnable.ToString());
                    smallChangeAmounts.Add(dicInfoAll);
                }
                defaultSource.Value = JsonUtils.Serialize(smallChangeAmounts);
                variableValues.Add(defaultSource);
            }
            //充值收款对账
            if (shiftOrder.CardPayEnable)
            {
                defaultSource = new VariableValue();
                defaultSource.Key = "充值收款对账";
                defaultSource.DataType = DataType.List;
                List<Dictionary<string, string>> cardPayAll = new List<Dictionary<string, string>>();
                decimal totalCard = 0;
                if (shiftOrder.CardPays != null && shiftOrder.CardPays.Count > 0)
                {
                    foreach (var item in shiftOrder.CardPays)
                    {
                        var dicInfo = new Dictionary<string, string>();
                        dicInfo.Add("@会员余额充值@", item.PayModeName);
                        dicInfo.Add("@单数@", item.Quantity.ToString());
                        dicInfo.Add("@金额@", DecimalUtils.ToRound(item.Amount, 2).ToString());
                        dicInfo.Add("@是否打印充值收款对账@", shiftOrder.CardPayEnable.ToString());
                        cardPayAll.Add(dicInfo);
                        totalCard += item.Amount;
                    }
                    var dicInfoAll = new Dictionary<string, string>();
                    // This section's total row is labelled "POS合计：", and so are the next three
                    // sections' total rows.
                    dicInfoAll.Add("@会员余额充值@", $"POS合计：");
                    dicInfoAll.Add("@单数@", "");
                    dicInfoAll.Add("@金额@", DecimalUtils.ToRound(totalCard, 2).ToString());
                    dicInfoAll.Add("@是否打印充值收款对账@", shiftOrder.CardPayEnable.ToString());
                    cardPayAll.Add(dicInfoAll);
                }
                defaultSource.Value = JsonUtils.Serialize(cardPayAll);
                variableValues.Add(defaultSource);

                //购买plus会员
                defaultSource = new VariableValue();
                defaultSource.Key = "购买plus会员收款对账";
                defaultSource.DataType = DataType.List;
                List<Dictionary<string, string>> plusPayAll = new List<Dictionary<string, string>>();
                decimal totalPlus = 0;
                if (shiftOrder.PlusPays != null && shiftOrder.PlusPays.Count > 0)
                {
                    foreach (var item in shiftOrder.PlusPays)
                    {
                        var dicInfo = new Dictionary<string, string>();
                        dicInfo.Add("@购买plus会员@", item.PayModeName.ToString());
                        dicInfo.Add("@单数@", item.Quantity.ToString());
                        // Amount is converted with GetDecimal before rounding, unlike the balance
                        // recharge section, which reads Amount directly.
                        dicInfo.Add("@金额@", DecimalUtils.ToRound(item.Amount.GetDecimal(), 2).ToString());
                        dicInfo.Add("@是否打印充值收款对账@", shiftOrder.CardPayEnable.ToString());
                        plusPayAll.Add(dicInfo);
                        // The total adds the converted, unrounded amounts and is rounded once when
                        // the total row is built.
                        totalPlus += item.Amount.GetDecimal();
                    }
                    var dicInfoAll = new Dictionary<string, string>();
                    dicInfoAll.Add("@购买PLUS会员@", $"POS合计：");
                    dicInfoAll.Add("@单数@", "");
                    dicInfoAll.Add("@金额@", DecimalUtils.ToRound(totalPlus, 2).ToString());
                    dicInfoAll.Add("@是否打印充值收款对账@", shiftOrder.CardPayEnable.ToString());
                    plusPayAll.Add(dicInfoAll);
                }
                // The source is serialized and added even when PlusPays is null or empty, giving
                // an empty list.
                defaultSource.Value = JsonUtils.Serialize(plusPayAll);
                variableValues.Add(defaultSource);

                //计次充值收款
                defaultSource = new VariableValue();
                defaultSource.Key = "计次充值收款对账";
                defaultSource.DataType = DataType.List;
                List<Dictionary<string, string>> timeRechargePayAll = new List<Dictionary<string, string>>();
                decimal totalTimeRecharge = 0;
                if (shiftOrder.TimeRechargePays != null && shiftOrder.TimeRechargePays.Count > 0)
                {
                    foreach (var item in shiftOrder.TimeRechargePays)
                    {
                        var dicInfo = new Dictionary<string, string>();
                        dicInfo.Add("@计次充值@", item.PayModeName.ToString());
                        dicInfo.Add("@单数@", item.Quantity.ToString());
                        // Count recharge rows follow the same pattern: amount converted with
                        // GetDecimal, rounded to two places per row, summed unrounded for the
                        // total.
                        dicInfo.Add("@金额@", DecimalUtils.ToRound(item.Amount.GetDecimal(), 2).ToString());
                        dicInfo.Add("@是否打印充值收款对账@", shiftOrder.CardPayEnable.ToString());
                        timeRechargePayAll.Add(dicInfo);
                        totalTimeRecharge += item.Amount.GetDecimal();
                    }
                    var dicInfoAll = new Dictionary<string, string>();
                    dicInfoAll.Add("@计次充值@", $"POS合计：");
                    dicInfoAll.Add("@单数@", "");
                    dicInfoAll.Add("@金额@", DecimalUtils.ToRound(totalTimeRecharge, 2).ToString());
                    dicInfoAll.Add("@是否打印充值收款对账@", shiftOrder.CardPayEnable.ToString());
                    timeRechargePayAll.Add(dicInfoAll);
                }
                defaultSource.Value = JsonUtils.Serialize(timeRechargePayAll);
                variableValues.Add(defaultSource);

                //购买礼品卡收款对账
                defaultSource = new VariableValue();
                defaultSource.Key = "购买礼品卡收款对账";
                defaultSource.DataType = DataType.List;
                List<Dictionary<string, string>> giftCardPayAll = new List<Dictionary<string, string>>();
                decimal totalGiftCard = 0;
                if (shiftOrder.GiftCardPays != null && shiftOrder.GiftCardPays.Count > 0)
                {
                    foreach (var item in shiftOrder.GiftCardPays)
                    {
                        var dicInfo = new Dictionary<string, string>();
                        dicInfo.Add("@购买礼品卡@", item.PayModeName.ToString());
                        dicInfo.Add("@单数@", item.Quantity.ToString());
                        // Gift card purchase rows use the same conversion and rounding as the two
                        // sections above.
                        dicInfo.Add("@金额@", DecimalUtils.ToRound(item.Amount.GetDecimal(), 2).ToString());
                        dicInfo.Add("@是否打印充值收款对账@", shiftOrder.CardPayEnable.ToString());
                        giftCardPayAll.Add(dicInfo);
                        totalGiftCard += item.Amount.GetDecimal();
                    }
                    var dicInfoAll = new Dictionary<string, string>();
                    dicInfoAll.Add("@购买礼品卡@", $"POS合计：");
                    dicInfoAll.Add("@单数@", "");
                    dicInfoAll.Add("@金额@", DecimalUtils.ToRound(totalGiftCard, 2).ToString());
                    dicInfoAll.Add("@是否打印充值收款对账@", shiftOrder.CardPayEnable.ToString());
                    giftCardPayAll.Add(dicInfoAll);
                }
                // This is the last of the four sections controlled by the recharge flag.
                defaultSource.Value = JsonUtils.Serialize(giftCardPayAll);
                variableValues.Add(defaultSource);
            }
            //商品对账
            if (shiftOrder.SaleProductPayEnable)
            {
                defaultSource = new VariableValue();
                defaultSource.Key = "商品对账";
                defaultSource.DataType = DataType.List;
                List<Dictionary<string, string>> saleProductPayAll = new List<Dictionary<string, string>>();
                decimal totalProductQuantity = 0;
                decimal totalProductAmount = 0;
                if (shiftOrder.SaleProductPays != null && shiftOrder.SaleProductPays.Count > 0)
                {
                    // Product rows are read by string key; a row without "displayName", "price",
                    // "quantity" or "totalReceivableAmount" fails on lookup, depending on the item
                    // type's indexer.
                    foreach (var item in shiftOrder.SaleProductPays)
                    {
                        var dicInfo = new Dictionary<string, string>();
                        dicInfo.Add("@品名@", item["displayName"].ToString()); //名称
                        // Price and quantity are rounded to zero decimal places and the amount to
                        // two, so a fractional price or a weighed quantity prints as a whole
                        // number.
                        dicInfo.Add("@售价@", $"{DecimalUtils.ToRound(item["price"].GetDecimal(),0)}"); //售价
                        dicInfo.Add("@数量@", $"{DecimalUtils.ToRound(item["quantity"].GetDecimal(), 0)}");//单数
                        dicInfo.Add("@金额@", DecimalUtils.ToRound(item["totalReceivableAmount"].GetDecimal(), 2).ToString());
                        dicInfo.Add("@是否打印商品对账@", shiftOrder.SaleProductPayEnable.ToString());
                        saleProductPayAll.Add(dicInfo);
                        // Quantity and amount totals accumulate the unrounded values; the total
                        // quantity is rounded to zero places only on the total row.
                        totalProductQuantity += item["quantity"].GetDecimal();
                        totalProductAmount += item["totalReceivableAmount"].GetDecimal();
                    }
                    var dicInfoAll = new Dictionary<string, string>();
                    dicInfoAll.Add("@品名@", $"合计：");
                    dicInfoAll.Add("@售价@", "");
                    // The total row leaves the price column empty and fills the quantity and
                    // amount totals.
                    dicInfoAll.Add("@数量@", $"{DecimalUtils.ToRound(totalProductQuantity, 0)}");
                    dicInfoAll.Add("@金额@", DecimalUtils.ToRound(totalProductAmount, 2).ToString());
                    dicInfoAll.Add("@是否打印商品对账@", shiftOrder.SaleProductPayEnable.ToString());
                    saleProductPayAll.Add(dicInfoAll);
                }
                defaultSource.Value = JsonUtils.Serialize(saleProductPayAll);
                variableValues.Add(defaultSource);
            }

            //类别-大类对账
            if (shiftOrder.ProductCategoryPayEnable)
            {
                defaultSource = new VariableValue();
                defaultSource.Key = "类别-大类对账";
                defaultSource.DataType = DataType.List;
                List<Dictionary<string, string>> productCategoryPayAll = new List<Dictionary<string, string>>();

                decimal totalCategoryQuantity = 0;
                decimal totalCategoryAmount = 0;
                if (shiftOrder.ProductCategoryPays != null && shiftOrder.ProductCategoryPays.Count > 0)
                {
                    // Category rows read "name", "quantity" and "amount" from each item; quantity
                    // is rounded to zero places and amount to two.
                    foreach (var item in shiftOrder.ProductCategoryPays)
                    {
                        var dicInfo = new Dictionary<string, string>();
                        dicInfo.Add("@类别名称@", item["name"].ToString());//名称
                        dicInfo.Add("@数量@", $"{DecimalUtils.ToRound(item["quantity"].GetDecimal(), 0)}");//单数
                        dicInfo.Add("@金额@", DecimalUtils.ToRound(item["amount"].GetDecimal(), 2).ToString());
                        dicInfo.Add("@是否打印类别-大类对账@", shiftOrder.ProductCategoryPayEnable.ToString());
                        productCategoryPayAll.Add(dicInfo);

                        // Totals sum the raw values, so rounding on the total row can differ from
                        // adding the printed per-row values.
                        totalCategoryQuantity += item["quantity"].GetDecimal();
                        totalCategoryAmount += item["amount"].GetDecimal();
                    }
                    var dicInfoAll = new Dictionary<string, string>();
                    dicInfoAll.Add("@类别名称@", $"合计：");
                    dicInfoAll.Add("@数量@", $"{DecimalUtils.ToRound(totalCategoryQuantity, 0)}");
                    dicInfoAll.Add("@金额@", DecimalUtils.ToRound(totalCategoryAmount, 2).ToString());
                    dicInfoAll.Add("@是否打印类别-大类对账@", shiftOrder.ProductCategoryPayEnable.ToString());
                    productCategoryPayAll.Add(dicInfoAll);
                }
                defaultSource.Value = JsonUtils.Serialize(productCategoryPayAll);
                variableValues.Add(defaultSource);
            }

            //商品销售方式对账
            if (shiftOrder.SaleStylePayEnable)
            {
                defaultSource = new VariableValue();
                defaultSource.Key = "商品销售方式对账";
                defaultSource.DataType = DataType.List;
                List<Dictionary<string, string>> saleStylePayAll = new List<Dictionary<string, string>>();

                decimal totalQuantity = 0;
                decimal totalAmount = 0;
                if (shiftOrder.SaleStylePays != null && shiftOrder.SaleStylePays.Count > 0)
                {
                    foreach (var item in shiftOrder.SaleStylePays)
                    {
                        var dicInfo = new Dictionary<string, string>();
                        // Sale style rows print "quantity" with ToString, unrounded, unlike the
                        // product and category sections.
                        dicInfo.Add("@销售方式@", item["saleType"].ToString());//名称
                        dicInfo.Add("@单数@", item["quantity"].ToString());//单数
                        // The amount goes through ToString and then GetDecimal before rounding to
                        // two places.
                        dicInfo.Add("@金额@", DecimalUtils.ToRound(item["amount"].ToString().GetDecimal(), 2).ToString());
                        dicInfo.Add("@是否打印商品销售方式对账@", shiftOrder.SaleStylePayEnable.ToString());
                        saleStylePayAll.Add(dicInfo);

                        totalQuantity += item["quantity"].GetDecimal();
                        totalAmount += item["amount"].GetDecimal();
                    }
                    var dicInfoAll = new Dictionary<string, string>();
                    dicInfoAll.Add("@销售方式@", $"合计：");
                    // The total row leaves the count column empty; only the amount total is
                    // printed.
                    dicInfoAll.Add("@单数@", $"");
                    dicInfoAll.Add("@金额@", DecimalUtils.ToRound(totalAmount, 2).ToString());
                    dicInfoAll.Add("@是否打印商品销售方式对账@", shiftOrder.SaleStylePayEnable.ToString());
                    saleStylePayAll.Add(dicInfoAll);
                }
                defaultSource.Value = JsonUtils.Serialize(saleStylePayAll);
                variableValues.Add(defaultSource);
            }

            //优惠汇总
            if (shiftOrder.OrderDiscountPayEnable)
            {
                defaultSource = new VariableValue();
                defaultSource.Key = "优惠汇总";
                defaultSource.DataType = DataType.List;
                List<Dictionary<string, string>> orderDiscountPayAll = new List<Dictionary<string, string>>();

                decimal totalQuantity = 0;
                decimal totalAmount = 0;
                if (shiftOrder.OrderDiscountPays != null && shiftOrder.OrderDiscountPays.Count > 0)
                {
                    foreach (var item in shiftOrder.OrderDiscountPays)
                    {
                        // The "type" value is parsed by Enum.Parse, which accepts a member name or
                        // a numeric string and throws ArgumentException for anything else. The
                        // printed label is the enum member name, or the number itself if no member
                        // has that value.
                        var type = (PromotionType)Enum.Parse(typeof(PromotionType), item["type"].ToString());
                        var dicInfo = new Dictionary<string, string>();
                        dicInfo.Add("@优惠方式@", type.ToString());
                        dicInfo.Add("@单数@", $"{DecimalUtils.ToRound(item["quantity"].GetDecimal(), 0)}");
                        dicInfo.Add("@金额@", DecimalUtils.ToRound(item["amount"].GetDecimal(), 2).ToString());
                        dicInfo.Add("@是否打印优惠汇总@", shiftOrder.OrderDiscountPayEnable.ToString());
                        orderDiscountPayAll.Add(dicInfo);

                        totalQuantity += item["quantity"].GetDecimal();
                        totalAmount += item["amount"].GetDecimal();
                    }
                    var dicInfoAll = new Dictionary<string, string>();
                    dicInfoAll.Add("@优惠方式@", $"合计：");
                    // Unlike sale styles, the discount total row prints the summed count, rounded
                    // to zero places.
                    dicInfoAll.Add("@单数@", $"{DecimalUtils.ToRound(totalQuantity, 0)}");
                    dicInfoAll.Add("@金额@", DecimalUtils.ToRound(totalAmount, 2).ToString());
                    dicInfoAll.Add("@是否打印优惠汇总@", shiftOrder.OrderDiscountPayEnable.ToString());
                    orderDiscountPayAll.Add(dicInfoAll);
                }
                defaultSource.Value = JsonUtils.Serialize(orderDiscountPayAll);
                variableValues.Add(defaultSource);
            }
            //现金明细
            defaultSource = new VariableValue();
            defaultSource.Key = "现金明细";
            defaultSource.DataType = DataType.List;
            // infoPayAll is pointed at a new list here; the list already serialized for the
            // payment reconciliation is not changed.
            infoPayAll = new List<Dictionary<string, string>>();
            var cashDetail = shiftOrder.TicketCash;
            if (cashDetail != null)
            {
                // When TicketCash is present, ten rows are added in this fixed order, one for each
                // cash component.
                var dic = new Dictionary<string, string>();
                dic.Add("@名称@", $"消费现金收入");
                // Only consumption cash income is masked in this section; the other nine amounts
                // below always print as figures.
                dic.Add("@金额@", $"{(!starReplaceAmount ? DecimalUtils.ToRound(cashDetail.ConsumeCash, 2).ToString() : "*")}");
                infoPayAll.Add(dic);

                dic = new Dictionary<string, string>();
                dic.Add("@名称@", $"会员零钱存入");
                dic.Add("@金额@", DecimalUtils.ToRound(cashDetail.SmallChangeAmount, 2).ToString());
                infoPayAll.Add(dic);

                dic = new Dictionary<string, string>();
                dic.Add("@名称@", $"储值卡现金充值");
                dic.Add("@金额@", DecimalUtils.ToRound(cashDetail.CardRechargeCash, 2).ToString());
                infoPayAll.Add(dic);
                //购买plus会员现金
                dic = new Dictionary<string, string>();
                dic.Add("@名称@", $"购买plus会员现金");
                dic.Add("@金额@", DecimalUtils.ToRound(cashDetail.PlusCashRecharge, 2).ToString());
                infoPayAll.Add(dic);
                //计次项目现金充值
                dic = new Dictionary<string, string>();
                dic.Add("@名称@", $"计次项目现金充值");
                dic.Add("@金额@", DecimalUtils.ToRound(cashDetail.TimesCashRecharge, 2).ToString());
                infoPayAll.Add(dic);
                //购买礼品卡现金
                dic = new Dictionary<string, string>();
                dic.Add("@名称@", $"购买礼品卡现金");
                dic.Add("@金额@", DecimalUtils.ToRound(cashDetail.GiftCardSaleCash, 2).ToString());
                infoPayAll.Add(dic);

                dic = new Dictionary<string, string>();
                dic.Add("@名称@", $"杂项现金收入");
                dic.Add("@金额@", DecimalUtils.ToRound(cashDetail.NoTransCashIn, 2).ToString());
                infoPayAll.Add(dic);

                dic = new Dictionary<string, string>();
                dic.Add("@名称@", $"消费现金退款");
                dic.Add("@金额@", DecimalUtils.ToRound(cashDetail.ConsumeCashRefund, 2).ToString());
                infoPayAll.Add(dic);

                dic = new Dictionary<string, string>();
                dic.Add("@名称@", $"储值卡现金退款");
                dic.Add("@金额@", DecimalUtils.ToRound(cashDetail.CardCashRefund, 2).ToString());
                infoPayAll.Add(dic);

                dic = new Dictionary<string, string>();
                dic.Add("@名称@", $"杂项现金支出");
                dic.Add("@金额@", DecimalUtils.ToRound(cashDetail.NoTransCashOut, 2).ToString());
                infoPayAll.Add(dic);

                dic = new Dictionary<string, string>();
                // The imprest row is the last cash component row; this section has no total row.
                dic.Add("@名称@", $"备用金");
                dic.Add("@金额@", DecimalUtils.ToRound(cashDetail.Imprest, 2).ToString());
                infoPayAll.Add(dic);
            }
            defaultSource.Value = JsonUtils.Serialize(infoPayAll);
            variableValues.Add(defaultSource);

            // The caller receives the sources in the order they were added; the key and DataType
            // of each tell the template how to read its JSON Value.
            return variableValues;
        }
    }
}
