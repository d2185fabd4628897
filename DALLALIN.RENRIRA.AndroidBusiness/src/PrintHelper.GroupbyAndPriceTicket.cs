/*
 * Builds print data for two outputs. One is the variable set a ticket template fills for a
 * group-buy checkout or refund receipt. The other is a set of per-product field maps for price
 * labels. The receipt builder turns an order and its group-buy record into four named
 * VariableValue entries: basic fields, member fields, item rows with a totals row, and payment
 * rows, each serialized to JSON. The label path reads the label printer config from the global
 * cache and expands each selected product into as many field maps as its Ext1 count. It then
 * reports the distinct label-ticket ids to the API, passes the maps to
 * GetPrintPriceTicketLabelJobData, enqueues each result and clears the selection cache.
 */
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.TicketSetting;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public static partial class PrintHelper
    {
        #region 打印拼团结账

        /// <summary>
        /// 构建拼团结账单的打印变量
        /// </summary>
        private static List<PrintEngine.Printer.VariableValue> BuilderGroupbyTicketVariable(OrderObject orderObject,GroupbyOrder groupbyOrder)
        {
            // Entries are appended in a fixed order: default data source, member info, item list,
            // payment list. Each Key is the data-source name the template engine is given for that
            // section.
            List<PrintEngine.Printer.VariableValue> variables = new List<PrintEngine.Printer.VariableValue>();
            //默认数据源
            PrintEngine.Printer.VariableValue variableValue = new PrintEngine.Printer.VariableValue();
            variableValue.Key = "默认数据源";
            variableValue.DataType = PrintEngine.Printer.DataType.Simple;
            // Dictionary.Add throws on a duplicate key, so each placeholder may be added only once
            // per dictionary. The PostWay branches below add their recipient keys in separate
            // cases for that reason.
            Dictionary<string, string> data = new Dictionary<string, string>();
            //单据基础信息
            data.Add("@序号@", orderObject.OrderNo);
            string tradeNo = orderObject.TradeNo;
            data.Add("@票号@", tradeNo);
            data.Add("@门店编码@", BusinessConsts.Store.Code);
            data.Add("@门店名称@", BusinessConsts.Store.PrintName);
            data.Add("@门店地址@", BusinessConsts.Store.Address);
            data.Add("@门店电话@", BusinessConsts.Store.OrderTel);

            //单据信息
            if (orderObject.OrderStatus == OrderStatus.Cancel)
            {
                // A cancelled order prints as a refund slip, and every other status prints as a
                // group-buy checkout slip.
                data.Add("@单据类型@", "退款单");
            }
            else
            {
                data.Add("@单据类型@", "拼团结账单");
            }
            data.Add("@重打标识@", orderObject.RePrint.ToString());
            // The salesperson shows as code-name only when a code exists, so code 07 with name
            // Clerk gives "07-Clerk". With no code the field is an empty string.
            string salesName = "";
            if (!string.IsNullOrEmpty(orderObject.SalesCode))
            {
                salesName = orderObject.SalesCode + "-" + orderObject.SalesName;
            }
            data.Add("@营业员@", salesName);
            data.Add("@收银员编码@", orderObject.WorkerNo);
            data.Add("@收银员名称@", orderObject.WorkerName);
            data.Add("@POS编码@", orderObject.PosNo);

            //结账信息
            string phone = string.IsNullOrEmpty(groupbyOrder.Phone) ? groupbyOrder.Telphone : groupbyOrder.Phone;
            // 是否自提取货
            var isSelfPickup = "false";
            //是否商家配送
            var isPostWays = "false";
            // Self-pickup adds pickup code, time, recipient and phone, and merchant delivery adds
            // recipient, phone and address. Any other PostWay adds none of these keys and leaves
            // both flags "false". Phone falls back to Telphone when Phone is empty.
            switch (groupbyOrder.PostWay) {
                case PostWay.Ownself:
                    isSelfPickup = "true";
                    data.Add("@提货码@", groupbyOrder.DeliveryCode);
                    data.Add("@取货时间@", string.IsNullOrEmpty(groupbyOrder.ReceiptTime) ? "" : groupbyOrder.ReceiptTime);
                    data.Add("@收货人@", groupbyOrder.Name);
                    data.Add("@收货人电话@", phone);
                    break;
                case PostWay.Ours:
                    isPostWays = "true";
                    data.Add("@收货人@", groupbyOrder.Name);
                    data.Add("@收货人电话@", phone);
                    data.Add("@收货地址@", groupbyOrder.ReceiptAddress);
                    break;
            }
            // The flags are the strings "true" and "false" because the dictionary holds only
            // strings.
            data.Add("@是否自提取货@", isSelfPickup);
            data.Add("@是否商家配送@", isPostWays);

            // A null or empty remark prints as an empty string.
            var remark = string.IsNullOrEmpty(orderObject.Remark) ? "" : orderObject.Remark;
            data.Add("@备注@", remark);
            // Barcode and QR printing of the ticket number are both switched off for this slip.
            data.Add("@是否打印票号条码@", "false");
            data.Add("@是否打印票号二维码@", "false");
            // Quantity uses ToRound with its default digits, while every money field below is
            // rounded to two decimals.
            data.Add("@商品总数@", OrderUtils.ToRound(orderObject.TotalQuantity).ToString());
            data.Add("@销售时间@", orderObject.FinishDate);
            data.Add("@消费金额@", OrderUtils.ToRound(orderObject.Amount, 2).ToString());
            data.Add("@优惠金额@", OrderUtils.ToRound(orderObject.DiscountAmount, 2).ToString());
            data.Add("@应收金额@", OrderUtils.ToRound(orderObject.ReceivableAmount, 2).ToString());
            data.Add("@实收金额@", OrderUtils.ToRound(orderObject.PaidAmount, 2).ToString());
            data.Add("@找零金额@", OrderUtils.ToRound(orderObject.ChangeAmount, 2).ToString());
            // The rounding-off amount is always printed as 0.00 on this slip.
            data.Add("@抹零金额@", $"0.00");
            // Print time reuses FinishDate, so a reprint shows the original sale time.
            data.Add("@打印时间@", orderObject.FinishDate);
            // The whole dictionary is stored as one JSON string in Value.
            variableValue.Value = JsonUtils.Serialize(data);
            variables.Add(variableValue);

            //会员信息
            variableValue = new PrintEngine.Printer.VariableValue();
            variableValue.Key = "会员卡信息";
            variableValue.DataType = PrintEngine.Printer.DataType.Simple;
            // A fresh dictionary is used so member placeholders do not mix with the basic fields.
            data = new Dictionary<string, string>();
            // Only IsMember == 1 prints member fields. Any other value adds just the flag set to
            // "false".
            if (orderObject.IsMember == 1)
            {
                // The shown card number is composed by MemberBusiness from card face number,
                // member number and mobile.
                data.Add("@会员号@", MemberBusiness.Instance.GetMemberCardNoShow(orderObject.CardFaceNo, orderObject.MemberNo, orderObject.MemberMobileNo, null));

                data.Add("@消费前积分@", OrderUtils.ToRound(orderObject.PrePoint, 2).ToString());
                data.Add("@本次积分@", OrderUtils.ToRound(orderObject.AddPoint, 2).ToString());
                data.Add("@当前积分@", OrderUtils.ToRound(orderObject.AftPoint, 2).ToString());

                // Deduction and balance come from the first payment only. With an empty payment
                // list both print as 0.
                var cardChangeAmount = orderObject.Pays.Count > 0 ? orderObject.Pays[0].CardChangeAmount : 0;
                var cardAftAmount = orderObject.Pays.Count > 0 ? orderObject.Pays[0].CardAftAmount : 0;

                data.Add("@扣款金额@", OrderUtils.ToRound(cardChangeAmount, 2).ToString());
                data.Add("@会员余额@", OrderUtils.ToRound(cardAftAmount, 2).ToString());
                data.Add("@是否打印会员@","true");
            }else
            {
                data.Add("@是否打印会员@", "false");
            }
            variableValue.Value = JsonUtils.Serialize(data);
            variables.Add(variableValue);

            //单据明细
            variableValue = new PrintEngine.Printer.VariableValue();
            variableValue.Key = "点单列表";
            variableValue.DataType = PrintEngine.Printer.DataType.List;
            List<Dictionary<string, string>> itemDatas = new List<Dictionary<string, string>>();
            // These running totals feed the final totals row and collect from both items and their
            // flavors.
            decimal totalQuantity = 0; decimal totalAmount = 0; decimal totalDiscountAmount = 0;
            // Items print in OrderNo order. Package rows are skipped entirely, adding no row and
            // nothing to the totals.
            foreach (var item in orderObject.Items.OrderBy(x => x.OrderNo))
            {
                if (item.RowType != OrderRowType.Package)
                {
                    data = new Dictionary<string, string>();
                    var showName = item.ProductName;
                    // The spec is wrapped in the two Additional delimiters, so product Cola with
                    // spec 500ml prints as Cola, Item1, 500ml, Item2 joined together.
                    string showSpecName = string.IsNullOrEmpty(item.SpecName) ? "" : BusinessConsts.Additional.Item1 + item.SpecName + BusinessConsts.Additional.Item2;
                    // This combined name is replaced by the bare product name when the product has
                    // exactly one spec and the pos_show_product_spec setting is "0". An empty
                    // setting keeps the spec.
                    string showNameSpecName = showName + showSpecName;
                    // 当只有1个规格的时候
                    if (item.ProductExt != null && item.ProductExt.SpecList != null && item.ProductExt.SpecList.Count == 1)
                    {
                        // 读取设置
                        var pos_show_product_spec = BusinessDataCache.Cache.GetLineSalesSetting("pos_show_product_spec");
                        // 当为不显示时
                        if (!string.IsNullOrEmpty(pos_show_product_spec) && pos_show_product_spec.Equals("0"))
                        {
                            // 不显示规格
                            showNameSpecName = showName;
                        }
                    }
                    if (item.RowType == OrderRowType.Package)
                    {
                        showNameSpecName = BusinessConsts.Additional.Item1 + "捆" + BusinessConsts.Additional.Item2 + showNameSpecName;
                    }
                    // The kg suffix goes on the quantity only when ShowKg is on and the item is
                    // weighed (WeightFlag 1).
                    var showKgText = ((BusinessConsts.ShowKg() && item.WeightFlag == 1) ? "kg" : "");
                    // A trailing space is appended to every item name.
                    data.Add("@品名@", showNameSpecName + " ");
                    data.Add("@数量@", OrderUtils.ToRound(item.Quantity).ToString() + showKgText);
                    data.Add("@单位@", item.ProductUnitName);
                    var price = item.Price;
                    var amount = item.ReceivableAmount;
                    //捆绑商品
                    if (item.RowType == OrderRowType.Package)
                    {
                        data.Add("@单价@", "");
                        data.Add("@小计@", "");
                        data.Add("@优惠@", "");
                    }
                    else
                    {
                        // Unit price uses the default ToRound precision, while subtotal (the row's
                        // ReceivableAmount) and discount use two decimals.
                        data.Add("@单价@", OrderUtils.ToRound(price).ToString());
                        data.Add("@小计@", OrderUtils.ToRound(amount, 2).ToString());
                        data.Add("@优惠@", OrderUtils.ToRound(item.DiscountAmount, 2).ToString());
                    }
                    // The item row is added before its flavors, so the flavors print beneath it.
                    itemDatas.Add(data);
                    //做法
                    var printFlavors = 0 == 0 && (item.Flavors?.Exists(x => x.Price != 0) ?? false);
                    if (0 == 0 || printFlavors)
                    {
                        // Each flavor prints as an indented row with two leading spaces. A
                        // zero-priced flavor leaves price, subtotal and discount blank but still
                        // shows its quantity.
                        foreach (var flavor in item.Flavors)
                        {
                            data = new Dictionary<string, string>();
                            data.Add("@品名@", "  " + flavor.Name);
                            data.Add("@数量@", OrderUtils.ToRound(flavor.Quantity, 2).ToString());
                            data.Add("@单位@", "");
                            if (flavor.Price != 0)
                            {
                                data.Add("@单价@", OrderUtils.ToRound(flavor.Price, 2).ToString());
                                data.Add("@小计@", OrderUtils.ToRound(flavor.Amount, 2).ToString());
                                data.Add("@优惠@", OrderUtils.ToRound(flavor.DiscountAmount, 2).ToString());
                            }
                            else
                            {
                                data.Add("@单价@", "");
                                data.Add("@小计@", "");
                                data.Add("@优惠@", "");
                            }
                            itemDatas.Add(data);
                            // Every flavor adds to the totals even when free. For example, an item
                            // of quantity 2 with one flavor of quantity 2 adds 4 to the total
                            // quantity.
                            totalQuantity += flavor.Quantity;
                            totalAmount += flavor.Amount;
                            totalDiscountAmount += flavor.DiscountAmount;
                        }
                    }

                    if (item.RowType != OrderRowType.Package)
                    {
                        // Item totals use net quantity after refunds plus the Total* amounts,
                        // which are separate from the per-row ReceivableAmount and DiscountAmount
                        // printed above. For example, quantity 3 with 1 refunded adds 2.
                        totalQuantity += item.Quantity - item.RefundQuantity;
                        totalAmount += item.TotalReceivableAmonut;
                        totalDiscountAmount += item.TotalDiscountAmount;
                    }
                }

            }
            //最后合计
            data = new Dictionary<string, string>();
            // The totals row is appended last, has no unit key and has an empty unit price.
            data.Add("@品名@", $"合计");
            // Total quantity is rounded to two decimals, unlike the item rows.
            data.Add("@数量@", OrderUtils.ToRound(totalQuantity, 2).ToString());
            data.Add("@单价@", $"");
            data.Add("@小计@", OrderUtils.ToRound(totalAmount, 2).ToString());
            data.Add("@优惠@", OrderUtils.ToRound(totalDiscountAmount, 2).ToString());
            itemDatas.Add(data);
            variableValue.Value = JsonUtils.Serialize(itemDatas);
            variables.Add(variableValue);

            //支付方式
            variableValue = new PrintEngine.Printer.VariableValue();
            variableValue.Key = "支付方式列表";
            variableValue.DataType = PrintEngine.Printer.DataType.List;
            itemDatas = new List<Dictionary<string, string>>();

            // Payments whose No equals the rounding-off pay mode's No are left out of the list.
            // With no such mode configured, every payment is listed.
            var malingPayMode = OrderBusiness.GetMalingPayMode();
            var showMalingFlag = true;
            if (orderObject.Pays != null && orderObject.Pays.Count > 0)
            {
                foreach (var pay in orderObject.Pays)
                {
                    if (showMalingFlag && malingPayMode != null && malingPayMode.No.Equals(pay.No))
                    {
                        continue;
                    }
                    data = new Dictionary<string, string>();
                    data.Add("@支付名称@", pay.Name ?? "");
                    data.Add("@支付金额@", OrderUtils.ToRound(pay.InputAmount, 2).ToString());
                    data.Add("@支付凭证@", pay.VoucherNo ?? "");
                    itemDatas.Add(data);
                }
                // If every payment was filtered out, one blank row is added so the list still has
                // an entry.
                if (itemDatas.Count == 0)
                {
                    data = new Dictionary<string, string>();
                    data.Add("@支付名称@", string.Empty);
                    data.Add("@支付金额@", string.Empty);
                    data.Add("@支付凭证@", string.Empty);
                    itemDatas.Add(data);
                }
                // A non-zero change amount adds a change row after the payments.
                if (orderObject.ChangeAmount != 0)
                {
                    data = new Dictionary<string, string>();
                    data.Add("@支付名称@", "找零");
                    data.Add("@支付金额@", OrderUtils.ToRound(orderObject.ChangeAmount, 2).ToString());
                    data.Add("@支付凭证@", "");
                    itemDatas.Add(data);
                }
            }
            else
            {
                // An order with no payments prints a single unpaid row and no change row.
                data = new Dictionary<string, string>();
                data.Add("@支付名称@", "未支付");
                data.Add("@支付金额@", string.Empty);
                data.Add("@支付凭证@", string.Empty);
                itemDatas.Add(data);
            }
            variableValue.Value = JsonUtils.Serialize(itemDatas);
            variables.Add(variableValue);

            return variables;
        }
        #endregion

        #region 打印价格标签


        /// <summary>
        /// Builds one label's field map keyed by #Field# placeholders. The values are the raw
        /// product values, so prices stay decimals rather than strings.
        /// </summary>
        private static Hashtable GetPrintProductMapData(TicketForPricePrintItem.PriceTicketPrinterObject pconfig, ProductExt product)
        {
            var data = new Hashtable();

            ProductExtendInfo extendInfo = product.ExtendInfoData;

            data.Add("#Name#", product.Name);
            //weight_jin_price
            //weight_jin_price_unit
            bool isCheckedJinNum = pconfig.ConfigData.ContainsKey("weight_jin_price") ? pconfig.ConfigData["weight_jin_price"] == "1" : false;
            string weight_jin_price_unit = pconfig.ConfigData.ContainsKey("weight_jin_price_unit") ? pconfig.ConfigData["weight_jin_price_unit"] : string.Empty;

            data.Add("#ValidDays#", product.ValidDays);

            //称重商品单价转换
            if (product.WeightFlag == 1 && product.WeightWay == 1)
            {
                // Only products with WeightFlag 1 and WeightWay 1 are converted. With the option
                // on, each price is halved and rounded to two decimals, so SalePrice 25.00 becomes
                // 12.50, and the unit name becomes the configured unit text.
                data.Add("#SalePrice#", isCheckedJinNum ? DALLALIN.RENRIRA.SELVITIA.Common.DecimalUtils.ToRound((product.SalePrice / 2), 2) : product.SalePrice);
                data.Add("#VipPrice#", isCheckedJinNum ? DALLALIN.RENRIRA.SELVITIA.Common.DecimalUtils.ToRound((product.VipPrice / 2), 2) : product.VipPrice);
                data.Add("#VipPrice2#", isCheckedJinNum ? DALLALIN.RENRIRA.SELVITIA.Common.DecimalUtils.ToRound((product.VipPrice2 / 2), 2) : product.VipPrice2);
                data.Add("#VipPrice3#", isCheckedJinNum ? DALLALIN.RENRIRA.SELVITIA.Common.DecimalUtils.ToRound((product.VipPrice3 / 2), 2) : product.VipPrice3);
                data.Add("#VipPrice4#", isCheckedJinNum ? DALLALIN.RENRIRA.SELVITIA.Common.DecimalUtils.ToRound((product.VipPrice4 / 2), 2) : product.VipPrice4);
                data.Add("#SpecialPrice#", isCheckedJinNum ? DALLALIN.RENRIRA.SELVITIA.Common.DecimalUtils.ToRound((product.SpecialPrice / 2), 2) : product.SpecialPrice);
                data.Add("#UnitName#", isCheckedJinNum ? weight_jin_price_unit : product.UnitName);
            }
            else
            {
                data.Add("#SalePrice#", product.SalePrice);
                data.Add("#VipPrice#", product.VipPrice);
                data.Add("#VipPrice2#", product.VipPrice2);
                data.Add("#VipPrice3#", product.VipPrice3);
                data.Add("#VipPrice4#", product.VipPrice4);
                data.Add("#SpecialPrice#", product.SpecialPrice);
                data.Add("#UnitName#", product.UnitName);
            }


            // These descriptive fields are copied as-is from the product.
            data.Add("#SpecialPriceLimitDateDesc#", product.SpecialPriceLimitDateDesc);
            data.Add("#SpecName#", product.SpecName);
            data.Add("#ProductArea#", product.ProductArea);
            data.Add("#BarCode#", product.BarCode);
            data.Add("#ShortName#", product.ShortName);
            data.Add("#BrandName#", product.BrandName);
            data.Add("#SupplierName#", product.SupplierName);


            data.Add("#SubNo#", product.SubNo);
            data.Add("#SpecCode#", product.SpecCode);

            // Apparel fields are filled only when ColorSizeFlag is 1, and otherwise print empty. A
            // null ExtendInfoData or null field also prints empty.
            data.Add("#safetyStandard#", product.ColorSizeFlag == 1 ? extendInfo?.safetyStandard ?? "" : "");
            data.Add("#executiveStandard#", product.ColorSizeFlag == 1 ? extendInfo?.executiveStandard ?? "" : "");
            data.Add("#shellFabric#", product.ColorSizeFlag == 1 ? extendInfo?.shellFabric ?? "" : "");
            data.Add("#lining#", product.ColorSizeFlag == 1 ? extendInfo?.lining ?? "" : "");
            data.Add("#season#", product.ColorSizeFlag == 1 ? extendInfo?.season ?? "" : "");
            // The template's colorSizeYear placeholder takes the extend info's year field.
            data.Add("#colorSizeYear#", product.ColorSizeFlag == 1 ? extendInfo?.year ?? "" : "");
            data.Add("#texture#", product.ColorSizeFlag == 1 ? extendInfo?.texture ?? "" : "");


            return data;
        }

        /// <summary>
        /// A test print sends one product through the normal job. The copy count still comes from
        /// Ext1, so Ext1 of 0 prints nothing.
        /// </summary>
        public static Task PrintPriceTicketLabelTest(ProductExt product, PrintLabelTemplate template)
        {
            return AddPrintPriceTicketLabelJob(new List<ProductExt> { product }, template);
        }

        /// <summary>
        /// Reads the label printer JSON from the global config key price_label_printer. When
        /// thorwException is true, an empty value or a null deserialization result raises
        /// MessageException.
        /// </summary>
        public static TicketForPricePrintItem.PriceTicketPrinterObject GetPriceTicketPrinterObject(bool thorwException = true)
        {
            var printerJson = BusinessDataCache.Cache.GlobalConfigStringValue("price_label_printer");
            if (printerJson.IsNullOrWhiteSpace())
            {
                if (thorwException)
                    throw new MessageException("没有设置打印机");
            }
            var printerObject = Newtonsoft.Json.JsonConvert.DeserializeObject<TicketForPricePrintItem.PriceTicketPrinterObject>(printerJson);
            if (printerObject == null)
            {
                if (thorwException)
                    throw new MessageException("没有设置打印机");
            }
            return printerObject;
        }

        public static async Task AddPrintPriceTicketLabelJob(List<ProductExt> selectedProducts, PrintLabelTemplate template)
        {
            // The default throwing call stops the job when no printer is configured, before any
            // data is built or sent.
            TicketForPricePrintItem.PriceTicketPrinterObject printerObject = GetPriceTicketPrinterObject();

            var printProductList = new List<Hashtable>();

            List<long> ppltList = new List<long>();

            foreach (var product in selectedProducts)
            {
                // Ext1 holds the copy count, converted with 0 as the fallback. Each copy gets its
                // own freshly built map.
                int newPrintNum = product.Ext1.ToInt(0);
                if (newPrintNum > 0)
                {
                    for (int i = 0; i < newPrintNum; i++)
                    {
                        var itemData = GetPrintProductMapData(printerObject, product);
                        printProductList.Add(itemData);
                    }
                    // Distinct non-zero ProductPriceLabelTicket ids are collected only for
                    // products printed at least once.
                    var priceLabelTicket = product.ProductPriceLabelTicket.ToInt(0);
                    //将价格标签打印单记录，并且统一更新次数
                    if (priceLabelTicket != 0 && !ppltList.Contains(priceLabelTicket))
                    {
                        ppltList.Add(priceLabelTicket);
                    }
                }
            }

            if (ppltList.Any())
            {
                // The count update is awaited before anything is enqueued. If it throws, no label
                // is queued and the selection cache is left as it was.
                await new DALLALIN.RENRIRA.AndroidBusiness.Apis.ProductPriceLabelApi().UpdatePriceLabelNum(ppltList);
            }

            // When every copy count was zero, the method returns here without clearing the
            // selection cache.
            if (printProductList.IsNullOrEmpty())
            {
                return;
            }

            // The maps, printer config and template are turned into print objects, and each one is
            // queued as a price-tag job.
            var pvs = GetPrintPriceTicketLabelJobData(printerObject, template, printProductList);

            // The selection cache is cleared only after this point, once the jobs have been
            // queued.
            if (!pvs.IsNullOrEmpty())
            {
                foreach (var printObj in pvs)
                {
                    PrinterQueue.Instance.Enqueue(new Tuple<PrintTicketEnum, object>(
                        PrintTicketEnum.标价牌, printObj));
                }
            }

            //清空选中项
            TicketForPricePrintItem.SelectedProductCache.Clear();
        }

        #endregion
    }
}
