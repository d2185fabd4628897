/*
 * Builds request bodies for the member, stored-value card, coupon, gift card, times-count and
 * plus-recharge actions, and hands each body with a dotted action name to the inherited Post,
 * returning its typed task. Every method posts exactly once. Store, POS, worker and terminal
 * identity are read from the static BusinessDataCache.Cache.Authc and BusinessConsts when the call
 * is made, so that context must be filled before any of these methods runs. Some operations come
 * as check and commit pairs: a flag or a sibling method sends the same fields to a validating
 * action and to a committing one. MemberApi declares no fields of its own, so calls share nothing
 * but that static context.
 */
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidBusiness.Apis;

/// <summary>
/// Most methods only copy their arguments and context values into an anonymous object. The ones
/// that derive values are ElecCouponList, GetMemberPurchasedProductList, QueryMemberInfo,
/// QueryGiftCardInfo, MemberRechargeRecordList and PlusMemberRecharge. Results come back either as
/// model types or as plain dictionaries, and callers reading a dictionary depend on the key names
/// the server returns.
/// </summary>
public class MemberApi : BaseApi
{
    /// <summary>
    /// 会员积分消费(积分换钱接口)
    /// </summary>
    /// <param name="tradeNo">交易号</param>
    /// <param name="memberId">会员Id</param>
    /// <param name="mobile">手机号</param>
    /// <param name="cardNo">卡号</param>
    /// <param name="isNoPwd">是否免密</param>
    /// <param name="passwd">密码</param>
    /// <param name="totalAmount">交易金额(分)</param>
    /// <param name="pointValue">积分(分)</param>
    /// <param name="exchangeRate">兑换率</param>
    public Task<MemberPointPayResponse> MemberPointPay(string tradeNo, string memberId, string mobile, string cardNo,
        bool isNoPwd, string passwd, int totalAmount, int pointValue, decimal exchangeRate, bool isCheck = false)
    {
        // isCheck picks the validating action instead of the paying one and sends the same body,
        // so a caller can validate with true and then repeat the arguments with false to commit.
        // isNoPwd goes out as 1 or 0, not as a boolean, and passwd is sent unencoded, unlike in
        // MemberConsume. totalAmount and pointValue are integers in the smallest currency unit, so
        // an amount of 12.50 is passed as 1250. exchangeRate is forwarded as a decimal.
        return Post<MemberPointPayResponse>(isCheck ? "member.point.pay.check" : "member.point.pay", new
        {
            tradeNo = tradeNo,
            memberId = memberId,
            mobile = mobile,
            cardNo = cardNo,
            isNoPwd = isNoPwd ? 1 : 0,
            passwd = passwd,
            totalAmount = totalAmount,
            pointValue = pointValue,
            exchangeRate = exchangeRate,
            storeNo = BusinessDataCache.Cache.Authc.StoreNo,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType
        });
    }

    /// <summary>
    /// 电子券列表
    /// </summary>
    /// <param name="memberId">会员ID</param>
    /// <param name="couponNo">卡券号</param>
    /// <param name="status">状态(1,未使用;3,不可使用;6,全部)</param>
    /// <param name="pageNumber">分页页码</param>
    /// <param name="pageSize">分页大小</param>
    /// <returns></returns>
    public Task<ElecCouponResponse> ElecCouponList(string memberId, string couponNo, int status, int pageNumber,
        int pageSize)
    {
        // When IsNullOrEmpty reports memberId as missing, the string "0" is sent in its place, so
        // a lookup by couponNo alone still carries a memberId field. A null couponNo becomes an
        // empty string. pageNumber and pageSize pass through unchanged, and no pageStart offset is
        // computed here, unlike in MemberRechargeRecordList.
        var mbid = memberId;
        if (mbid.IsNullOrEmpty()) mbid = "0";
        return Post<ElecCouponResponse>("member.elecCoupon.newQuery", new
        {
            status = status,
            pageSize = pageSize,
            pageNumber = pageNumber,
            couponNo = couponNo ?? "",
            memberId = mbid
        });
    }

    /// <summary>
    /// 电子券核销(票码、卡券号)
    /// </summary>
    public Task<Dictionary<string, object>> ElecCouponChargeOff(string orderId, string orderNo, string memberId,
        string cardNo, List<ElecCouponCheckDetail> details)
    {
        // Writes off the given coupon detail lines against an order. storeNo is filled from
        // BusinessConsts.StoreId and posNo from the Authc cache. The details list is sent without
        // a check, so an empty list still produces a request. The result is a plain dictionary
        // keyed by the server's field names.
        var p = new
        {
            orderId = orderId,
            orderNo = orderNo,
            details = details,
            memberId = memberId,
            cardNo = cardNo,
            storeNo = BusinessConsts.StoreId,
            workerNo = BusinessConsts.Worker.No,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            terminalType = BusinessConsts.CurrentTerminalType
        };
        return Post<Dictionary<string, object>>("order.elecCoupon.check.extend", p);
    }

    /// <summary>
    /// 获取会员卡类型列表
    /// </summary>
    public Task<List<MemberCardType>> GetMemberCardList()
    {
        // Card types are scoped by BusinessConsts.Store.Id, sent as storeId. No POS, worker or
        // terminal fields are attached.
        return Post<List<MemberCardType>>("member.card.type", new
        {
            storeId = BusinessConsts.Store.Id
        });
    }

    /// <summary>
    /// 会员小额储蓄卡查询
    /// </summary>
    public Task<MemberSmallRechargeResponse> GetMemberSmallRecharge(string cardNo, decimal receivableAmount)
    {
        // Queries the small-value card for the amount about to be charged. marketingFlag is fixed
        // at 0, and receivableAmount is a decimal rather than an integer amount in the smallest
        // unit like the point and trade calls use.
        var p = new
        {
            cardNo = cardNo,
            marketingFlag = 0,
            storeNo = BusinessDataCache.Cache.Authc.StoreNo,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType,
            receivableAmount = receivableAmount
        };
        return Post<MemberSmallRechargeResponse>("member.small.recharge.marketing.query", p);
    }

