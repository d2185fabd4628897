/*
 * Turns a finished order into the named variable sets that a ticket print template reads.
 * BuilderTicketVariable walks the OrderObject once and fills seven VariableValue entries in a
 * fixed order. The first two are flat dictionaries: store, order and total fields, then member
 * fields. The other five are lists: gift card, remaining coupon, promotion, order line and payment
 * rows. Each entry's Value is the JSON text of a Dictionary<string,string> or a list of them,
 * keyed by @name@ placeholders. Cached global config flags, the cached print images and the store
 * constants in BusinessConsts decide which keys appear and which "是否打印" show flags are "true" or
 * "false".
 */
using Microsoft.Maui.Graphics;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public static partial class PrintHelper
    {
        /// <summary>
        /// 构建小票的变量值
        /// </summary>
        private static List<VariableValue> BuilderTicketVariable(OrderObject orderObject)
        {
            // The stopwatch covers the whole build. The finally block logs the elapsed
            // milliseconds even when a step throws. There is no catch, so the exception still
            // reaches the caller, which then gets no list at all.
            Stopwatch sw = Stopwatch.StartNew();
            List<VariableValue> variableValues = new List<VariableValue>();
            try
            {
                #region 基本信息Model模型 默认数据源打印模板的需要
                // Simple data type: the template gets one dictionary. Every key goes in with
                // Dictionary.Add, which throws on a repeated key, so each placeholder may be added
                // only once per dictionary. Several show flags below are added only in their false
                // case and are otherwise absent from the dictionary.
                VariableValue basicInfoModel = new VariableValue();
                basicInfoModel.Key = "默认数据源";
                basicInfoModel.DataType = DataType.Simple;
                Dictionary<string, string> basicInfoItem = new Dictionary<string, string>();
                // When tickets_number_enable is off, the @序号@ key is left out entirely and only
                // its flag is written, as false.
                if (BusinessDataCache.Cache.GlobalConfigBoolValue("tickets_number_enable", false))
                {
                    basicInfoItem.Add("@序号@",  orderObject.OrderNo);
                    basicInfoItem.Add("@是否打印序号@", "true");
                }
                else
                {
                    basicInfoItem.Add("@是否打印序号@", "false");
                }
                var TradeNo = orderObject.TradeNo;
                basicInfoItem.Add("@票号@", TradeNo);
                // With no cached print images, both image flags are written false. Otherwise the
                // top image (Type 1) and bottom image (Type 2) are resolved separately, and
                // FirstOrDefault takes the first entry of each type.
                var printImglist = BusinessDataCache.Cache.PrintImags;
                if (printImglist != null && printImglist.Count > 0)
                {
                    var ImgPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, BusinessConsts.PrintImgPath);
                    PrintImg TopImg = printImglist.FirstOrDefault(x => x.Type == 1);
                    if (TopImg != null && !string.IsNullOrEmpty(TopImg.StorageAddress) && TopImg.StorageAddress.Contains("/"))
                    {
                        // The local file name is the part after the last '/', so a StorageAddress
                        // of "img/top/logo.png" maps to "logo.png" under the app's print image
                        // folder. An address without any '/' is treated as no image.
                        var ImgName = TopImg.StorageAddress.Substring(TopImg.StorageAddress.LastIndexOf('/') + 1);
                        var FullTopName = Path.Combine(ImgPath, ImgName);
                        // 加载票头图片
                        if (File.Exists(FullTopName))
                        {
                            // The image is used only when the file already exists on disk. Nothing
                            // here fetches it, so a missing file just turns the flag false.
                            basicInfoItem.Add("@票头图片@", FullTopName);
                            basicInfoItem.Add("@票头图片说明@", TopImg.Description);
                            basicInfoItem.Add("@是否打印票头图片@", "true");
                        }
                        else
                        {
                            basicInfoItem.Add("@是否打印票头图片@", "false");
                        }
                    }
                    else
                    {
                        basicInfoItem.Add("@是否打印票头图片@", "false");
                    }
                    PrintImg BottomImg = printImglist.FirstOrDefault(x => x.Type == 2);
                    if (BottomImg != null && !string.IsNullOrEmpty(BottomImg.StorageAddress) && BottomImg.StorageAddress.Contains("/"))
                    {
                        var ImgName = BottomImg.StorageAddress.Substring(BottomImg.StorageAddress.LastIndexOf('/') + 1);
                        var FullbottomName = Path.Combine(ImgPath, ImgName);
                        // 加载票尾图片
                        if (File.Exists(FullbottomName))
                        {
                            basicInfoItem.Add("@票尾图片@", FullbottomName);
                            basicInfoItem.Add("@票尾图片说明@", BottomImg.Description);
                            basicInfoItem.Add("@是否打印票尾图片@", "true");
                        }
                        else
                        {
                            basicInfoItem.Add("@是否打印票尾图片@", "false");
                        }
                    }
                    else
                    {
                        basicInfoItem.Add("@是否打印票尾图片@", "false");
                    }
                }
                else
                {
                    basicInfoItem.Add("@是否打印票头图片@", "false");
                    basicInfoItem.Add("@是否打印票尾图片@", "false");
                }
                basicInfoItem.Add("@门店编码@", BusinessConsts.Store.Code);
                basicInfoItem.Add("@门店名称@", BusinessConsts.Store.PrintName);
                basicInfoItem.Add("@门店地址@", BusinessConsts.Store.Address);
                basicInfoItem.Add("@门店电话@", BusinessConsts.Store.OrderTel);
                // Refund status is checked first, so a refund made in practice mode still prints
                // as a refund ticket.
                if (orderObject.OrderStatus == OrderStatus.Refund)
                {
                    basicInfoItem.Add("@单据类型@", "退款单");
                }
                else if (BusinessConsts.CashierMenuItemMode == CashierMenuItemModeEnum.Practice)
                {
                    basicInfoItem.Add("@单据类型@", "结账单(练习模式)");
                }
                else
                {
                    basicInfoItem.Add("@单据类型@", "结账单");
                }
                basicInfoItem.Add("@重打标识@", orderObject.RePrint.ToString());
                // The salesperson shows as "code-name", e.g. code 01 and name A give "01-A". With
                // an empty code it stays empty even if a name is set.
                var SalesInfo = "";
                if (!string.IsNullOrEmpty(orderObject.SalesCode))
                {
                    SalesInfo = orderObject.SalesCode + "-" + orderObject.SalesName;
                }
                basicInfoItem.Add("@营业员@", SalesInfo);
                basicInfoItem.Add("@收银员编码@", orderObject.WorkerNo);
                basicInfoItem.Add("@收银员名称@", orderObject.WorkerName);
                basicInfoItem.Add("@POS编码@", orderObject.PosNo);
                // The QR code content is the same trade number written to @票号@. The barcode and QR
                // code flags are always true.
                var QRcode = orderObject.TradeNo;
                basicInfoItem.Add("@二维码信息@", QRcode);
                basicInfoItem.Add("@是否打印票号条码@", "true");
                basicInfoItem.Add("@是否打印票号二维码@", "true");
                basicInfoItem.Add("@桌号@", orderObject.TableName);
                // The table flag key exists only when the table name is empty. With a table name
                // present, the key is simply not in the dictionary.
                if (string.IsNullOrEmpty(orderObject.TableName))
                {
                    basicInfoItem.Add("@是否打印桌号@", "false");
                }
                // Money fields are rounded to 2 decimals through DecimalUtils.ToRound before
                // becoming text. The item count uses ToRound's default precision.
                basicInfoItem.Add("@商品总数@", DecimalUtils.ToRound(orderObject.TotalQuantity).ToString());
                basicInfoItem.Add("@销售时间@", orderObject.FinishDate);
                basicInfoItem.Add("@消费金额@", DecimalUtils.ToRound(orderObject.Amount, 2).ToString() ?? "");
                basicInfoItem.Add("@优惠金额@", DecimalUtils.ToRound(orderObject.DiscountAmount, 2).ToString() ?? "");
                basicInfoItem.Add("@应收金额@", DecimalUtils.ToRound(orderObject.PaidAmount, 2).ToString() ?? "");
                basicInfoItem.Add("@实收金额@", DecimalUtils.ToRound(orderObject.PaidAmount, 2).ToString() ?? "");
                basicInfoItem.Add("@找零金额@", DecimalUtils.ToRound(orderObject.ChangeAmount, 2).ToString() ?? "");
                basicInfoItem.Add("@抹零金额@", DecimalUtils.ToRound(orderObject.MalingAmount, 2).ToString() ?? "");
                basicInfoItem.Add("@打印时间@", orderObject.SaleDate);
                basicInfoItem.Add("@备注@", orderObject.Remark);
                // Same pattern as the table flag: the remark flag is added as false only for an
                // empty remark.
                if (string.IsNullOrEmpty(orderObject.Remark))
                {
                    basicInfoItem.Add("@是否打印备注@", "false");
                }
                // The plus discount is written unrounded. Its flag key is added, as false, only
                // when the amount is zero or negative.
                basicInfoItem.Add("@plus优惠金额@", orderObject.PlusDiscountAmount.ToString() ?? "");
                if (orderObject.PlusDiscountAmount <= 0)
                {
                    basicInfoItem.Add("@是否打印plus优惠@", "false");
                }
                // The coupon flag is true only when at least one coupon on the order is not
                // Selected. This is the same filter the remaining coupon list section uses to
                // build its rows.
                if (orderObject.CouponList != null && orderObject.CouponList.Count > 0)
                {
                    var restCoupon = orderObject.CouponList.FindAll(x => !x.Selected);

                    if (restCoupon != null && restCoupon.Count > 0)
                    {
                        basicInfoItem.Add("@是否打印优惠券@", "true");
                    }
                    else
                    {
                        basicInfoItem.Add("@是否打印优惠券@", "false");
                    }

                }
                else
                {
                    basicInfoItem.Add("@是否打印优惠券@", "false");
                }

                // True when the order itself or any of its lines carries a promotion of any type.
                if (orderObject.Promotions.Count > 0 ||
                    orderObject.Items.FindAll(x => x.Promotions.Count > 0).Count > 0)
                {
                    basicInfoItem.Add("@是否打印优惠信息@", "true");
                }
                else
                {
                    basicInfoItem.Add("@是否打印优惠信息@", "false");
                }
                // Payments whose No is "10" set this flag and also feed the gift card list built
                // further down; both places use the same test.
                if (orderObject.Pays.Exists(x => x.No == "10"))
                {
                    basicInfoItem.Add("@是否打印礼品卡@", "true");
                }
                else
                {
                    basicInfoItem.Add("@是否打印礼品卡@", "false");
                }
                // The dictionary is serialized here. Reusing the basicInfoItem variable for a new
                // dictionary in the member section therefore leaves this JSON unchanged.
                basicInfoModel.Value = DALLALIN.RENRIRA.AndroidCommon.JsonUtils.Serialize(basicInfoItem);
                variableValues.Add(basicInfoModel);
                #endregion

                #region 会员信息Model模型
                // Simple data type again: one dictionary of member fields.
                VariableValue memberModel = new VariableValue();
                memberModel.Key = "会员卡信息";
                memberModel.DataType = DataType.Simple;
                basicInfoItem = new Dictionary<string, string>();
                // Member fields are filled only when IsMember equals 1. Any other value writes
                // just the flag, as false.
                if (orderObject.IsMember == 1)
                {
                    // The displayed card number and name come from MemberBusiness, given the card
                    // face number, member number and mobile number. A null member name becomes an
                    // empty string without that call.
                    basicInfoItem.Add("@会员号@", MemberBusiness.Instance.GetMemberCardNoShow(orderObject.CardFaceNo, orderObject.MemberNo, orderObject.MemberMobileNo));
                    basicInfoItem.Add("@会员姓名@",orderObject.MemberName==null?"": MemberBusiness.Instance.GetMemberNameShow(orderObject.MemberName));
                    basicInfoItem.Add("@消费前积分@", DecimalUtils.ToRound(orderObject.PrePoint).ToString());
                    basicInfoItem.Add("@本次积分@", DecimalUtils.ToRound(orderObject.AddPoint).ToString());
                    basicInfoItem.Add("@当前积分@", DecimalUtils.ToRound(orderObject.AftPoint).ToString());
                    decimal memberAmount = 0;
                    // The Exists test looks only at No "02", but the sums also require CardNo to
                    // equal MemberNo. So "02" payments made on other cards give 0 for both fields,
                    // with no fallback to AftAmount. Example: two matching payments with
                    // CardChangeAmount 20 and 15 and CardAftAmount 80 and 65 give 35 deducted and
                    // 145 balance.
                    if (orderObject.Pays.Exists(x => x.No == "02"))
                    {
                        memberAmount = orderObject.Pays.Where(x => x.No == "02" && x.CardNo == orderObject.MemberNo).Sum(x => x.CardAftAmount);
                        var sumChangeAmount = orderObject.Pays.Where(x => x.No == "02" && x.CardNo == orderObject.MemberNo).Sum(x => x.CardChangeAmount);
                        basicInfoItem.Add("@扣款金额@", DecimalUtils.ToRound(sumChangeAmount).ToString());
                        basicInfoItem.Add("@会员余额@", DecimalUtils.ToRound(memberAmount).ToString());
                    }
                    else
                    {
                        basicInfoItem.Add("@扣款金额@", DecimalUtils.ToRound(0).ToString());
                        // Without "02" payments, the deduction is 0 and the balance comes from the
                        // order's AftAmount.
                        basicInfoItem.Add("@会员余额@", DecimalUtils.ToRound(orderObject.AftAmount).ToString());
                    }
                    basicInfoItem.Add("@是否打印会员@", "true");
                }
                else {
                    basicInfoItem.Add("@是否打印会员@", "false");
                }
                memberModel.Value = DALLALIN.RENRIRA.AndroidCommon.JsonUtils.Serialize(basicInfoItem);
                variableValues.Add(memberModel);
                #endregion

                #region 礼品卡信息Model模型
                VariableValue giftModel = new VariableValue();
                giftModel.Key = "礼品卡信息";
                // List data type: the template gets one row per dictionary in the serialized list.
                giftModel.DataType = DataType.List;
                var giftItemList = new List<Dictionary<string, string>>();
                if (orderObject.Pays.Exists(x => x.No == "10"))
                {
                    var giftPayList = orderObject.Pays.FindAll(x => x.No == "10");
                    foreach (var item in giftPayList)
                    {
                        // The face number is used when it is not blank; otherwise the CardNo is
                        // printed.
                        var card = !string.IsNullOrWhiteSpace(item.CardFaceNo)
                            ? item.CardFaceNo
                            : item.CardNo;
                        // Only 16-character numbers are masked: the first 14 characters are
                        // replaced by "***", so "1234567890123456" prints as "***56". Any other
                        // length prints in full.
                        var cardReplace = card.Length == 16 ? card.Substring(0, 14) : "";
                        if (!string.IsNullOrEmpty(cardReplace))
                        {
                            card = card.Replace(cardReplace, "***");
                        }
                        var itemInfo = new Dictionary<string, string>();
                        itemInfo.Add("@礼品卡号@", card);
                        itemInfo.Add("@礼品卡余额@", DecimalUtils.ToRound(item.CardAftAmount).ToString());
                        itemInfo.Add("@是否打印礼品卡@", "true");
                        giftItemList.Add(itemInfo);

                    }
                }
                else
                {
                    // A lone flag-only row, so the list is never empty when no gift card payment
                    // exists.
                    var itemInfo = new Dictionary<string, string>();
                    itemInfo.Add("@是否打印礼品卡@", "false");
                    giftItemList.Add(itemInfo);
                }

                giftModel.Value = DALLALIN.RENRIRA.AndroidCommon.JsonUtils.Serialize(giftItemList);
                variableValues.Add(giftModel);
                #endregion

                #region 优惠券列表Model模型
                VariableValue couponModel = new VariableValue();
                couponModel.Key = "剩余优惠券";
                couponModel.DataType = DataType.List;
                List<Dictionary<string, string>> CouponInfoList = new List<Dictionary<string, string>>();
                if (orderObject.CouponList != null && orderObject.CouponList.Count > 0)
                {
                    var restCoupon = orderObject.CouponList.FindAll(x => !x.Selected);

                    if (restCoupon != null && restCoupon.Count > 0)
                    {
                        // Unselected coupons are grouped by Name, giving one row per name with its
                        // count. For example, unselected coupons A, B, A give row A with 2 and row
                        // B with 1, in order of first appearance.
                        var countspump = restCoupon.GroupBy(x => x.Name);
                        foreach (var item in countspump)
                        {
                            string type = item.Key;
                            int count = item.Count();
                            var couponItem = new Dictionary<string, string>();
                            couponItem.Add("@优惠券类型@", type);
                            couponItem.Add("@优惠券数量@", count.ToString());
                            couponItem.Add("@是否打印优惠券@", "true");
                            CouponInfoList.Add(couponItem);
                        }
                    }
                    else
                    {
                        // Whether the coupon list is empty or every coupon is selected, the result
                        // is one flag-only row.
                        var couponItem = new Dictionary<string, string>();
                        couponItem.Add("@是否打印优惠券@", "false");
                        CouponInfoList.Add(couponItem);
                    }
                }
                else
                {
                    var couponItem = new Dictionary<string, string>();
                    couponItem.Add("@是否打印优惠券@", "false");
                    CouponInfoList.Add(couponItem);
                }


                couponModel.Value = DALLALIN.RENRIRA.AndroidCommon.JsonUtils.Serialize(CouponInfoList);
                variableValues.Add(couponModel);
                #endregion

                #region 优惠信息列表Model模型
                VariableValue promotionModel = new VariableValue();
                promotionModel.Key = "优惠信息";
                promotionModel.DataType = DataType.List;
                List<Dictionary<string, string>> promotionInfoList = new List<Dictionary<string, string>>();
                // With order-level promotions, those are listed first, then line promotions except
                // the PAY and PRODUCT_POINT types. Without order-level promotions, every line
                // promotion is listed with no type filter. Names are the PromotionType enum names,
                // and amounts are written unrounded.
                if (orderObject.Promotions != null && orderObject.Promotions.Count > 0)
                {

                    foreach (var item in orderObject.Promotions)
                    {
                        var itemInfo = new Dictionary<string, string>();
                        itemInfo.Add("@优惠名称@", item.PromotionType.ToString());
                        itemInfo.Add("@优惠金额@", item.DiscountAmount.ToString());
                        itemInfo.Add("@是否打印优惠信息@", "true");
                        promotionInfoList.Add(itemInfo);
                    }
                    if (orderObject.Items.Count > 0)
                    {
                        // The Exists check only decides whether to loop. The loop then visits
                        // every line and adds each promotion that passes the same type filter.
                        if (orderObject.Items
                            .Exists(x => x.Promotions != null && x.Promotions.Count > 0 && x.Promotions
                                .FindAll(y => y.PromotionType != PromotionType.PAY && y.PromotionType != PromotionType.PRODUCT_POINT).Count > 0))
                        {
                            foreach (var item in orderObject.Items)
                            {
                                foreach (var itemProducnt in item.Promotions.FindAll(x => x.PromotionType != PromotionType.PAY && x.PromotionType != PromotionType.PRODUCT_POINT))
                                {
                                    var itemInfo = new Dictionary<string, string>();
                                    itemInfo.Add("@优惠名称@", itemProducnt.PromotionType.ToString());
                                    itemInfo.Add("@优惠金额@", itemProducnt.DiscountAmount.ToString());
                                    itemInfo.Add("@是否打印优惠信息@", "true");
                                    promotionInfoList.Add(itemInfo);
                                }
                            }
                        }
                    }

                }
                else
                {
                    if (orderObject.Items.Count > 0)
                    {
                        if (orderObject.Items
                                .Exists(x => x.Promotions != null && x.Promotions.Count > 0))
                        {
                            foreach (var item in orderObject.Items)
                            {
                                foreach (var itemProducnt in item.Promotions)
                                {
                                    var itemInfo = new Dictionary<string, string>();
                                    itemInfo.Add("@优惠名称@", itemProducnt.PromotionType.ToString());
                                    itemInfo.Add("@优惠金额@", itemProducnt.DiscountAmount.ToString());
                                    itemInfo.Add("@是否打印优惠信息@", "true");
                                    promotionInfoList.Add(itemInfo);
                                }
                            }
                        }
                        else
                        {
                            // With no order-level and no line promotions, a single flag-only row
                            // keeps the list non-empty.
                            var itemInfo = new Dictionary<string, string>();
                            itemInfo.Add("@是否打印优惠信息@", "false");
                            promotionInfoList.Add(itemInfo);
                        }

                    }
                    else
                    {
                        var itemInfo = new Dictionary<string, string>();
                        itemInfo.Add("@是否打印优惠信息@", "false");
                        promotionInfoList.Add(itemInfo);
                    }

                }

                promotionModel.Value = DALLALIN.RENRIRA.AndroidCommon.JsonUtils.Serialize(promotionInfoList);
                variableValues.Add(promotionModel);
                #endregion

                #region 点单列表 商品列表 Model模型
                VariableValue itemModel = new VariableValue();
                itemModel.Key = "点单列表";
                itemModel.DataType = DataType.List;
                List<Dictionary<string, string>> itemInfoList = new List<Dictionary<string, string>>();
                // Running totals for the closing 合计 row. They include flavor rows as well as main
                // lines.
                decimal totalQuantity = 0;
                decimal totalAmount = 0;
                decimal totaldiscountAmount = 0;
                // Lines print in OrderNo order. Bundle rows are skipped completely, so they add
                // neither a row nor anything to the totals.
                foreach (var item in orderObject.Items.OrderBy(x => x.OrderNo))
                {
                    if (item.RowType != OrderRowType.Bundle)
                    {
                        var itemInfo = new Dictionary<string, string>();
                        var productName = item.ProductName;
                        // A non-empty spec name is wrapped between BusinessConsts.Additional.Item1
                        // and Item2 and appended to the product name.
                        var spec = string.IsNullOrEmpty(item.SpecName) ? "" : $"{BusinessConsts.Additional.Item1}{item.SpecName}{BusinessConsts.Additional.Item2}";
                        var name = productName + spec;
                        // For a product with exactly one spec, the line setting
                        // pos_show_product_spec equal to "0" drops that suffix. A missing setting
                        // or any other value keeps it.
                        if (item.ProductExt != null && item.ProductExt.SpecList != null && item.ProductExt.SpecList.Count == 1)
                        {
                            var showSpec = BusinessDataCache.Cache.GetLineSalesSetting("pos_show_product_spec");
                            if (!string.IsNullOrEmpty(showSpec) && showSpec.Equals("0"))
                            {
                                name = productName;
                            }
                        }
                        // The "(折扣)" marker needs both show_discount_enable and a positive line
                        // discount. "kg" is appended to the quantity only when show_kg_enable is
                        // on and WeightFlag is 1.
                        var discountStr = BusinessDataCache.Cache.GlobalConfigBoolValue("show_discount_enable", false) && item.DiscountAmount > 0 ? "(折扣)" : "";
                        var weightUnit = BusinessDataCache.Cache.GlobalConfigBoolValue("show_kg_enable", false) && item.WeightFlag == 1 ? "kg" : "";
                        itemInfo.Add("@条码@", item.BarCode);
                        itemInfo.Add("@品名@", name + discountStr);
                        itemInfo.Add("@数量@", (DecimalUtils.ToRound(item.Quantity)).ToString() + weightUnit);
                        itemInfo.Add("@单位@", item.ProductUnitName);
                       
                        // 原价 comes from SalePrice, 单价 from Price, 小计 from ReceivableAmount and 优惠
                        // from DiscountAmount. Prices are rounded to 2 decimals before a second
                        // ToRound at default precision.
                        var price = item.Price;
                        var discount = item.ReceivableAmount;

                        var salePrice = DecimalUtils.ToRound(item.SalePrice, 2);
                        var sigPrice = DecimalUtils.ToRound(price, 2);
                        itemInfo.Add("@原价@", DecimalUtils.ToRound(salePrice).ToString() ?? "");
                        itemInfo.Add("@单价@", DecimalUtils.ToRound(sigPrice).ToString() ?? "");
                        itemInfo.Add("@小计@", DecimalUtils.ToRound(discount, 2).ToString() ?? "");
                        itemInfo.Add("@优惠@", DecimalUtils.ToRound(item.DiscountAmount, 2).ToString() ?? "");
                        itemInfoList.Add(itemInfo);
                        // Each flavor becomes its own row right after its main line, with the name
                        // indented by two spaces and an empty unit.
                        foreach (var subItem in item.Flavors)
                        {
                            itemInfo = new Dictionary<string, string>();
                            itemInfo.Add("@条码@", subItem.Code);
                            itemInfo.Add("@品名@", "  " + subItem.Name);
                            itemInfo.Add("@数量@", DecimalUtils.ToRound(subItem.Quantity,2) .ToString()?? "");
                            itemInfo.Add("@单位@", "");
                            // A zero-priced flavor gets empty price, subtotal and discount
                            // columns. Its quantity, amount and discount still go into the totals.
                            if (subItem.Price != 0)
                            {

                                var salsPrice = DecimalUtils.ToRound(subItem.SalePrice, 2);
                                var subTotalPrice = DecimalUtils.ToRound(subItem.Price, 2);
                                itemInfo.Add("@原价@", DecimalUtils.ToRound(salsPrice).ToString() ?? "");
                                itemInfo.Add("@单价@", DecimalUtils.ToRound(subTotalPrice).ToString() ?? "");
                                itemInfo.Add("@小计@", DecimalUtils.ToRound(subItem.Amount, 2).ToString() ?? "");
                                itemInfo.Add("@优惠@", DecimalUtils.ToRound(subItem.DiscountAmount, 2).ToString() ?? "");
                            }
                            else
                            {
                                itemInfo.Add("@原价@", string.Empty);
                                itemInfo.Add("@单价@", string.Empty);
                                itemInfo.Add("@小计@", string.Empty);
                                itemInfo.Add("@优惠@", string.Empty);
                            }
                            
                            itemInfoList.Add(itemInfo);
                            totalQuantity += subItem.Quantity;
                            totalAmount += subItem.Amount;
                            totaldiscountAmount += subItem.DiscountAmount;
                        }
                        // The totals use the net quantity and the line's Total amounts rather than
                        // the per-row values printed above. For example, a line of 3 with 1
                        // refunded plus one flavor of quantity 1 adds 3 to the quantity total.
                        totalQuantity += item.Quantity - item.RefundQuantity;
                        totalAmount += item.TotalReceivableAmonut;
                        totaldiscountAmount += item.TotalDiscountAmount;
                     
                    }

                }
                // The 合计 row closes the list even when no line was printed. It has blank price
                // columns and no @单位@ key.
                var subItemlast = new Dictionary<string, string>();
                subItemlast.Add("@条码@", "");
                subItemlast.Add("@品名@", "合计");
                subItemlast.Add("@数量@", DecimalUtils.ToRound(totalQuantity, 2).ToString() ?? "");
                subItemlast.Add("@原价@", "");
                subItemlast.Add("@单价@", "");
                subItemlast.Add("@小计@", DecimalUtils.ToRound(totalAmount, 2).ToString() ?? "");
                subItemlast.Add("@优惠@", DecimalUtils.ToRound(totaldiscountAmount, 2).ToString() ?? "");
                itemInfoList.Add(subItemlast);

                itemModel.Value = DALLALIN.RENRIRA.AndroidCommon.JsonUtils.Serialize(itemInfoList);
                variableValues.Add(itemModel);
                #endregion

                #region 支付方式列表 Model模型
                VariableValue payflowModel = new VariableValue();
                payflowModel.Key = "支付方式列表";
                payflowModel.DataType = DataType.List;
                itemInfoList = new List<Dictionary<string, string>>();
                // A payment whose No matches the pay mode returned for "06" is left off the ticket
                // unless its StatusDesc is "手工抹零". When no pay mode comes back, nothing is
                // skipped.
                var backPayMode = OrderBusiness.GetPayMode("06", false);
                if (orderObject.Pays != null && orderObject.Pays.Count > 0)
                {
                    foreach (var item in orderObject.Pays)
                    {
                        if (backPayMode != null
                                     && backPayMode.No.Equals(item.No)
                                     && item.StatusDesc != "手工抹零")
                        {
                            continue;
                        }
                        var itemInfo = new Dictionary<string, string>();
                        itemInfo.Add("@支付名称@", item.Name ?? "");
                        itemInfo.Add("@支付金额@", DecimalUtils.ToRound(item.InputAmount, 2).ToString() ?? "");
                        itemInfo.Add("@支付凭证@", item.VoucherNo ?? "");
                        itemInfoList.Add(itemInfo);
                    }
                    // If every payment was skipped, one blank row keeps the list non-empty.
                    if (itemInfoList.Count == 0)
                    {
                        var itemInfo = new Dictionary<string, string>();
                        itemInfo.Add("@支付名称@", "");
                        itemInfo.Add("@支付金额@", "");
                        itemInfo.Add("@支付凭证@", "");
                        itemInfoList.Add(itemInfo);
                    }
                    // A nonzero change amount, negative included, adds a 找零 row after the
                    // payments, rounded to 2 decimals.
                    if (orderObject.ChangeAmount != 0)
                    {
                        // 添加找零信息
                        var itemInfo = new Dictionary<string, string>();
                        itemInfo.Add("@支付名称@",  "找零");
                        itemInfo.Add("@支付金额@", DecimalUtils.ToRound(orderObject.ChangeAmount, 2).ToString() ?? "");
                        itemInfo.Add("@支付凭证@", "");
                        itemInfoList.Add(itemInfo);
                    }

                }
                else
                {
                    // With no payments at all, the list gets one 未支付 row with an empty amount and
                    // voucher.
                    var itemInfo = new Dictionary<string, string>();
                    itemInfo.Add("@支付名称@", "未支付");
                    itemInfo.Add("@支付金额@", "");
                    itemInfo.Add("@支付凭证@", "");
                    itemInfoList.Add(itemInfo);
                }
                payflowModel.Value = DALLALIN.RENRIRA.AndroidCommon.JsonUtils.Serialize(itemInfoList);
                variableValues.Add(payflowModel);
                #endregion
            }
            finally
            {
                LogUtil.Info($"BuilderTicketVariable 耗时<{sw.ElapsedMilliseconds}>");
            }
            // The list holds the seven entries in the order they were added, under the keys 默认数据源,
            // 会员卡信息, 礼品卡信息, 剩余优惠券, 优惠信息, 点单列表 and 支付方式列表.
            return variableValues;
        }
    }
}
