/*
 * Member helpers for the POS: masked display of member numbers, names and phones, member and
 * coupon lookups through MemberApi, and local saving of member-business orders. Lookups attach the
 * cached MemberLevel by level number. SaveCardRechargeOrder builds an order and its pay row and
 * hands them to SaveOrder, which links them by id and inserts them together. MemberCardPay ties
 * card payment to OnLinePayLogBusiness: a pay log is written before the charge and updated with
 * its outcome, and the returned ScanPayResult carries both the log and the card response.
 */
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using VelviNix;

namespace DALLALIN.RENRIRA.AndroidBusiness;

/// <summary>
/// 会员业务：会员等级、会员信息显示（脱敏）、会员与电子券查询，会员业务单据的本机保存
/// </summary>
public class MemberBusiness : BaseBusiness
{
    #region 单例
    private static object _lock = new object();

    private MemberBusiness() { }

    private static MemberBusiness _instance = null;
    public static MemberBusiness Instance
    {
        get
        {
            // Same double-checked singleton as the other business classes; the lock is taken only
            // while no instance exists.
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new MemberBusiness();
                    }
                }
            }
            return _instance;
        }
    }
    #endregion

    /// <summary>
    /// 按等级编码取缓存的会员等级
    /// </summary>
    public MemberLevel GetMemberLevel(string memberLevelNo)
    {
        // Returns null when no levels are cached or no level has this number.
        return BusinessDataCache.Cache.MemberLevels?.FirstOrDefault(x => x.No == memberLevelNo);
    }

    /// <summary>
    /// 显示的会员号：卡面号优先，其次卡号，再次手机号（脱敏）
    /// </summary>
    public string GetMemberCardNoShow(string cardFaceNo, string cardNo, string mobile, string defaultValue = null)
    {
        // Whitespace-only values count as missing; only the mobile fallback is masked, while card
        // numbers are shown as they are.
        if (!string.IsNullOrWhiteSpace(cardFaceNo)) return cardFaceNo;
        if (!string.IsNullOrWhiteSpace(cardNo)) return cardNo;
        if (!string.IsNullOrWhiteSpace(mobile)) return GetMemberMobileShow(mobile);
        return defaultValue ?? string.Empty;
    }

    /// <summary>
    /// 显示的会员姓名：只显示姓，例如 张三 显示为 张*
    /// </summary>
    public string GetMemberNameShow(string name)
    {
        if (string.IsNullOrEmpty(name)) return string.Empty;
        // Keeps the first character and replaces each remaining one with a star; a one-character
        // name comes back unchanged.
        return name.Substring(0, 1) + new string('*', name.Length - 1);
    }

    /// <summary>
    /// 显示的手机号：11位手机号中间4位隐藏，例如 13812345678 显示为 138****5678
    /// </summary>
    public string GetMemberMobileShow(string mobile)
    {
        // Anything that is not exactly 11 characters is returned unmasked, and null becomes an
        // empty string.
        if (string.IsNullOrEmpty(mobile) || mobile.Length != 11) return mobile ?? string.Empty;
        return mobile.Substring(0, 3) + "****" + mobile.Substring(7);
    }

    /// <summary>
    /// 按会员卡号查询会员，失败返回空
    /// </summary>
    public async Task<(string msg, Member memberModel)?> QueryMemberInfo(string memberNo)
    {
        try
        {
            // Looked up by card number; a null member comes back with an empty message rather than
            // as an error.
            var member = await new MemberApi().QueryMemberInfo("cardNo", memberNo, false);
            if (member != null && !string.IsNullOrEmpty(member.MemberLevelNo))
            {
                member.MemberLevel = GetMemberLevel(member.MemberLevelNo);
            }
            return ("", member);
        }
        catch (Exception e)
        {
            LogUtil.Error(e, $"查询会员<{memberNo}>信息异常");
        }
        // Null here means the lookup threw; the exception is already in the file log.
        return null;
    }

    /// <summary>
    /// 按会员编号重新查询会员（会员卡业务之后刷新余额、积分），带上会员等级
    /// </summary>
    public async Task<Member> ReloadMember(string memberId)
    {
        // Looked up by member id; unlike QueryMemberInfo, exceptions reach the caller.
        var member = await new MemberApi().QueryMemberInfo("mebId", memberId, false);
        if (!string.IsNullOrEmpty(member.MemberLevelNo))
        {
            member.MemberLevel = GetMemberLevel(member.MemberLevelNo);
        }
        return member;
    }

    /// <summary>
    /// 会员业务的交易号：门店编码+收银机号+时间
    /// </summary>
    public string NewTradeNo()
    {
        // The time goes down to milliseconds, so two numbers from the same store and POS differ
        // only when they are made in different milliseconds.
        return $"{BusinessConsts.StoreNo}{BusinessConsts.PosNo}{DateTime.Now:yyyyMMddHHmmssfff}";
    }

    /// <summary>
    /// 本机保存一张会员业务单据（充值、计次充值、付费会员、礼品卡销售）及其付款，记在当前班次，交班时汇总
    /// </summary>
    public Task SaveOrder<TPay>(BaseEntity order, List<TPay> pays) where TPay : RechargeOrderPay
    {
        // Ids are filled only where missing, and each pay gets the order's id before anything is
        // written, so callers may preset ids.
        order.Id ??= GenerateId().ToString();
        foreach (var pay in pays)
        {
            pay.Id ??= GenerateId().ToString();
            pay.OrderId = order.Id;
        }
        // The order and its pays are inserted inside one ExecuteForTran callback, order first.
        return ExecuteForTran(db =>
        {
            db.Insert(order);
            foreach (var pay in pays)
            {
                db.Insert(pay);
            }
        });
    }

    /// <summary>
    /// 本机保存会员卡充值单（冲正时金额为负）：充值结果加上实收与付款方式，实收不为0时带一条付款
    /// </summary>
    public async Task<CardRechargeOrder> SaveCardRechargeOrder(MemberCardRechargeResponse response, decimal actualAmount, PayMode payMode, string description)
    {
        var order = new CardRechargeOrder
        {
            TradeNo = response.TradeNo,
            ShiftId = BusinessConsts.Shift?.Id,
            PayStatus = 1,
            RechargeStatus = "1",
            MemberNo = response.MemberNo,
            MemberName = response.Name,
            Mobile = response.Mobile,
            CardNo = response.CardNo,
            CardFaceNo = response.CardFaceNo,
            ChargeAmount = response.RechargeAmount,
            GiftAmount = response.GiftAmount,
            GiftPoint = response.GiftPoint,
            ActualAmount = actualAmount,
            PreAmount = response.PreAmount,
            AftAmount = response.AftAmount,
            PrePoint = response.PrePoint,
            AftPoint = response.AftPoint,
            PayTypeName = payMode?.Name,
            VoucherNo = response.VoucherNo,
            Description = description,
        };
        var pays = new List<CardRechargeOrderPay>();
        // A zero actual amount saves the order with no pay row; payMode is only dereferenced in
        // this branch, so it may be null when nothing was collected.
        if (actualAmount != 0)
        {
            pays.Add(new CardRechargeOrderPay { No = payMode.No, Name = payMode.Name, PaidAmount = actualAmount, VoucherNo = response.VoucherNo });
        }
        await SaveOrder(order, pays);
        return order;
    }

    /// <summary>
    /// 会员未使用的电子券，失败返回空
    /// </summary>
    public async Task<ElecCouponResponse> ElecCouponList(string memberId)
    {
        try
        {
            return await new MemberApi().ElecCouponList(memberId, "", 1, 1, 100);
        }
        catch (Exception e)
        {
            LogUtil.Error(e, $"查询会员<{memberId}>电子券异常");
        }
        // Null means the query threw; the error is in the file log.
        return null;
    }

    /// <summary>
    /// 会员卡支付（金额为分）：先校验余额与密码，再支付；支付记一笔线上支付流水，订单保存时引用它
    /// </summary>
    public async Task<ScanPayResult> MemberCardPay(MemberCardPayEntity pay, OnLinePayBusTypeEnum busType, string payNo)
    {
        var api = new MemberApi();
        // This first call, with the extra true flag, runs before any pay log exists; if it throws,
        // nothing is recorded and the exception goes to the caller.
        await api.MemberConsume(pay, true);
        // TotalAmount is in fen; e.g. 1250 becomes 12.50 for the pay log.
        var amount = DecimalUtils.Fen2Yuan((int)pay.TotalAmount);
        var payMode = OrderBusiness.GetPayMode(BusinessConsts.PAYMODE_CODE_CARD, true);
        // The log is written with status Pay before the charge, so a charge that never returns
        // still leaves a record.
        var log = await OnLinePayLogBusiness.Instance.NewPayLog(busType, pay.TradeNo, payNo, payMode, amount, pay.CardNo);
        MemberTradePayResponse response;
        try
        {
            response = await api.MemberConsume(pay);
        }
        catch (Exception e)
        {
            // A failed charge is recorded as PayFail with the exception message, and the exception
            // is rethrown.
            await OnLinePayLogBusiness.Instance.SetPayLogStatus(log, OrderStaus.PayFail, e.Message, null);
            throw;
        }
        await OnLinePayLogBusiness.Instance.SetPayLogStatus(log, OrderStaus.PaySuccess, "支付成功", response.VoucherNo);
        // A card payment that got here is reported as successful and never as needing a query.
        var result = OnLinePayLogBusiness.ToScanPayResult(log, payMode, true, false);
        result.CardPayResponse = response;
        return result;
    }
}