    /// <summary>
    /// 会员小票充值
    /// </summary>
    /// <param name="request"></param>
    public Task<MemberCardRechargeResponse> MemberCardSmallRecharge(MemberSmallRechargeRequest request)
    {
        // Copies the amount and scheme fields of request one to one, so request must not be null.
        // rechargeType is fixed at 0. Unlike MemberCardRecharge, this body carries schemeDetailId
        // and no salesperson, gift point or debitFlag fields.
        var p = new
        {
            tradeNo = request.TradeNo,
            cardNo = request.CardNo,
            rechargeAmount = request.RechargeAmount,
            actualAmount = request.ActualAmount,
            giftAmount = request.GiftAmount,
            payTypeNo = request.PayTypeNo,
            payTypeName = request.PayTypeName,
            schemeId = request.SchemeId,
            schemeDetailId = request.SchemeDetailId,
            rechargeType = 0,
            storeNo = BusinessDataCache.Cache.Authc.StoreNo,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType
        };
        return Post<MemberCardRechargeResponse>("member.small.recharge", p);
    }

    /// <summary>
    /// 会员退款
    /// </summary>
    /// <param name="refundPayNo">退款流水号</param>
    /// <param name="refundTradeNo">退款订单号</param>
    /// <param name="reason">退款原因</param>
    /// <param name="totalAmount">退款金额</param>
    /// <param name="pointValue">退还积分</param>
    public Task<MemberTradeRefundResponse> MemberNotOrderRefund(string refundPayNo, string refundTradeNo, string reason,
        int totalAmount, int pointValue, string marketRefundNo, string cardNo)
    {
        // The action name is held in a local and then posted with the body below. The amount and
        // points are integers, as in MemberPointPay, and cardNo and reason are forwarded as given.
        var action = "member.notOrder.refund";
        var p = new
        {
            refundPayNo = refundPayNo,
            refundTradeNo = refundTradeNo,
            totalAmount = totalAmount,
            pointValue = pointValue,
            reason = reason,
            storeNo = BusinessDataCache.Cache.Authc.StoreNo,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            cardNo = cardNo,
            terminalType = BusinessConsts.CurrentTerminalType
        };
        return Post<MemberTradeRefundResponse>(action, p);
    }

    /// <summary>
    /// Returns one page of a member's purchase history. The enum argument picks which of three list
    /// actions is called, and the body is the same for all three.
    /// </summary>
    public Task<BasePagerResponseData<Dictionary<string, object>>> GetMemberPurchasedProductList(string memberId,
        int pageSize,
        int pageNumber, MemberPurchaseType purchaseTyhpe)
    {
        var apiName = "";
        // Each of the three MemberPurchaseType members maps to one action, in the order the enum
        // declares them. apiName starts empty and is set only inside a matching case.
        switch (purchaseTyhpe)
        {
            case MemberPurchaseType.最近购买商品记录:
                apiName = "member.purchased.product.list";
                break;
            case MemberPurchaseType.常购商品记录:
                apiName = "member.purchased.product.sort.list";
                break;
            case MemberPurchaseType.会员常购品牌记录:
                apiName = "member.purchased.brand.sort.list";
                break;
        }

        // storeId comes from BusinessConsts.StoreId. Unlike the trade calls, no POS, worker or
        // terminal fields are sent.
        var p = new
        {
            storeId = BusinessConsts.StoreId,
            memberId = memberId,
            pageSize = pageSize,
            pageNumber = pageNumber
        };

        return Post<BasePagerResponseData<Dictionary<string, object>>>(apiName, p);
    }


    /// <summary>
    /// 会员查询
    /// </summary>
    /// <param name="voucherNo"></param>
    /// <param name="tradeNo"></param>
    /// <returns></returns>
    public async Task<MemberTradePayResponse> MemberTradeQuery(string voucherNo, string tradeNo)
    {
        // Looks up an earlier member trade by voucher number and trade number. This method awaits
        // Post inside an async method instead of returning its task, which gives the same result.
        var p = new
        {
            tradeNo = tradeNo,
            voucherNo = voucherNo,
            storeNo = BusinessDataCache.Cache.Authc.StoreNo,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType
        };
        return await Post<MemberTradePayResponse>("member.trade.query", p);
    }

    /// <summary>
    /// 会员列表(微信小程序分享)
    /// </summary>
    public Task<BasePagerResponseData<MemberListResponse>> QueryMemberList(string levelId, string keyword, int pageNumber,
        int pageSize, int openStoreFlag, int status)
    {
        // Paged member search by keyword and level. openStoreFlag and status are integers passed
        // through unchanged, and only storeNo is taken from context.
        var p = new
        {
            keyword = keyword,
            levelId = levelId,
            pageNumber = pageNumber,
            pageSize = pageSize,
            storeNo = BusinessDataCache.Cache.Authc.StoreNo,
            openStoreFlag = openStoreFlag,
            status = status
        };
        return Post<BasePagerResponseData<MemberListResponse>>("member.list", p);
    }

    /// <summary>
    /// 会员消费
    /// </summary>
    /// <param name="pay"></param>
    /// <param name="isCheck">是否校验</param>
    /// <returns></returns>
    public Task<MemberTradePayResponse> MemberConsume(MemberCardPayEntity pay, bool isCheck = false)
    {
        // The body is read from a MemberCardPayEntity. The password is URL-encoded with
        // HttpUtility first, so a+b goes out as a%2bb and a space becomes +. In this class, only
        // this method and MemberGiftExchangeProduct encode a password; the other methods send
        // passwords as given.
        var p = new
        {
            tradeNo = pay.TradeNo,
            memberId = pay.MemberId,
            mobile = pay.Mobile,
            cardNo = pay.CardNo,
            isNoPwd = pay.IsNoPwd ? 1 : 0,
            passwd = System.Web.HttpUtility.UrlEncode(pay.Passwd),
            totalAmount = pay.TotalAmount,
            pointValue = pay.PointValue,
            storeNo = BusinessDataCache.Cache.Authc.StoreNo,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType
        };

        // Same check and commit switch as MemberPointPay: isCheck true posts to
        // member.trade.pay.check, and false posts the same body to member.trade.pay.
        return Post<MemberTradePayResponse>(isCheck ? "member.trade.pay.check" : "member.trade.pay", p);
    }

