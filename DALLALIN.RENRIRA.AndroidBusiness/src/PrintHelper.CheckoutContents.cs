/*
 * Builds the list of print contents for a checkout receipt from a cashier order, a receipt
 * template type and a printer. GetPrintContents works on a copy of the order and turns its items,
 * payments, member balances, coupons and gift cards into row objects for the data source. It also
 * edits the template's print areas: it drops member-only and gift-card areas, adds a reprint
 * banner, and calls BuildImags to add head and foot image areas. The filled CheckoutDataSource and
 * the edited template go to a PrintPage, whose GetPrintContent output is returned. QueryMemberInfo
 * and GetElecCouponList fill in member data and coupons only when the order lacks them.
 */
using System.Net;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Template;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidBusiness;

public static partial class PrintHelper
{
    /// <summary>
    /// 获取打印内容
    /// </summary>
    /// <param name="orderObjects">收银订单</param>
    /// <param name="ticket">打印模板类型</param>
    /// <param name="pobject">打印机</param>
    /// <returns></returns>
    private static async Task<List<PrintContent>?> GetPrintContents(OrderObject orderObjects, PrintTicketEnum ticket, PrinterObject pobject)
    {
        // Later steps remove items, rewrite item prices and assign Member, Pays and CouponList,
        // and they do all of this on the object returned here rather than on the orderObjects
        // argument.
        var orderObject = DALLALIN.RENRIRA.SELVITIA.Common.ObjectCopyUtil.DeepCloneByEmit(orderObjects);
        //检查是否有打印小票模板
        var tickParamer = GetSalesOrderTemplate(ticket, pobject.PageWidth);
        // Sums the amounts of every payment with No "02" and is printed as SurplusAmount; it stays
        // 0 when the member block is skipped.
        decimal cardChangeAmount;

        //获取打印机行长度 默认为42个字符 80mm打印机 58mm为32个字符
        var width = pobject.PageWidth == 80 ? 42 : pobject.PageWidth == 76 ? 40 : 32;

        // Without a template nothing is printed, and the caller gets null instead of an empty
        // list.
        if (tickParamer == null) return null;
        // A positive PrintCharLength in the template overrides the width from paper size, so an 80
        // mm printer can print lines other than 42 characters wide.
        if (tickParamer.PrintCharLength > 0) width = tickParamer.PrintCharLength;

        //加价购、组合购商品单独处理
        var checkoutProductItems = new List<CheckoutProductItem>(); //销货商品列表
        if (orderObject.Items != null)
        {
            var lists = new List<OrderItem>();
            orderObject.Items.ForEach(x =>
            {
                // Collects items of ProductType 2 or 8 first, so the group removal below runs over
                // this list and not over Items while Items is being changed.
                if (x.ProductType == 2 || x.ProductType == 8)
                {
                    lists.Add(x);
                }
            });
            if (lists.Any())
            {
                lists.ForEach(x =>
                {
                    if (!string.IsNullOrWhiteSpace(x.Group))
                    {
                        // Removes every item of another product type that shares the item's Group.
                        // The grouped line of type 2 or 8 stands for the whole group on the
                        // receipt; items without a Group are kept.
                        orderObject.Items.FindAll(c => c.ProductType != x.ProductType && c.Group?.ToString() == x.Group.ToString()).ForEach(
                            d =>
                            {
                                orderObject.Items.Remove(d);
                            });
                    }
                });
            }
            lists.Clear();

            orderObject.Items.ForEach(x =>
            {
                var discount = string.Empty;
                var api = x.Promotions?.FirstOrDefault();
                // Only a single line promotion can decide the discount label. With more than one,
                // the label comes from TotalDiscountRate so that it matches the printed amount.
                if (api != null && x.Promotions.Count == 1)//商品行又有整单打折，又有商品折扣，只显示整单折扣，不然就和金额对不上
                {
                    if (api.PromotionType == PromotionType.AutoPromotion || api.PromotionType == PromotionType.BuyNProductsLoop) //打印获取的打折折扣
                    {
                        // Promotion discount rates are scaled by ten to give the 折 label.
                        discount = $"({api.DiscountRate * 10}折)";
                    }
                    else
                    {
                        // Labels the remaining share of the price. For TotalDiscountRate 0.15 the
                        // value is (1 - 0.15) * 10 = 8.5, shown as "(8.5折)" with precision 1; a
                        // rate of 0 prints no label.
                        discount = BusinessConsts.ShowDiscount() && x.TotalDiscountRate != 0
                            ? $"({TryConvertUtil.ToDecimal((1 - x.TotalDiscountRate) * 10, 1)}折)"
                            : ""; //XBD-14410 【销售订单】整单让利后，订单明细中让利后金额和折扣不正确
                    }
                }
                else
                {
                    discount = BusinessConsts.ShowDiscount() && x.TotalDiscountRate != 0
                            ? $"({TryConvertUtil.ToDecimal((1 - x.TotalDiscountRate) * 10, 1)}折)"
                            : ""; //XBD-14410 【销售订单】整单让利后，订单明细中让利后金额和折扣不正确
                }
                var gift = BusinessDataCache.Cache.GlobalConfigBoolValue("show_gift_enable", false) &&
                           !string.IsNullOrWhiteSpace(x.GiftReason) ? "（赠送）" : "";
                var specs = string.Empty;
                // Spec text appears when the line-sales setting is "1" or the product has more
                // than one spec, and only if the item has a SpecName.
                if ((BusinessDataCache.Cache.GetLineSalesSetting("pos_show_product_spec") ?? "0") == "1" || (x.ProductExt.SpecList != null &&x.ProductExt.SpecList.Count > 1))
                {
                    specs = string.IsNullOrEmpty(x.SpecName) ? "" : BusinessConsts.Additional.Item1 +x.SpecName + BusinessConsts.Additional.Item2;
                }
                var productUnitName = BusinessDataCache.Cache.GlobalConfigIntValue("print_product_unit_enable", 0) == 1
                    ? BusinessConsts.Additional.Item1 + x.ProductUnitName + BusinessConsts.Additional.Item2
                    : ""; //打印单位
                var TotalReceivableAmonut = x.TotalReceivableAmonut;
                // The rounding amount for this line comes back negated, so adding it to the
                // receivable amount applies it.
                var Malingamonut = OrderBusiness.Instance.CalculateMaling(TotalReceivableAmonut,
                    "malingSingleRule",
                    "malingSignleEnable") * -1;
                var flow = BusinessConsts.ShowOrderNo() ? $"{x.OrderNo}." : "";
                // When the order carries an order-level RebelInTotal or AutoPromotion promotion,
                // line rounding is dropped and Total shows the plain receivable amount.
                if (orderObject.Promotions?.Find(s => s.PromotionType == PromotionType.RebelInTotal || s.PromotionType == PromotionType.AutoPromotion) != null)
                {
                    Malingamonut = 0m;
                }
                var weight = BusinessDataCache.Cache.GlobalConfigBoolValue("show_kg_enable", false) && x.WeightFlag == 1 ? "kg" : "";// 暂时只有称重商品的重量增加单位kg

                var not_print_qty_price = BusinessDataCache.Cache.GlobalConfigBoolValue("not_print_qty_price_enable", false);// 非称重商品的数量单价不打印
                var print_product_price = BusinessDataCache.Cache.GlobalConfigBoolValue("print_product_price_enable", false);// 会员价是否以原价打印

                // Unless original prices are configured to print, an item whose sale price equals
                // its price and that has promotions prints its DiscountPrice as the unit price.
                if (!print_product_price && x.SalePrice == x.Price && x.Promotions != null) //如果销售价等于原价，并且有优惠
                {
                    x.Price = x.DiscountPrice; //替换为优惠价，而不是会员价
                }
                // For weighed items (WeightFlag 1) with not_print_qty_price set, quantity, old
                // price and price all print as "--". Otherwise quantity has precision 3 plus "kg"
                // when enabled, and prices are rounded to 2 places.
                checkoutProductItems.Add(new CheckoutProductItem()
                {
                    BarCode = x.BarCode,
                    Number = x.WeightFlag == 1 ? not_print_qty_price ? "--" : TryConvertUtil.ToDecimal(x.Quantity, 3) + weight : TryConvertUtil.ToDecimal(x.Quantity, 3) + weight,
                    OldPrice = x.WeightFlag == 1 ? not_print_qty_price ? "--" : x.SalePrice.ToString() : x.SalePrice.ToString(),
                    Price = x.WeightFlag == 1 ? not_print_qty_price ? "--" : print_product_price ? x.SalePrice.ToRound(2).ToString() : x.Price.ToRound(2).ToString() : x.Price.ToRound(2).ToString(),
                    ProductName = $"{flow}{x.ProductName}{specs}{productUnitName}{discount}{gift}",
                    Total = Malingamonut == 0 ? x.TotalReceivableAmonut.ToRound(2) : (TotalReceivableAmonut + Malingamonut).ToRound(2),
                    FlavorNames = x.CheckoutFlavorNames
                });
            });
        }

        //获取支付信息
        var checkoutPayItems = new List<CheckoutPayItems>();
        if (orderObject.Pays != null)
        {
            orderObject.Pays.ForEach(x =>
            {
                checkoutPayItems.Add(new CheckoutPayItems()
                {
                    PaymentName = x.No == "10"
                        ? x.Name + " " + x.InputAmount.ToRound(2)
                        : x.Name + " " + x.InputAmount.ToRound(2)
                });
            });
        }
        // A change line is added only for a positive change amount, after all payment rows.
        if (orderObject.ChangeAmount > 0)
        {
            checkoutPayItems.Add(new CheckoutPayItems()
            {
                PaymentName = $"找零 {orderObject.ChangeAmount}"
            });
        }
        //获取储值卡信息
        var surplusAmountResidues = new List<VipSurplusAmountResidueItems>();
        cardChangeAmount = 0;
        var smallChangeAmount = "0.00";
        var smallChangeAmountResidue = "0.00";
        var memberPhone = orderObject.MemberMobileNo;
        var card = string.Empty;
        //获取优惠券信息
        var coupon = new List<CheckoutCouponItems>();

        var delList = new List<PrintArea>();
        // Becomes false only when the template has an area with SortIndex 7 or 9 and the order has
        // no MemberNo. In that case the whole member block below is skipped.
        bool flag = true;
        foreach (var item in tickParamer.Template.PrintAreas) //去掉非会员不打印的
        {
            // Areas 7 and 9 are removed for orders without a member; area 8 is removed when no
            // payment has No "10", which is the gift-card tender used further down.
            if (item.SortIndex == 7 || item.SortIndex == 9)
            {
                if (orderObject.MemberNo == null)
                {
                    flag = false;
                    delList.Add(item);
                }
            }
            if (item.SortIndex == 8)
            {
                if (orderObject.Pays.Find(x => x.No == "10") == null)
                {
                    delList.Add(item);
                }
            }
        }
        // Removal runs after the loop because PrintAreas cannot change while foreach is
        // enumerating it.
        delList.ForEach(x =>
        {
            tickParamer.Template.PrintAreas.Remove(x);
        });
        if (flag)
        {
            delList.Clear();
            if (!string.IsNullOrWhiteSpace(orderObject.MemberNo))
            {
                // When the lookup yields nothing, an empty Member with zero small change is used,
                // so the balance arithmetic below can still read Member.
                orderObject.Member = await QueryMemberInfo(orderObject);
                if (orderObject.Member == null)
                {
                    orderObject.Member = new Member() { SmallChangeAmount = 0 };
                }
            }
            //没支付方式，重新查询支付
            if (orderObject.Pays == null || orderObject.Pays.Any() == false)
            {
                // Payments are reloaded from storage by order Id when the order reached here
                // without any.
                orderObject.Pays = await OrderBusiness.Instance.Query<OrderPay>(x => x.OrderId == orderObject.Id);
            }
            List<OrderPay> pays = orderObject.Pays.Where(x => x.No == "02")?.ToList();
            if (pays != null && pays.Any())
            {
                pays.ForEach(o =>
                {
                    cardChangeAmount += o.Amount;
                    if (!string.IsNullOrWhiteSpace(o.CardNo))
                    {
                        var cardNo = o.CardNo;

                        //卡号脱敏
                        var substr = cardNo.Length == 16 ? cardNo.Substring(5, 5) : "";
                        if (!string.IsNullOrEmpty(substr))
                        {
                            cardNo = cardNo.Replace(substr, "*****");
                        }
                        surplusAmountResidues.Add(new VipSurplusAmountResidueItems()
                        {
                            CardNo = cardNo,
                            SurplusAmountResidue = o.CardAftAmount.ToRound().ToString()
                        });
                    }
                });
            }
            else if (!string.IsNullOrWhiteSpace(orderObject.MemberNo) && orderObject.Member != null && orderObject.Member.CardList != null && orderObject.Member.CardList.Any())
            {
                surplusAmountResidues.Add(new VipSurplusAmountResidueItems()
                {
                    CardNo = orderObject.MemberNo,
                    SurplusAmountResidue = orderObject.Member.CardList[0].TotalAmount.ToRound().ToString()
                });
            }

            //零钱打印
            if (!string.IsNullOrWhiteSpace(orderObject.MemberNo))
            {
                decimal oldSmallChangeAmount = 0m;
                var newSmallchangeamount = orderObject.SmallChangeAmount;
                // The small change paid in this order is the payment with No "11".
                var oldAmount = orderObject.Pays
                    .Where(x => x.No == "11")
                    .FirstOrDefault();
                if (oldAmount != null)
                {
                    oldSmallChangeAmount = oldAmount.Amount;
                }
                // On a reprint both adjustments are zeroed, so the residue printed is the member's
                // balance as queried.
                if (orderObject.RePrint)
                {
                    oldSmallChangeAmount = 0;
                    newSmallchangeamount = 0;
                }
                smallChangeAmount = orderObject.SmallChangeAmount.ToString();
                // The queried balance already reflects this sale, so the spent change is added
                // back and the new change is added. For example, balance 5, paid 2 and new 1 gives
                // 5 - 2 + 1 = 4.
                smallChangeAmountResidue = (orderObject.Member.SmallChangeAmount - oldSmallChangeAmount + newSmallchangeamount).ToString(); //实时查询的，需要是减去之前支付的零钱
            }
            //获取优惠券信息
            if (orderObject.CouponList == null) //没有优惠券，重新查询优惠券
            {
                orderObject.CouponList = await GetElecCouponList(orderObject);
            }
            // Only unselected coupons are listed, grouped by name into lines such as "Name3张".
            if (orderObject.CouponList != null && orderObject.CouponList.Any())
            {
                var couponList = orderObject.CouponList.FindAll(x => !x.Selected);
                if (couponList != null && couponList.Count > 0)
                {
                    foreach (var couponitem in couponList.GroupBy(x => x.Name))
                    {
                        var PackageName = couponitem.Key;
                        var Qty = couponitem.Count();
                        coupon.Add(new CheckoutCouponItems
                        {
                            CouponName = $"{PackageName}{Qty}张",
                            CouponQuantity = Qty

                        });
                    }
                }
            }
        }

        //获取礼品卡余额
        var cardBalance = new List<GiftCardItems>();
        if (orderObject.Pays.Exists(x => x.No == "10"))
        {
            orderObject.Pays.Where(x => x.No == "10")
                .ToList()
                ?.ForEach(x =>
                {
                    // The card face number is preferred, with the card number used when it is
                    // blank.
                    card = string.IsNullOrWhiteSpace(x.CardFaceNo) ? x.CardNo : x.CardFaceNo;
                    //礼品卡号脱敏
                    var substr = card.Length == 16 ? card.Substring(0, 14) : "";
                    if (!string.IsNullOrEmpty(substr))
                    {
                        card = card.Replace(substr, "***");
                    }
                    // The line reads card：spent/remaining, where spent is the pre-sale minus the
                    // post-sale amount. For example, pre 100 and post 60 gives "：40/60".
                    card = $"{card}：{x.CardPreAmount - x.CardAftAmount}/{x.CardAftAmount}";
                    cardBalance.Add(new GiftCardItems
                    {
                        CardNo = card
                    });
                });
        }
        //补打区域添加
        if (orderObject.RePrint) //补打印
        {
            // Half the width left after four characters is passed to PadBSide; for width 42 that
            // is (42 - 4) / 2 = 19.
            int n = (width - 4) / 2;
            tickParamer.Template.PrintAreas.Add(new PrintArea()
            {
                Items = new List<PrintItemTemplate>
                {
                    new()
                    {
                        // The banner area has SortIndex -2 and is added only for reprints.
                        Align = PrintItemAlign.Center,
                        CutType = PrintItemCutType.CutRight,
                        DefaultValue = ("(补打)").PadBSide(n, '*'),
                        ItemType = PrintItemType.Text,
                        ItemCode = PrintItemNameEnums.AutoText,
                        FontSize = PrintItemFontSize.DoubleHeightWidth,
                        NewLine = true,
                        Width = width
                    }
                },
                LoopDataSourceProperty = "",
                SortIndex = -2
            });
        }

        //头部图片
        var printImg = BusinessDataCache.Cache.PrintImags.ToList();
        // Each image area holds an image item and a text item for its description, both centered
        // and full width.
        if (printImg != null && printImg.Count > 0)
        {
            var itemsOne = new PrintItemTemplate()
            {
                Align = PrintItemAlign.Center,
                CutType = PrintItemCutType.CutRight,
                DefaultValue = "",
                ItemType = PrintItemType.Image,
                ItemCode = PrintItemNameEnums.AutoText,
                FontSize = PrintItemFontSize.DoubleWidth,
                NewLine = true,
                Width = width
            };
            // The second item starts as a copy of the image item and is switched to text for the
            // description.
            var itemsTwo = DALLALIN.RENRIRA.SELVITIA.Common.ObjectCopyUtil.DeepCloneByEmit(itemsOne);
            itemsTwo.ItemType = PrintItemType.Text;
            //图片和说明
            var items = new List<PrintItemTemplate>()
                {itemsOne, itemsTwo};

            // The head image goes into an area with SortIndex -99 and the foot image into one with
            // SortIndex 13; a missing image adds no area.
            var head = printImg.FirstOrDefault(x => x.Type == ((int)ImgType.Head));
            //头部图片
            await BuildImags(tickParamer, head, items, -99);


            //底部图片
            items = DALLALIN.RENRIRA.SELVITIA.Common.ObjectCopyUtil.DeepCloneByEmit(items);
            // A fresh copy of the items is passed here. The head area keeps the earlier list, so
            // writing the foot image's values to it would overwrite the head.
            var foot = printImg.FirstOrDefault(x => x.Type == ((int)ImgType.Foot));
            await BuildImags(tickParamer, foot, items, 13);
        }

        // Salesperson names are joined with commas: first the order's salesperson, then each
        // item's salesperson whose code differs from the order's, or every item's salesperson when
        // the order has none.
        var saleNames = orderObject.SalesName ?? "";
        if (!string.IsNullOrWhiteSpace(saleNames))
        {
            saleNames += ",";
        }

        orderObject.Items.ForEach(x =>
        {
            if (!string.IsNullOrWhiteSpace(x.SalesName))
            {
                if (x.SalesCode != orderObject.SalesCode || string.IsNullOrWhiteSpace(orderObject.SalesName))
                {
                    saleNames += $"{x.SalesName},";
                }
            }
        });
        if (!string.IsNullOrWhiteSpace(saleNames))
        {
            // Drops the trailing comma left by the appends; for example "A,B," becomes "A,B".
            // Repeated names are not merged.
            saleNames = saleNames.Substring(0, saleNames.Length - 1);
        }
        // The cashier text is "No/Name" when the template enables both parts, otherwise just the
        // enabled one.
        var div = tickParamer.CashierNo && tickParamer.Cashier ? "/" : string.Empty;
        var cashNo = tickParamer.CashierNo ? BusinessConsts.Worker.No : string.Empty;
        var name = tickParamer.Cashier ? BusinessConsts.Worker.Name : string.Empty;

        string cashierInfo = cashNo + div + name;

        // The data source, the edited template, the line width and true are handed to PrintPage,
        // which lays out the final content. A negative discount amount is printed as 0.
        var checkoutPrint = new PrintPage(new CheckoutDataSource()
        {
            StoreName = BusinessConsts.Store.PrintName,
            Address = BusinessConsts.Store.Address,
            GiftCards = cardBalance,
            HeadSoreNameBold = true,
            TickQrCode = orderObject.TradeNo,
            HeadStoreNameFontSize = 20,
            Cashier = cashierInfo,
            ConsumeAmount = (orderObject.DiscountAmount > 0 ? orderObject.DiscountAmount : 0),
            Flow = orderObject.OrderNo,
            HeadStoreName = tickParamer.HeadStoreName,
            OrderNo = orderObject.TradeNo,
            OrderType = PrintTicketEnum.SalesOrder.ToString(),
            PayDetails = checkoutPayItems,
            Phone = BusinessConsts.Store.OrderTel,
            PlusConsume = orderObject.PlusDiscountAmount,
            Point = orderObject.AddPoint.ToString(),
            PointResidue = orderObject.AftPoint.ToString(),
            PrintTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
            ProductCount = $"共{orderObject.TotalQuantity}件商品",
            Products = checkoutProductItems,
            ProductSum = orderObject.Items.Sum(x => x.Quantity).ToRound(2),
            ReceivableAmount = orderObject.ReceivableAmount,
            Remark = orderObject.Remark ?? "",
            CashierNo = "",
            SaleAmount = orderObject.Amount,
            SalePerson = saleNames,
            SurplusAmount = cardChangeAmount.ToString(),
            SurplusAmountResidue = surplusAmountResidues,
            SurplusConsume = coupon,
            TickBarCode = orderObject.TradeNo,
            TickFootMsg = tickParamer.TickFootMsg ?? "",
            Title = PrintTicketEnum.SalesOrder.ToString(),
            VipName = MemberBusiness.Instance.GetMemberNameShow(orderObject.MemberName),
            VipNo = MemberBusiness.Instance.GetMemberCardNoShow(orderObject.CardFaceNo,orderObject.MemberNo,orderObject.MemberMobileNo),
            Wipe = orderObject.MalingAmount,
            SmallChangeAmount = smallChangeAmount,
            SmallChangeAmountResidue = smallChangeAmountResidue,
            MemberPhone = MemberBusiness.Instance.GetMemberMobileShow(memberPhone),
            PosNo = BusinessConsts.Shift.PosNo,
            SaleTime=orderObject.FinishDate
        }, tickParamer.Template, width, true);
        return checkoutPrint.GetPrintContent();
    }
    /// <summary>
    /// 查询会员信息
    /// </summary>
    /// <param name="orderObject"></param>
    /// <returns></returns>
    private static async Task<Member?> QueryMemberInfo(OrderObject orderObject)
    {
        Member? member = null;
        // When offline no request is made and null is returned, which the caller replaces with an
        // empty Member.
        if (!BusinessConsts.Online) return member;
        return (await MemberBusiness.Instance.QueryMemberInfo(orderObject.MemberNo))?.memberModel;
    }
    /// <summary>
    /// 查询优惠券列表
    /// </summary>
    /// <param name="orderObject"></param>
    /// <returns></returns>
    private static async Task<List<ElecCoupon>> GetElecCouponList(OrderObject orderObject)
    {
        // Gives null when the service returns no result, and the caller then prints no coupon
        // lines.
        return (await MemberBusiness.Instance.ElecCouponList(orderObject.MemberId))?.list;
    }
    /// <summary>
    /// 插入图片
    /// </summary>
    /// <param name="tickParamer"></param>
    /// <param name="printImg">图片</param>
    /// <param name="sortIndex">优先级 越小越优先(负数)</param>
    /// <returns></returns>
    private static async Task BuildImags(SalesOrderTemplate tickParamer, PrintImg? printImg, List<PrintItemTemplate> items, int sortIndex)
    {
        try
        {
            // Only addresses containing '/' are handled. The part after the last '/' is the local
            // file name, so images with the same name share one cached file.
            if (printImg != null && !string.IsNullOrEmpty(printImg.StorageAddress) && printImg.StorageAddress.Contains("/"))
            {
                var thepath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, BusinessConsts.PrintImgPath);
                if (!Directory.Exists(thepath))
                {
                    Directory.CreateDirectory(thepath);
                }
                var filename = printImg.StorageAddress.Substring(printImg.StorageAddress.LastIndexOf('/') + 1);
                string picturePath = Path.Combine(thepath, filename);
                // Downloads only when the file is not already in the image folder; existing files
                // are reused without a request.
                if (!File.Exists(picturePath))
                {
                    using (var webClient = new WebClient())
                    {
                        await webClient.DownloadFileTaskAsync(printImg.StorageAddress, picturePath);
                    }
                }
                // The area is added only if the file exists after the download attempt. The list
                // passed in becomes the area's Items, with the image path and description written
                // into its first two entries.
                if (File.Exists(picturePath))
                {
                    items[0].DefaultValue = picturePath;
                    items[1].DefaultValue = printImg.Description;

                    tickParamer.Template.PrintAreas.Add(new PrintArea()
                    {
                        Items = items,
                        LoopDataSourceProperty = "",
                        SortIndex = sortIndex
                    });
                }
            }
        }
        catch (Exception ex)//图片解析失败
        {
            // Any failure in the folder, download or area steps is logged and swallowed, so the
            // receipt still prints without that image.
            DALLALIN.RENRIRA.SELVITIA.Common.LogUtil.Error("打印图片异常:" + ex.Message);
        }
    }
}
