/*
 * Builds the template data for member receipts (gift exchange, card refund, card recharge, Plus
 * membership purchase and card exchange) and sends them to the configured printers. Each public
 * Print method gets the printer entries for a ticket type from GetPrinterTicket and skips entries
 * with zero copies. For each remaining entry it converts the printer once, then for every copy
 * rebuilds the variables, calls PrintTicket and waits the entry's delay. Each builder returns
 * VariableValue items: a simple "默认数据源" source holding a serialized placeholder dictionary, and in
 * some cases a list source holding serialized row dictionaries. Exceptions inside the Print
 * methods are logged and not rethrown.
 */
using Microsoft.Maui.Media;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Metadata;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public static partial class PrintHelper
    {
        /// <summary>
        /// Builds the gift-exchange ticket data: one simple source with store, cashier, member and
        /// point totals, and one list source with a row per gift plus a total row.
        /// member.DefaultCard must be non-null, and response's point strings must parse as decimals
        /// or this throws.
        /// </summary>
        private static List<VariableValue> BuilderVipRechargeGiftVariable(MemberPointExchange response, List<GiftExchangeProduct> productList, List<MemberGiftInfo> infoList, Member member)
        {
            var result = new List<VariableValue>();
            //基础数据
            var simpleVariableValue = new VariableValue
            {
                Key = "默认数据源",
                DataType = DataType.Simple
            };

            // Keys are the @-wrapped placeholders the template replaces. Dictionary.Add throws on
            // a repeated key, so each placeholder may be added only once.
            var dict = new Dictionary<string, string>();
            dict.Add("@门店名称@", BusinessConsts.Store.PrintName);
            dict.Add("@门店编码@", BusinessConsts.StoreNo);
            dict.Add("@收银员编码@", BusinessConsts.Worker.No);
            dict.Add("@收银员名称@", BusinessConsts.Worker.Name);
            dict.Add("@POS编码@", BusinessConsts.PosNo);
            //单据类型
            dict.Add("@单据类型@", "会员兑换礼品");
            // The dictionary holds only strings, so these template switches are the text "false",
            // not booleans.
            dict.Add("@是否自提取货@", "false");
            dict.Add("@是否商家配送@", "false");
            dict.Add("@是否打印备注@", "false");
            dict.Add("@是否打印订单编号@", "false");
            dict.Add("@会员号@", MemberBusiness.Instance.GetMemberCardNoShow(member.DefaultCard.CardFaceNo, member.DefaultCard.CardNo, member.Mobile));
            dict.Add("@打印时间@", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            dict.Add("@会员姓名@", member.Name);
            // Points spent are the sum of Point × Quantity over infoList, rounded to 2 places. For
            // example, lines of 100 points × 2 and 50 points × 1 give 250.
            dict.Add("@会员兑换积分@", infoList.Sum(x => x.Point * x.Quantity).ToRound(2).ToString());
            // decimal.Parse throws on null or non-numeric text, so a response without before/after
            // point values aborts building the ticket.
            dict.Add("@会员兑换前积分@", decimal.Parse(response.PreTotalPoint).ToRound(2).ToString());
            dict.Add("@会员兑换后积分@", decimal.Parse(response.AftTotalPoint).ToRound(2).ToString());

            // The template reads the simple source as one JSON object string, not as the
            // dictionary itself.
            simpleVariableValue.Value = JsonUtils.Serialize(dict);
            result.Add(simpleVariableValue);

            var listVariableValue = new VariableValue
            {
                Key = "兑换礼品列表",
                DataType = DataType.List,
            };
            var gifts = new List<Dictionary<string, string>>();
            // Each exchanged gift line becomes one list row, in infoList order.
            foreach (var item in infoList)
            {
                var gift = new Dictionary<string, string>();
                gift.Add("@商品名称@", item.Name);
                // A row's points are unit points times quantity, so a 100-point gift taken twice
                // shows 200.
                gift.Add("@积分@", (item.Point * item.Quantity).ToRound(2).ToString());
                gift.Add("@兑换数量@", item.Quantity.ToString());
                gifts.Add(gift);
            }

            // The total row repeats the same sum as @会员兑换积分@. totalDiscount holds the summed
            // quantity, which fills the total row's quantity column.
            var totlaSubtotal = infoList.Sum(x => x.Point * x.Quantity).ToRound(2);
            var totalDiscount = infoList.Sum(x => x.Quantity);

            // Appended last under the name 合计, so the template prints the total as one more item
            // row with the same three placeholders.
            var totalGift = new Dictionary<string, string>();
            totalGift.Add("@商品名称@", "合计");
            totalGift.Add("@积分@", totlaSubtotal.ToString());
            totalGift.Add("@兑换数量@", totalDiscount.ToString());
            gifts.Add(totalGift);

            listVariableValue.Value = JsonUtils.Serialize(gifts);
            result.Add(listVariableValue);

            return result;
        }

        /// <summary>
        /// 退卡小票
        /// </summary>
        /// <param name="ticket">小票类型</param>
        /// <param name="member">会员信息</param>
        /// <param name="cardNo">注销卡号</param>
        /// <param name="amount">退款金额</param>
        /// <returns></returns>
        public static async Task PrintVipCardRefund(PrintTicketEnum ticket, Member member, string cardNo, string amount)
        {
            // The whole body is in the try so a printer or template failure is only logged and
            // never reaches the caller of the refund flow.
            try
            {
                // A null or empty list means no printer is set up for this ticket type, which
                // falls through to the warning below.
                var tickets = GetPrinterTicket(ticket);
                if (tickets != null && tickets.Count > 0)
                {
                    foreach (var item in tickets)
                    {
                        // Entries with zero copies are skipped with a warning. A negative count
                        // also prints nothing, because the loop below never runs, but no warning
                        // is logged.
                        if (item.Copies == 0)
                        {
                            LogUtil.Warn($"会员卡退卡打印份数设置为<0>，忽略本次打印");
                            continue;
                        }

                        // Converted once per printer entry and reused for all of its copies.
                        var pobject = ConvertPrinterObject(item);
                        for (int i = 0; i < item.Copies; i++)
                        {
                            // Variables are rebuilt for every copy, so each copy carries its own
                            // print time.
                            var variableValues = BuilderVipCardRefundVariable(member, cardNo, amount);
                            await PrintTicket(ticket, pobject, variableValues);
                            // Delay is in seconds and becomes milliseconds here. The wait also
                            // follows the last copy, so the method returns only after that delay.
                            await Task.Delay(item.PrinterItem.Delay * 1000);
                        }
                    }
                    // Returning here keeps the "not configured" warning from being logged after a
                    // run that found printers.
                    return;
                }
                LogUtil.Warn($"会员卡退卡打印机没有配置，忽略本次打印");
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "打印会员卡退卡发生异常");
            }
        }

        /// <summary>
        /// 构建会员退卡小票模板数据
        /// </summary>
        /// <param name="member">会员信息</param>
        /// <param name="cardNo">注销卡号</param>
        /// <param name="amount">退款金额</param>
        /// <returns></returns>
        private static List<VariableValue> BuilderVipCardRefundVariable(Member member, string cardNo, string amount)
        {
            var result = new List<VariableValue>();
            //基础数据
            var simpleVariableValue = new VariableValue
            {
                Key = "默认数据源",
                DataType = DataType.Simple
            };

            var dict = new Dictionary<string, string>();
            dict.Add("@门店名称@", BusinessConsts.Store.PrintName);
            dict.Add("@门店编码@", BusinessConsts.StoreNo);
            dict.Add("@收银员编码@", BusinessConsts.WorkerNo);
            dict.Add("@收银员名称@", BusinessConsts.WorkerName);
            dict.Add("@POS编码@", BusinessConsts.PosNo);
            dict.Add("@会员号@", MemberBusiness.Instance.GetMemberCardNoShow(member.DefaultCard.CardFaceNo, member.DefaultCard.CardNo, member.Mobile));
            dict.Add("@打印时间@", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            dict.Add("@会员姓名@", member.Name);
            // The face number comes from the member's card list entry that matches cardNo. If
            // CardList is null or has no match, a null face number is passed along with the raw
            // cardNo.
            dict.Add("@会员注销卡号@", MemberBusiness.Instance.GetMemberCardNoShow(member.CardList?.Find(x => x.CardNo == cardNo)?.CardFaceNo, cardNo, member.Mobile));
            // The refund amount is printed exactly as the caller formatted it.
            dict.Add("@退款金额@", amount);

            simpleVariableValue.Value = JsonUtils.Serialize(dict);
            result.Add(simpleVariableValue);

            return result;
        }

        /// <summary>
        /// 会员充值小票
        /// </summary>
        /// <param name="ticket">小票类型</param>
        /// <returns></returns>
        public static async Task PrintVipRechargeTicket(PrintTicketEnum ticket, CardRechargeOrder order)
        {
            try
            {
                var tickets = GetPrinterTicket(ticket);
                if (tickets != null && tickets.Count > 0)
                {
                    foreach (var item in tickets)
                    {
                        // The zero-copy check runs before the reprint override, so a printer set
                        // to zero copies stays silent even on reprint.
                        if (item.Copies == 0)
                        {
                            LogUtil.Warn($"会员充值单打印份数设置为<0>，忽略本次打印");
                            continue;
                        }
                        // On reprint, Copies is set to 1 on the printer entry before the loop, so
                        // each configured printer outputs exactly one copy.
                        if (order.RePrint)
                        {
                            item.Copies = 1;//重打只打印一次
                        }
                        var pobject = ConvertPrinterObject(item);
                        for (int i = 0; i < item.Copies; i++)
                        {
                            var variableValues = BuilderVipRechargeTicketVariable(order);
                            await PrintTicket(ticket, pobject, variableValues, order.TradeNo);
                            await Task.Delay(item.PrinterItem.Delay * 1000);
                        }
                    }
                    return;
                }
                LogUtil.Warn($"会员卡充值打印机没有配置，忽略本次打印");
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "打印会员卡充值单发生异常");
            }
        }
        /// <summary>
        /// 构建会员充值小票模板数据
        /// </summary>
        /// <param name="response">充值订单</param>
        /// <returns></returns>
        private static List<VariableValue> BuilderVipRechargeTicketVariable(CardRechargeOrder response)
        {
            var result = new List<VariableValue>();
            //基础数据
            var simpleVariableValue = new VariableValue
            {
                Key = "默认数据源",
                DataType = DataType.Simple
            };
            // 会员类型 and 卡类型 are always empty strings. Null Description and PayTypeName are printed
            // as empty text.
            var dict = new Dictionary<string, string>
            {
                { "@门店名称@", BusinessConsts.Store.PrintName},
                { "@门店编码@", BusinessConsts.StoreNo  },
                { "@收银员编码@", BusinessConsts.WorkerNo },
                { "@收银员名称@", BusinessConsts.WorkerName },
                { "@POS编码@", BusinessConsts.PosNo },
                //充值订单数据
                { "@充值单号@", response.TradeNo },
                { "@门店电话@", BusinessConsts.Store.Tel },
                { "@充值门店@", BusinessConsts.Store.PrintName },
                { "@凭证号@", response.VoucherNo},
                { "@会员卡号@", MemberBusiness.Instance.GetMemberCardNoShow(response.CardFaceNo, response.CardNo, response.Mobile)},
                { "@手机号码@", MemberBusiness.Instance.GetMemberMobileShow(response.Mobile)},
                { "@打印时间@", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                { "@会员姓名@", MemberBusiness.Instance.GetMemberNameShow(response.MemberName)},
                { "@会员类型@", ""},
                { "@卡类型@", ""  },
                { "@备注@", response.Description == null ? "":response.Description}  ,
                 { "@支付方式@",response.PayTypeName ?? ""},
                { "@充值前余额@", StringUtils.GetString(response.PreAmount) },
                { "@充值金额@", StringUtils.GetString(response.ChargeAmount) },
                { "@赠送金额@", StringUtils.GetString(response.GiftAmount) },
                { "@充值后余额@", StringUtils.GetString(response.AftAmount) },
                { "@充值前积分@", StringUtils.GetString(response.PrePoint) },
                { "@赠送积分@", StringUtils.GetString(response.GiftPoint) },
                { "@充值后积分@", StringUtils.GetString(response.AftPoint) },
                { "@会员编号@", response.MemberNo },
            };

            // Reprints get the "(补打单)" label and a true 重打标识. Normal prints get an empty label and
            // false, so both keys are always present.
            if (response.RePrint)
            {
                dict.Add("@是否补打@", "(补打单)");
                dict.Add("@重打标识@", "true");
            }
            else
            {
                dict.Add("@是否补打@", "");
                dict.Add("@重打标识@", "false");
            }
            // 是否赠品 is added only when GiftDetail is null. When gift details exist, the key is
            // absent from the data.
            if (response.GiftDetail==null)
            {
                dict.Add("@是否赠品@","false");
            }

            simpleVariableValue.Value = JsonUtils.Serialize(dict);
            result.Add(simpleVariableValue);

            //优惠券
            var schemeCouponListVariableValue = new VariableValue
            {
                Key = "赠送优惠券",
                DataType = DataType.List,
            };
            var schemeCouponList = new List<Dictionary<string, string>>();
            // Each gifted coupon becomes one row with 是否赠券 set to true.
            if (response.CouponList != null && response.CouponList.Count > 0)
            {
                foreach (var item in response.CouponList)
                {
                    var gift = new Dictionary<string, string>();
                    // The coupon is round-tripped through JSON into a string dictionary so
                    // couponName and quantity can be read by their serialized names. A missing
                    // name makes the lookups below throw KeyNotFoundException.
                    var dd = JsonUtils.Deserialize<Dictionary<string, string>>(JsonUtils.Serialize(item));
                    var money = "";
                    // DiscountType 1 is printed as a cash amount with a ￥ prefix. Any other type
                    // is printed as a discount rate: DiscountValue is divided by 10, so 90 prints
                    // as 9折.
                    if (item.DiscountType == 1)
                    {
                        money = "￥" + item.DiscountValue.ToString();
                    }
                    else
                    {
                        money = (item.DiscountValue / 10).ToString() + "折";
                    }
                    gift.Add("@优惠券类型@", dd["couponName"]);
                    gift.Add("@优惠券面额@", money);
                    gift.Add("@优惠券数量@", dd["quantity"]);
                    gift.Add("@使用限制@", "");
                    gift.Add("@是否赠券@", "true");
                    schemeCouponList.Add(gift);
                }
            }
            else
            {
                // With no coupons, the list still gets a single row whose only entry is 是否赠券
                // false, so the list source is never an empty array.
                var ss = new Dictionary<string, string>();
                ss.Add("@是否赠券@", "false");
                schemeCouponList.Add(ss);
                dict.Add("@是否优惠券@", "false");
            }

            schemeCouponListVariableValue.Value = JsonUtils.Serialize(schemeCouponList);
            result.Add(schemeCouponListVariableValue);

            return result;
        }

        /// <summary>
        /// Follows the same printer, copy and delay loop as the other tickets. The tradeNo argument
        /// is what the template prints, while order.TradeNo is what is passed to PrintTicket.
        /// </summary>
        public static async Task PrintPlusRechargeTicket(PrintTicketEnum ticket, string tradeNo, PlusMemberRechargeOrder order, PlusMemberRechargeScheme scheme, Member member)
        {
            try
            {
                var tickets = GetPrinterTicket(ticket);
                if (tickets != null && tickets.Count > 0)
                {
                    foreach (var item in tickets)
                    {
                        if (item.Copies == 0)
                        {
                            LogUtil.Warn($"购买Plus会员单打印份数设置为<0>，忽略本次打印");
                            continue;
                        }

                        var pobject = ConvertPrinterObject(item);
                        for (int i = 0; i < item.Copies; i++)
                        {
                            var variableValues = BuilderPlusRechargeTicketVariable(tradeNo, order, scheme, member);
                            await PrintTicket(ticket, pobject, variableValues, order.TradeNo);
                            await Task.Delay(item.PrinterItem.Delay * 1000);
                        }
                    }
                    return;
                }
                LogUtil.Warn($"购买plus会员打印机没有配置，忽略本次打印");
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "打印购买plus会员单发生异常");
            }
        }
        /// <summary>
        /// Builds the Plus membership purchase data: a simple source with payment, expiry and
        /// balance values, and a "赠送优惠券" list source built from the scheme's four coupon switches.
        /// </summary>
        private static List<VariableValue> BuilderPlusRechargeTicketVariable(string tradeNo, PlusMemberRechargeOrder response, PlusMemberRechargeScheme scheme, Member member)
        {
            var result = new List<VariableValue>();
            var simpleVariableValue = new VariableValue
            {
                Key = "默认数据源",
                DataType = DataType.Simple
            };

            var dict = new Dictionary<string, string>();
            dict.Add("@门店名称@", BusinessConsts.Store.PrintName);
            dict.Add("@门店编码@", BusinessConsts.StoreNo);
            dict.Add("@收银员编码@", BusinessConsts.WorkerNo);
            dict.Add("@收银员名称@", BusinessConsts.WorkerName);
            dict.Add("@POS编码@", BusinessConsts.PosNo);
            dict.Add("@充值单号@", tradeNo);
            // The member number is passed where the other builders pass a card number.
            dict.Add("@会员卡号@", MemberBusiness.Instance.GetMemberCardNoShow(response.CardFaceNo, response.MemberNo, response.MemberMobileNo));
            dict.Add("@手机号码@", MemberBusiness.Instance.GetMemberMobileShow(response.MemberMobileNo));
            dict.Add("@打印时间@", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            dict.Add("@会员姓名@", MemberBusiness.Instance.GetMemberNameShow(response.MemberName));

            // The new expiry extends the current Plus end date by EffectiveDay when one exists,
            // otherwise today. For example, with EffectiveDay 30 and an existing end date, the
            // printed date is that end date plus 30 days.
            DateTime? time = null;
            if (member.PlusEndDateStr == null)
            {
                time = DateTime.Now.AddDays(scheme.EffectiveDay);
            }
            else
            {
                // Convert.ToDateTime parses with the current culture and throws on text it cannot
                // read, which aborts this print.
                time = Convert.ToDateTime(member.PlusEndDateStr);
                time = time.Value.AddDays(scheme.EffectiveDay);

            }
            dict.Add("@plus会员到期时间@", time.Value.ToString("yyyy-MM-dd"));

            // Each payment name is added under the same key. Because Dictionary.Add rejects
            // repeats, this expects Pays to hold exactly one entry; with none, the key is left
            // out.
            foreach (var item in response.Pays)
            {
                dict.Add("@支付方式@", item.Name);
            }
            dict.Add("@支付项目@", scheme.DetailName);
            // 支付金额 and 实收金额 both come from PaidAmount, and 应收金额 minus 优惠金额 is not computed here.
            dict.Add("@支付金额@", StringUtils.GetString(response.PaidAmount));
            dict.Add("@应收金额@", StringUtils.GetString(response.ReceivableAmount));
            dict.Add("@实收金额@", StringUtils.GetString(response.PaidAmount));
            dict.Add("@优惠金额@", StringUtils.GetString(response.DiscountAmount));
            dict.Add("@会员剩余金额@", StringUtils.GetString(member.TotalAmount));
            dict.Add("@会员剩余积分@", StringUtils.GetString(response.AftPoint));
            //优惠券是否打印
            if (scheme.IsCoupon == 0 && scheme.IsCouponPackage == 0 && scheme.IsCouponFixed == 0 && scheme.IsCouponPackageFixed == 0)
            {
                dict.Add("@是否打印优惠券@", "false");
            }
            else
            {
                dict.Add("@是否打印优惠券@", "true");
            }
            simpleVariableValue.Value = JsonUtils.Serialize(dict);
            result.Add(simpleVariableValue);

            //优惠券
            var schemeCouponListVariableValue = new VariableValue
            {
                Key = "赠送优惠券",
                DataType = DataType.List,
            };
            var schemeCouponList = new List<Dictionary<string, string>>();
            // Every enabled source adds rows, so a scheme with several switches set lists rows
            // from each source in this fixed order.
            if (scheme.IsCoupon == 1)
            {
                // Coupons are grouped by name and the row count is the number of entries. For
                // example, entries A, A and B give rows A × 2 and B × 1.
                var countDetails = scheme.GiftCoupon.GroupBy(x => x.CouponName).ToList();
                foreach (var item in countDetails)
                {
                    var name = item.Key;
                    var count = item.Count();
                    var gift = new Dictionary<string, string>();
                    gift.Add("@优惠券类型@", name);
                    gift.Add("@优惠券数量@", count.ToString());
                    gift.Add("@是否打印优惠券@", "true");
                    schemeCouponList.Add(gift);
                }
            }
            if (scheme.IsCouponPackage == 1)
            {
                // Package names are listed first, grouped the same way.
                var countDetails = scheme.GiftCouponPackage.GroupBy(x => x.PackageName).ToList();
                foreach (var item in countDetails)
                {
                    var name = item.Key;
                    var count = item.Count();
                    var gift = new Dictionary<string, string>();
                    gift.Add("@优惠券类型@", name);
                    gift.Add("@优惠券数量@", count.ToString());
                    gift.Add("@是否打印优惠券@", "true");
                    schemeCouponList.Add(gift);
                }

                // Then the coupons inside each package are grouped separately per package. A
                // coupon name found in two packages therefore yields two rows, not one combined
                // row.
                foreach (var item in scheme.GiftCouponPackage)
                {
                    var countDetail = item.Details.GroupBy(x => x.CouponName).ToList();
                    foreach (var ix in countDetail)
                    {
                        var name = ix.Key;
                        var count = ix.Count();
                        var gift = new Dictionary<string, string>();
                        gift.Add("@优惠券类型@", name);
                        gift.Add("@优惠券数量@", count.ToString());
                        gift.Add("@是否打印优惠券@", "true");
                        schemeCouponList.Add(gift);
                    }
                }
            }
            //固定
            if (scheme.IsCouponFixed == 1)
            {
                var countDetails = scheme.GiftCouponFixed.GroupBy(x => x.CouponName).ToList();
                foreach (var item in countDetails)
                {
                    var name = item.Key;
                    var count = item.Count();
                    var gift = new Dictionary<string, string>();
                    gift.Add("@优惠券类型@", name);
                    gift.Add("@优惠券数量@", count.ToString());
                    gift.Add("@是否打印优惠券@", "true");
                    schemeCouponList.Add(gift);
                }
            }
            // Fixed packages repeat the package logic: package-name rows first, then per-package
            // coupon rows.
            if (scheme.IsCouponPackageFixed == 1)
            {
                var countDetails = scheme.GiftCouponPackageFixed.GroupBy(x => x.PackageName).ToList();
                foreach (var item in countDetails)
                {
                    var name = item.Key;
                    var count = item.Count();
                    var gift = new Dictionary<string, string>();
                    gift.Add("@优惠券类型@", name);
                    gift.Add("@优惠券数量@", count.ToString());
                    gift.Add("@是否打印优惠券@", "true");
                    schemeCouponList.Add(gift);
                }

                foreach (var item in scheme.GiftCouponPackageFixed)
                {
                    var countDetail = item.Details.GroupBy(x => x.CouponName).ToList();
                    foreach (var ix in countDetail)
                    {
                        var name = ix.Key;
                        var count = ix.Count();
                        var gift = new Dictionary<string, string>();
                        gift.Add("@优惠券类型@", name);
                        gift.Add("@优惠券数量@", count.ToString());
                        gift.Add("@是否打印优惠券@", "true");
                        schemeCouponList.Add(gift);
                    }
                }
            }

            // When every switch is 0, one row carrying only the false flag stands in for the
            // coupon list. A switch holding a value other than 0 or 1 produces neither its rows
            // nor this row.
            if (scheme.IsCoupon == 0 && scheme.IsCouponPackage == 0 && scheme.IsCouponFixed == 0 && scheme.IsCouponPackageFixed == 0)
            {
                var ss = new Dictionary<string, string>();
                ss.Add("@是否打印优惠券@", "false");
                schemeCouponList.Add(ss);
            }

            schemeCouponListVariableValue.Value = JsonUtils.Serialize(schemeCouponList);
            result.Add(schemeCouponListVariableValue);
            return result;
        }

        /// <summary>
        /// 会员换卡小票
        /// </summary>
        /// <param name="ticket">小票类型</param>
        /// <param name="member">会员信息</param>
        /// <param name="newCardNo">新会员卡号</param>
        /// <param name="totalAmount">收款总额</param>
        /// <returns></returns>
        public static async Task PrintVipCardExchange(PrintTicketEnum ticket, Member member, string newCardNo, string totalAmount)
        {
            try
            {
                var tickets = GetPrinterTicket(ticket);
                if (tickets != null && tickets.Count > 0)
                {
                    foreach (var item in tickets)
                    {
                        if (item.Copies == 0)
                        {
                            LogUtil.Warn($"会员卡换卡打印份数设置为<0>，忽略本次打印");
                            continue;
                        }

                        var pobject = ConvertPrinterObject(item);
                        for (int i = 0; i < item.Copies; i++)
                        {
                            // Rebuilt per copy, as in the other tickets, so each copy is built
                            // afresh from the same member, card number and amount.
                            var variableValues = BuilderVipCardExchangeVariable(member, newCardNo, totalAmount);
                            await PrintTicket(ticket, pobject, variableValues);
                            await Task.Delay(item.PrinterItem.Delay * 1000);
                        }
                    }
                    return;
                }
                LogUtil.Warn($"会员卡换卡打印机没有配置，忽略本次打印");
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "打印会员卡换卡发生异常");
            }
        }
    }
}