    /// <summary>
    /// 会员验证码校验
    /// </summary>
    /// <returns></returns>
    public Task<Dictionary<string, string>> CheckMemberMessage(string memberMobile)
    {
        // Posts only the mobile number to the verification-code send action and returns the
        // server's string dictionary. No store, POS or worker context is attached.
        return Post<Dictionary<string, string>>("member.verification.code.send", new
        {
            mobile = memberMobile
        });
    }

    /// <summary>
    /// 获取会员礼品列表
    /// </summary>
    /// <returns></returns>
    public Task<List<MemberGiftInfo>> QueryMemberGiftInfoList(string memberId = "")
    {
        // memberId defaults to an empty string and is sent as given. storeNo is filled from
        // BusinessConsts.StoreId.
        return Post<List<MemberGiftInfo>>("member.gift.info.list", new
        {
            storeNo = BusinessConsts.StoreId, memberId = memberId
        });
    }

    /// <summary>
    /// 兑换礼品
    /// </summary>
    /// <returns></returns>
    public Task<MemberPointExchange> MemberGiftExchangeProduct(string memberId, string cardPwd, int isNoPwd,
        List<GiftExchangeProduct> productList)
    {
        // Exchanges points for gift products. cardPwd is URL-encoded, as the password is in
        // MemberConsume. isNoPwd arrives already as an int and is forwarded unchanged, and
        // productList is sent as the list passed in.
        var p = new
        {
            storeNo = BusinessConsts.StoreId,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            memberId = memberId,
            cardPwd = System.Web.HttpUtility.UrlEncode(cardPwd),
            isNoPwd = isNoPwd,
            productList = productList
        };

        return Post<MemberPointExchange>("member.gift.exchange.product", p);
    }

    /// <summary>
    /// 积分换钱不验证卡密码
    /// </summary>
    /// <param name="cardNo"></param>
    /// <param name="cardPwd"></param>
    /// <param name="point"></param>
    /// <param name="exchangePointType">积分兑换方式1.金额;2.比例;3.积分;4.全部</param>
    /// <param name="description"></param>
    /// <returns></returns>
    public Task<MemberPointExchange> MemberGiftExchangeAmount(string cardNo, string cardPwd, decimal point,
        int exchangePointType, string description, int isNoPwd)
    {
        // Exchanges points for an amount. point is a decimal, and exchangePointType carries one of
        // the codes listed in its parameter doc. cardPwd is sent as given, without URL encoding,
        // unlike MemberGiftExchangeProduct.
        var p = new
        {
            storeNo = BusinessConsts.StoreId,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            cardNo = cardNo,
            cardPwd = cardPwd,
            isNoPwd = isNoPwd,
            point = point,
            exchangePointType = exchangePointType,
            description = description
        };

        return Post<MemberPointExchange>("member.gift.exchange.amount", p);
    }

    /// <summary>
    /// 会员查询
    /// </summary>
    public async Task<Member> QueryMemberInfo(string property, string keyword, bool checkStatus = false)
    {
        // property names the field to search by and keyword holds its value. checkStatus is sent
        // as the string "1" or "0" rather than as a number or boolean.
        var p = new
        {
            property = property,
            keyword = keyword,
            storeNo = BusinessDataCache.Cache.Authc.StoreNo,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType,
            checkStatus = checkStatus ? "1" : "0"
        };

        var m = await Post<Member>("member.query", p);

        // After the response arrives, DefaultCard is set to the first entry of CardList, or to
        // null when that list is null or empty, so callers can read DefaultCard without checking
        // CardList. Any DefaultCard value the server returned is overwritten by this line.
        m.DefaultCard = m.CardList?.FirstOrDefault();
        return m;
    }

    /// <summary>
    /// 手机号查询会员信息
    /// </summary>
    /// <param name="property"></param>
    /// <param name="keyword"></param>
    /// <returns></returns>
    public Task<BasePagerResponseData<Member>> QueryMemberInfoByMobile(string property, string keyword)
    {
        // Paging is fixed here: page 1, pageStart 0 and pageSize 50. Only the first 50 matches are
        // requested, and this method cannot fetch later pages.
        var p = new
        {
            property = property,
            keyword = keyword,
            pageNumber = 1,
            pageStart = 0,
            pageSize = 50,
            storeNo = BusinessDataCache.Cache.Authc.StoreNo,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType
        };

        return Post<BasePagerResponseData<Member>>("member.list.extend", p);
    }

    /// <summary>
    /// pageStart is derived from the 1-based page number. For example, pageNumber 3 with pageSize
    /// 20 gives (3 - 1) * 20 = 40, and page 1 gives 0. A pageNumber of 0 would produce a negative
    /// offset of -pageSize.
    /// </summary>
    public Task<BasePagerResponseData<MemberCardRechargeRecordInfo>> MemberRechargeRecordList(long memberId,
        int pageNumber,
        int pageSize, string tradeNo = "")
    {
        // The page and trade values in the payload come from the caller; the member is not sent.
        var p = new
        {
            storeNo = BusinessConsts.StoreId,
            terminalType = BusinessConsts.CurrentTerminalType,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            pageNumber = pageNumber,
            pageStart = (pageNumber - 1) * pageSize,
            pageSize = pageSize,
            tradeNo = tradeNo
        };

        return Post<BasePagerResponseData<
            MemberCardRechargeRecordInfo>>("member.recharge.list", p);
    }

    /// <summary>
    /// 会员修改密码
    /// </summary>
    /// <param name="oldPwd"></param>
    /// <param name="newPwd"></param>
    /// <returns></returns>
    public Task<Dictionary<string, object>> MemberEditPassword(Member member, string oldPwd, string newPwd)
    {
        // updateType is fixed to "1", and memberId is the Member's Id turned into text, so member
        // must not be null. Both passwords are sent as given.
        var p = new
        {
            storeNo = BusinessConsts.StoreId,
            terminalType = BusinessConsts.CurrentTerminalType,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            updateType = "1",
            oldPwd = oldPwd,
            newPwd = newPwd,
            memberId = member.Id.ToString()
        };

        return Post<Dictionary<string, object>>("member.card.updatePwd", p);
    }

    /// <summary>
    /// 验证会员密码
    /// </summary>
    /// <param name="memberId"></param>
    /// <param name="password"></param>
    /// <returns></returns>
    public Task MemberVerificationPassword(string memberId, string password)
    {
        // Returns the non-generic Task from Post, so callers learn only whether the request
        // completed or threw; no response body is exposed. A null memberId throws
        // NullReferenceException at ToString before any request is made. updateType "1" is sent as
        // in MemberEditPassword.
        var p = new
        {
            storeNo = BusinessConsts.StoreId,
            terminalType = BusinessConsts.CurrentTerminalType,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            updateType = "1",
            password = password,
            memberId = memberId.ToString()
        };

        return Post("member.pwd.valid", p);
    }

    /// <summary>
    /// 礼品卡激活
    /// </summary>
    /// <param name="keyword">卡号</param>
    /// <returns></returns>
    public Task<Dictionary<string, object>> ActivateGiftCard(string keyword)
    {
        var falseNo = keyword;
        if (keyword.Length == 16)
        {
            if (keyword.StartsWith(BusinessDataCache.Cache.Authc.TenantId) ||
                keyword.StartsWith(BusinessDataCache.Cache.Authc.TenantId.Substring(2, 6)))
            {
                if (BusinessDataCache.Cache.Authc.TenantId.Substring(2, 6) == keyword.Substring(0, 6))
                    falseNo = keyword;
            }
        }

        // Store and POS come from the Authc cache, and the card number goes out under cardNo. The
        // response is a plain dictionary.
        var p = new
        {
            storeNo = BusinessDataCache.Cache.Authc.StoreNo,
            terminalType = BusinessConsts.CurrentTerminalType,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            cardNo = falseNo
        };
        return Post<Dictionary<string, object>>("giftcard.active", p);
    }

    /// <summary>
    /// 礼品卡查询
    /// </summary>
    public Task<GiftCard> QueryGiftCardInfo(string keyword)
    {
        var keyName = "surfaceNo";
        // keyName tells the server how to read keyword. It stays "surfaceNo" unless keyword is
        // exactly 16 characters and its first six characters equal TenantId.Substring(2, 6); in
        // that case it becomes "cardNo". For a 12-character keyword the value is always surfaceNo.
        // A null keyword throws at Length. For 16-character keywords, a TenantId shorter than 8
        // characters makes Substring throw ArgumentOutOfRangeException.
        if (keyword.Length == 16)
        {
            if (keyword.StartsWith(BusinessDataCache.Cache.Authc.TenantId) ||
                keyword.StartsWith(BusinessDataCache.Cache.Authc.TenantId.Substring(2, 6)))
            {
                if (BusinessDataCache.Cache.Authc.TenantId.Substring(2, 6) == keyword.Substring(0, 6))
                    keyName = "cardNo";
            }
        }

        // cardNo always carries the raw keyword; only keyName switches between a surface-number
        // lookup and a card-number lookup.
        var p = new
        {
            cardNo = keyword,
            storeNo = BusinessDataCache.Cache.Authc.StoreNo,
            terminalType = BusinessConsts.CurrentTerminalType,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            keyName = keyName
        };

        return Post<GiftCard>("giftcard.query", p);
    }

    /// <summary>
    /// 礼品卡支付校验
    /// </summary>
    public Task<Dictionary<string, string>> GiftCardConsumeCheck(GiftCardPayEntity pay)
    {
        // Validating counterpart of GiftCardConsume, taking the same fields from a
        // GiftCardPayEntity. storeNo comes from BusinessConsts.StoreNo, isNoPwd becomes 1 or 0,
        // and passwd is sent as given.
        var p = new
        {
            tradeNo = pay.TradeNo,
            cardNo = pay.CardNo,
            isNoPwd = pay.IsNoPwd ? 1 : 0,
            passwd = pay.Passwd,
            totalAmount = pay.TotalAmount,
            storeNo = BusinessConsts.StoreNo,
            terminalType = BusinessConsts.CurrentTerminalType,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
        };
        return Post<Dictionary<string, string>>("giftcard.trade.pay.check", p);
    }

    /// <summary>
    /// 礼品卡支付
    /// </summary>
    public Task<GiftCardPayResponse> GiftCardConsume(string tradeNo, string cardNo, bool isNoPwd, string passwd,
        int totalAmount)
    {
        // Sends the same fields as GiftCardConsumeCheck, but to the paying action. totalAmount is
        // an integer amount, and the arguments are taken one by one instead of from an entity.
        var p = new
        {
            tradeNo = tradeNo,
            cardNo = cardNo,
            isNoPwd = isNoPwd ? 1 : 0,
            passwd = passwd,
            totalAmount = totalAmount,
            storeNo = BusinessConsts.StoreNo,
            terminalType = BusinessConsts.CurrentTerminalType,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No
        };
        return Post<GiftCardPayResponse>("giftcard.trade.pay", p);
    }

    /// <summary>
    /// 礼品卡销售
    /// </summary>
    public Task<Dictionary<string, object>> GiftCardSale(GiftCardSaleOrder request)
    {
        // Uploads a gift card sale order. Apart from tenantId, which is read from the Authc cache,
        // every field comes from the request, including worker, shop, POS and shift. The caller
        // must fill these, because the static context used elsewhere in this class is not applied
        // here. Items and Pays are forwarded as the request's collections.
        var p = new
        {
            tenantId = BusinessDataCache.Cache.Authc.TenantId,
            clientId = request.ClientId,
            tradeNo = request.TradeNo,
            groupId = request.GroupId,
            groupNo = request.GroupNo,
            quantity = request.Quantity,
            faceAmount = request.FaceAmount,
            adviceAmount = request.AdviceAmount,
            paidAmount = request.PaidAmount,
            paidDesc = request.PaidDesc,
            description = request.Description,
            workerNo = request.WorkerNo,
            shopId = request.ShopId,
            shopNo = request.ShopNo,
            shopName = request.ShopName,
            posNo = request.PosNo,
            sourceSign = request.SourceSign,
            finishDate = request.FinishDate,
            shiftId = request.ShiftId,
            shiftNo = request.ShiftNo,
            shiftName = request.ShiftName,
            items = request.Items,
            pays = request.Pays
        };
        return Post<Dictionary<string, object>>("gift.card.sale.order.upload", p);
    }

    /// <summary>
    /// 礼品卡支付单查
    /// </summary>
    public Task<GiftCardPayResponse> GiftCardTradeQuery(string voucherNo, string tradeNo)
    {
        // Gift card counterpart of MemberTradeQuery: it looks up a payment by voucher and trade
        // number, but returns Post's task directly.
        var p = new
        {
            tradeNo = tradeNo,
            voucherNo = voucherNo,
            storeNo = BusinessConsts.StoreNo,
            terminalType = BusinessConsts.CurrentTerminalType,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
        };
        return Post<GiftCardPayResponse>("giftcard.trade.query", p);
    }

    /// <summary>
    /// 会员小额接收保存
    /// </summary>
    /// <param name="memberId"></param>
    /// <param name="changeAmount"></param>
    /// <param name="tradeNo"></param>
    /// <param name="mobile"></param>
    /// <returns></returns>
    public Task<MemberSmallChangePayResponse> MemberChangeAmountSave(string memberId, decimal changeAmount,
        string tradeNo,
        string mobile = "")
    {
        // Records a decimal change amount against the member. mobile defaults to an empty string
        // and is sent as given. The body matches MemberChangeAmountPay field for field.
        var p = new
        {
            workerNo = BusinessConsts.Worker.No,
            memberId = memberId,
            changeAmount = changeAmount,
            storeNo = BusinessConsts.StoreNo,
            terminalType = BusinessConsts.CurrentTerminalType,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            tradeNo = tradeNo,
            mobile = mobile
        };

        return Post<MemberSmallChangePayResponse>("member.change.amount.save", p);
    }

    /// <summary>
    /// 会员小额支付
    /// </summary>
    /// <param name="memberId"></param>
    /// <param name="changeAmount"></param>
    /// <param name="tradeNo"></param>
    /// <param name="mobile"></param>
    /// <returns></returns>
    public Task<MemberSmallChangePayResponse> MemberChangeAmountPay(string memberId, decimal changeAmount,
        string tradeNo,
        string mobile = "")
    {
        // Builds the same fields as MemberChangeAmountSave and posts them to the pay action
        // instead of the save action.
        var p = new
        {
            workerNo = BusinessConsts.Worker.No,
            memberId = memberId,
            changeAmount = changeAmount,
            storeNo = BusinessConsts.StoreNo,
            terminalType = BusinessConsts.CurrentTerminalType,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            tradeNo = tradeNo,
            mobile = mobile
        };

        return Post<MemberSmallChangePayResponse>("member.change.amount.pay", p);
    }

    /// <summary>
    /// 查询会员卡退卡信息
    /// </summary>
    public Task<MemberCardCancelCheckResponse> QueryMemberCardRefund(string cardNo)
    {
        // Posts only the card number plus context to the cancel-check action. MemberCardRefund
        // sends the same fields plus the password to member.card.cancel.
        var p = new
        {
            storeNo = BusinessConsts.StoreId,
            terminalType = BusinessConsts.CurrentTerminalType,
            workerNo = BusinessConsts.Worker.No,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            cardNo = cardNo
        };
        return Post<MemberCardCancelCheckResponse>("member.card.cancel.check", p);
    }

    /// <summary>
    /// 会员卡退卡
    /// </summary>
    public Task<MemberCardCancelResponse> MemberCardRefund(string cardNo, string password)
    {
        // password is sent as given. The response type differs from the one the check call
        // returns.
        var p = new
        {
            storeNo = BusinessConsts.StoreId,
            terminalType = BusinessConsts.CurrentTerminalType,
            workerNo = BusinessConsts.Worker.No,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            cardNo = cardNo,
            password = password
        };
        return Post<MemberCardCancelResponse>("member.card.cancel", p);
    }

    /// <summary>
    /// 换卡
    /// </summary>
    public Task<MemberCardExchangeResponse> MemberCardExchange(string memberId, string password, string oldCardNo,
        string newCardNo)
    {
        // memberId, password and both card numbers are forwarded unchanged, with store, POS and
        // worker taken from context.
        var p = new
        {
            storeNo = BusinessConsts.StoreId,
            terminalType = BusinessConsts.CurrentTerminalType,
            workerNo = BusinessConsts.Worker.No,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            memberId = memberId,
            password = password,
            oldCardNo = oldCardNo,
            newCardNo = newCardNo
        };
        return Post<MemberCardExchangeResponse>("member.card.exchange", p);
    }

    /// <summary>
    /// 会员卡管理
    /// </summary>
    public Task<MemberCardManagerResponse> MemberCardManager(string cardNo, string password, string sign)
    {
        // sign is forwarded unchanged alongside the card number and password to the card change
        // action.
        var p = new
        {
            storeNo = BusinessConsts.StoreId,
            terminalType = BusinessConsts.CurrentTerminalType,
            workerNo = BusinessConsts.Worker.No,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            password = password,
            cardNo = cardNo,
            sign = sign
        };
        return Post<MemberCardManagerResponse>("member.card.change", p);
    }

    /// <summary>
    /// 查询会员卡充值方案
    /// </summary>
    public Task<MemberCardRechargeSchemeResponse> QueryMemberCardRechargeScheme(string cardNo)
    {
        // Sends two store values: storeNo, filled from BusinessConsts.StoreId, and storeNoSchema,
        // filled from BusinessConsts.StoreNo. debitFlag is fixed at 0.
        var p = new
        {
            storeNo = BusinessConsts.StoreId,
            terminalType = BusinessConsts.CurrentTerminalType,
            workerNo = BusinessConsts.Worker.No,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            storeNoSchema = BusinessConsts.StoreNo,
            cardNo = cardNo,
            debitFlag = 0
        };
        return Post<MemberCardRechargeSchemeResponse>("member.card.recharge.scheme.query", p);
    }

    /// <summary>
    /// 会员卡充值
    /// </summary>
    public Task<MemberCardRechargeResponse> MemberCardRecharge(MemberCardRechargeRequest request)
    {
        // Copies the recharge request field by field, with debitFlag fixed at 0 as in
        // QueryMemberCardRechargeScheme and the store number under storeNoSch. Compared with
        // MemberCardSmallRecharge, it adds giftPoint, freeFlag, description and salesperson fields
        // and drops schemeDetailId and rechargeType.
        var p = new
        {
            storeNo = BusinessConsts.StoreId,
            tradeNo = request.TradeNo,
            cardNo = request.CardNo,
            rechargeAmount = request.RechargeAmount,
            actualAmount = request.ActualAmount,
            giftAmount = request.GiftAmount,
            giftPoint = request.GiftPoint,
            freeFlag = request.FreeFlag,
            payTypeNo = request.PayTypeNo,
            payTypeName = request.PayTypeName,
            schemeId = request.SchemeId,
            description = request.Description,
            debitFlag = 0,
            salesCode = request.SalesCode,
            salesName = request.SalesName,
            storeNoSch = BusinessConsts.StoreNo,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType
        };
        return Post<MemberCardRechargeResponse>("member.card.recharge", p);
    }

    /// <summary>
    /// 会员卡充值撤单(不是小额充值)
    /// </summary>
    public Task<MemberCardRechargeResponse> MemberCardRechargeReverse(string voucherNo,
        decimal actualAmount,
        decimal giftAmount,
        string payTypeNo,
        string payTypeName,
        string salesCode = "",
        string salesName = "",
        string description = "")
    {
        // Reverses a regular card recharge identified by voucherNo. The actual and gift amounts
        // are decimals, and the salesperson and description fields default to empty strings, which
        // are sent as given.
        var p = new
        {
            voucherNo = voucherNo,
            actualAmount = actualAmount,
            giftAmount = giftAmount,
            payTypeNo = payTypeNo,
            payTypeName = payTypeName,
            salesCode = salesCode,
            salesName = salesName,
            description = description,
            storeNo = BusinessConsts.StoreId,
            terminalType = BusinessConsts.CurrentTerminalType,
            workerNo = BusinessConsts.Worker.No,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
        };
        return Post<MemberCardRechargeResponse>("member.card.recharge.reverse", p);
    }

    /// <summary>
    /// 计次储值查询
    /// </summary>
    /// <returns></returns>
    public Task<List<TimesCountScheme>> QueryTimesCountRechargeScheme(string memberId, string projectId)
    {
        // Lists times-count schemes for the member and project given. storeNo here is
        // BusinessConsts.StoreNo, and no paging fields are sent.
        var p = new
        {
            terminalType = BusinessConsts.CurrentTerminalType,
            workerNo = BusinessConsts.Worker.No,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            storeNo = BusinessConsts.StoreNo,
            memberId = memberId,
            projectId = projectId
        };

        return Post<List<TimesCountScheme>>("member.times.count.scheme.query", p);
    }

    /// <summary>
    /// 计次充值
    /// </summary>
    /// <param name="request"></param>
    public Task<MemberRechargeTimesResponse> MemberTimesRecharge(MemberRechargeTimesRequest request)
    {
        // Copies MemberRechargeTimesRequest one to one. The recharge and gift quantities travel
        // separately from actualAmount and projectPrice, and store, POS and worker come from
        // context.
        var p = new
        {
            tradeNo = request.TradeNo,
            memberId = request.MemberId,
            projectId = request.ProjectId,
            rechargeQuantity = request.RechargeQuantity,
            projectPrice = request.ProjectPrice,
            actualAmount = request.ActualAmount,
            giftQuantity = request.GiftQuantity,
            freeFlag = request.FreeFlag,
            payTypeNo = request.PayTypeNo,
            payTypeName = request.PayTypeName,
            schemeId = request.SchemeId,
            description = request.Description,
            salesCode = request.SalesCode,
            salesName = request.SalesName,
            validiteDays = request.ValiditeDays,
            storeNo = BusinessConsts.StoreNo,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType
        };
        return Post<MemberRechargeTimesResponse>("member.times.count.project.recharge", p);
    }

    /// <summary>
    /// 会员计次项目查询
    /// </summary>
    public Task<List<MemberTimesCountProjectItemExtend>> MemberTimesCountQuery(string memberId)
    {
        // Returns the member's times-count projects as one list, with no paging fields in the
        // request.
        var p = new
        {
            memberId = memberId,
            storeNo = BusinessConsts.StoreNo,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType
        };
        return Post<List<MemberTimesCountProjectItemExtend>>("member.times.count.memberTimesQuery", p);
    }

    /// <summary>
    /// 会员计次消费
    /// </summary>
    /// <param name="tradeNo"></param>
    /// <param name="memberId"></param>
    /// <param name="description"></param>
    /// <param name="itemList"></param>
    /// <returns></returns>
    public Task<MemberConsumeTimesResponse> MemberTimesConsume(string tradeNo, string memberId, string description,
        List<MemberTimesConsumeItem> itemList)
    {
        // storeNo and storeNoOrder are both filled from BusinessConsts.StoreNo. itemList is
        // forwarded as given, so an empty list still produces a request.
        var p = new
        {
            tradeNo = tradeNo,
            memberId = memberId,
            description = description,
            itemList = itemList,
            storeNo = BusinessConsts.StoreNo,
            storeNoOrder = BusinessConsts.StoreNo,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType,
        };

        return Post<MemberConsumeTimesResponse>("member.times.count.project.consume", p);
    }

    /// <summary>
    /// 会员计次卡充值退款(服务端退款)
    /// </summary>
    /// <param name="tradeNo"></param>
    /// <param name="memberId"></param>
    /// <param name="description"></param>
    /// <param name="itemList"></param>
    /// <returns></returns>
    public Task<MemberConsumeTimesResponse> MemberTimesRefund(string tradeNo, string memberId, string description,
        List<VipTimesRefundItem> itemList)
    {
        // Same body shape as MemberTimesConsume but with refund items, posted to the refund
        // action. Both store fields again carry BusinessConsts.StoreNo.
        var p = new
        {
            tradeNo = tradeNo,
            memberId = memberId,
            description = description,
            itemList = itemList,
            storeNo = BusinessConsts.StoreNo,
            storeNoOrder = BusinessConsts.StoreNo,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType,
        };

        return Post<MemberConsumeTimesResponse>("member.times.count.project.refund", p);
    }

    /// <summary>
    /// 会员积分调整
    /// </summary>
    public Task<MemberPointAdjustResponse> MemberPointAdjust(string memberId, string reason, int type, decimal point)
    {
        // Changes a member's points by the decimal point value, with the integer type and reason
        // forwarded unchanged. storeNo comes from BusinessConsts.StoreId.
        var p = new
        {
            storeNo = BusinessConsts.StoreId,
            terminalType = BusinessConsts.CurrentTerminalType,
            workerNo = BusinessConsts.Worker.No,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            memberId = memberId,
            reason = reason,
            type = type,
            point = point
        };
        return Post<MemberPointAdjustResponse>("member.point.change", p);
    }

    /// <summary>
    /// 会员交易退款
    /// </summary>
    /// <param name="refundTradeNo"></param>
    /// <param name="tradeNo"></param>
    /// <param name="reason"></param>
    /// <param name="totalAmount"></param>
    /// <param name="pointValue">退款积分</param>
    /// <returns></returns>
    public Task<MemberTradeRefundResponse> MemberRefund(string refundTradeNo,
        string tradeNo,
        string reason,
        int totalAmount,
        int pointValue,
        string marketRefundNo)
    {
        // posNo here comes from BusinessConsts.PosNo rather than the Authc cache, as in the other
        // refund calls below. totalAmount and pointValue are integers in the same units as
        // MemberPointPay.
        var p = new
        {
            refundTradeNo = refundTradeNo,
            tradeNo = tradeNo,
            totalAmount = totalAmount,
            pointValue = pointValue,
            reason = reason,
            storeNo = BusinessConsts.StoreNo,
            posNo = BusinessConsts.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType
        };
        return Post<MemberTradeRefundResponse>("member.trade.refund", p);
    }

    public Task<GiftCardTradeRefundResponse> GiftCardRefund(string refundTradeNo,
        string tradeNo,
        string reason,
        int totalAmount,
        string marketRefundNo)
    {
        // Same fields as MemberRefund minus pointValue, posted to the gift card refund action.
        var p = new
        {
            refundTradeNo = refundTradeNo,
            tradeNo = tradeNo,
            totalAmount = totalAmount,
            reason = reason,
            storeNo = BusinessConsts.StoreNo,
            posNo = BusinessConsts.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType
        };
        return Post<GiftCardTradeRefundResponse>("giftcard.trade.refund", p);
    }

    public Task<MemberPointPayRefundResponse> MemberPointPayRefund(string refundTradeNo,
        string tradeNo,
        string reason,
        int totalAmount,
        int pointValue,
        string memberId,
        string voucherNo)
    {
        // Refunds a point payment. It sends the fields of MemberRefund plus voucherNo, with
        // pointValue as an integer.
        var p = new
        {
            refundTradeNo = refundTradeNo,
            tradeNo = tradeNo,
            totalAmount = totalAmount,
            reason = reason,
            pointValue = pointValue,
            voucherNo = voucherNo,
            storeNo = BusinessConsts.StoreNo,
            posNo = BusinessConsts.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType
        };
        return Post<MemberPointPayRefundResponse>("member.point.pay.refund", p);
    }

    /// <summary>
    /// 小额充值撤单
    /// </summary>
    public Task<MemberSmallChangeRefundResponse> MemberChangeSmallAmountRefund(string refundPayNo,
        string reason,
        decimal refundChangeAmount,
        string memberId,
        string voucherNo)
    {
        // Reverses a small-change amount. refundChangeAmount is a decimal and is sent with
        // memberId, voucherNo and the refund pay number.
        var p = new
        {
            refundPayNo = refundPayNo,
            refundChangeAmount = refundChangeAmount,
            reason = reason,
            memberId = memberId,
            voucherNo = voucherNo,
            storeNo = BusinessConsts.StoreNo,
            posNo = BusinessConsts.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType
        };
        return Post<MemberSmallChangeRefundResponse>("member.change.amount.refund", p);
    }

    /// <summary>
    /// 常购充值记录查询
    /// </summary>
    public Task<BasePagerResponseData<ReportPayFlowRechargePlusData>> PayFlowRechargePlus(string storeId,
        string keyword,
        string validiteDays,
        string startDate,
        string endDate,
        int pageNumber,
        int pageSize)
    {
        // The storeId argument is sent under storeNoSch. The date strings pass through in whatever
        // format the caller supplies, and no POS, worker or terminal fields are attached.
        var p = new
        {
            storeNoSch = storeId,
            startDate = startDate,
            endDate = endDate,
            keyword = keyword,
            validiteDays = validiteDays,
            pageSize = pageSize,
            pageNumber = pageNumber
        };
        return Post<BasePagerResponseData<ReportPayFlowRechargePlusData>>(
            "plus.programme.record.list", p);
    }

    /// <summary>
    /// 新增会员
    /// </summary>
    /// <returns></returns>
    public Task<Dictionary<string, string>> OpenNewMember(Member member)
    {
        // The Member object itself is the body, so nothing from the static context is added here.
        // Any store or worker data has to be set on member before the call.
        var p = member;
        return Post<Dictionary<string, string>>("member.open", p);
    }

    /// <summary>
    /// 发卡登记
    /// </summary>
    /// <param name="memberId"></param>
    /// <param name="cardNo"></param>
    /// <param name="cardTypeId"></param>
    /// <param name="cardPassword"></param>
    /// <param name="description"></param>
    /// <param name="creditAmount"></param>
    /// <param name="mobile"></param>
    /// <returns></returns>
    public Task<Dictionary<string, object>> OpenNewCard(string memberId, string cardNo, string cardTypeId,
        string cardPassword, string description,
        decimal creditAmount, string mobile)
    {
        // Registers a new card for a member. storeId comes from BusinessConsts.Store.Id,
        // creditAmount is a decimal, and cardPassword is sent as given.
        var p = new
        {
            memberId = memberId,
            cardNo = cardNo,
            cardTypeId = cardTypeId,
            cardPassword = cardPassword,
            description = description,
            creditAmount = creditAmount,
            mobile = mobile,
            storeId = BusinessConsts.Store.Id,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType
        };
        return Post<Dictionary<string, object>>("member.open.newcard", p);
    }

    /// <summary>
    /// 修改会员
    /// </summary>
    /// <returns></returns>
    public Task<Dictionary<string, string>> UpdateMember(Member member)
    {
        // Same pattern as OpenNewMember: the Member instance is posted unchanged to the update
        // action.
        var p = member;
        return Post<Dictionary<string, string>>("member.update", p);
    }

    /// <summary>
    /// 修改会员(没有卡信息)
    /// </summary>
    /// <returns></returns>
    public Task<Dictionary<string, string>> UpdateMemberSimple(Member member)
    {
        // Posts the Member unchanged to member.update.simple. Nothing is stripped from the object
        // here.
        var p = member;
        return Post<Dictionary<string, string>>("member.update.simple", p);
    }

    /// <summary>
    /// 常购充值方案查询
    /// </summary>
    public async Task<List<PlusMemberRechargeScheme>> PlusMemberRechargeSchemeQuery(string memberId)
    {
        // Lists plus recharge programmes for the member, using store and POS values from the Authc
        // cache.
        var p = new
        {
            memberId = memberId,
            storeNo = BusinessDataCache.Cache.Authc.StoreNo,
            posNo = BusinessDataCache.Cache.Authc.PosNo,
            workerNo = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType
        };
        return await Post<List<PlusMemberRechargeScheme>>("plus.programme.lists", p);
    }

    /// <summary>
    /// 常购充值
    /// </summary>
    public async Task<Dictionary<string, object>> PlusMemberRecharge(PlusMemberRechargeOrder order)
    {
        // The timestamp is taken once, so finishDate and saleDate carry exactly the same text. Its
        // format comes from ToDateTimeString.
        var dtText = DateTime.Now.ToDateTimeString();
        // itemCount is the number of pay lines in order.Pays, so Pays must not be null. salesCode
        // is set to the current worker's number rather than to a field of the order. The card
        // number sent is the order's CardFaceNo, and store and POS values come from
        // BusinessConsts.
        var p = new
        {
            clientId = order.ClientId,
            tradeNo = order.TradeNo,
            storeId = BusinessConsts.StoreId,
            storeNo = BusinessConsts.StoreNo,
            storeName = BusinessConsts.StoreName,
            posNo = BusinessConsts.PosNo,
            plusProgrammeId = order.PlusProgrammeId,
            plusDetailId = order.PlusDetailId,
            finishDate = dtText,
            saleDate = dtText,
            itemCount = order.Pays.Count,
            saleAmount = order.SaleAmount,
            discountAmount = order.DiscountAmount,
            receivableAmount = order.ReceivableAmount,
            paidAmount = order.PaidAmount,
            memberName = order.MemberName,
            memberId = order.MemberId,
            mobile = order.MemberMobileNo,
            memberNo = order.MemberNo,
            cardNo = order.CardFaceNo,
            prevPoint = order.PrePoint,
            addPoint = order.AddPoint,
            afterPoint = order.AftPoint,
            orderStatus = order.OrderStatus,
            paymentStatus = order.PaymentStatus,
            workerNo = BusinessConsts.Worker.No,
            workerName = BusinessConsts.Worker.Name,
            pays = order.Pays,
            salesCode = BusinessConsts.Worker.No,
            terminalType = BusinessConsts.CurrentTerminalType
        };
        return await Post<Dictionary<string, object>>("plus.programme.order.upload", p);
    }

    /// <summary>
    /// Nested enum that selects the history list in GetMemberPurchasedProductList. Its members take
    /// the default values 0, 1 and 2, and outside the class it is named
    /// MemberApi.MemberPurchaseType.
    /// </summary>
    public enum MemberPurchaseType
    {
        /// <summary>
        /// Selects member.purchased.product.list.
        /// </summary>
        最近购买商品记录,
        /// <summary>
        /// Selects member.purchased.product.sort.list.
        /// </summary>
        常购商品记录,
        /// <summary>
        /// Selects member.purchased.brand.sort.list.
        /// </summary>
        会员常购品牌记录
    }
}
