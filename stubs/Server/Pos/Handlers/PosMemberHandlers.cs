// Stand-in for the backend that can't be had: the POS member calls (MemberApi): member lists and query by
// mobile or card, open, edit, cards (report lost, exchange, refund), recharge by scheme and its reverse, points
// (adjust, exchange for an amount or for gifts), times cards (recharge, consume, refund), password, gift cards
// (query, sale, activation) and plus memberships. Each works on the seed members and the "member" section of
// the seed (recharge schemes, times schemes, gift cards, gifts, plus programmes, member passwords).
using System.Security.Cryptography;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.Server.Pos.Handlers
{
    /// <summary>
    /// The member data of the stand-in beside PosData.members: seeded schemes, cards and gifts, and what the calls record.
    /// </summary>
    public class PosMemberData
    {
        /// <summary>
        /// 会员密码（会员编号 → 密码）；没有的会员密码为空
        /// </summary>
        public Dictionary<string, string> passwords { get; set; } = [];
        public List<MemberCardRechargeSchemeResponse> rechargeSchemes { get; set; } = [];
        public List<TimesCountScheme> timesSchemes { get; set; } = [];
        public List<GiftCard> giftCards { get; set; } = [];
        public List<MemberGiftInfo> gifts { get; set; } = [];
        public List<PlusMemberRechargeScheme> plusSchemes { get; set; } = [];
        /// <summary>
        /// 电子券（会员的，或凭券号使用的）
        /// </summary>
        public List<ElecCoupon> coupons { get; set; } = [];
        /// <summary>
        /// 会员的计次项目余次
        /// </summary>
        public List<PosTimesItem> timesItems { get; set; } = [];

        /// <summary>
        /// 充值记录（含冲正标记），最新的在后
        /// </summary>
        [JsonIgnore]
        public List<PosRecharge> Recharges { get; } = [];

        [JsonIgnore]
        public List<ReportPayFlowRechargePlusData> PlusOrders { get; } = [];

        [JsonIgnore]
        public List<PosUpload> GiftCardSales { get; } = [];

        /// <summary>
        /// 结账的会员卡、积分、零钱与礼品卡交易（含已退的金额、积分）
        /// </summary>
        [JsonIgnore]
        public List<PosTrade> Trades { get; } = [];

        /// <summary>
        /// 积分调整、兑换、计次消费与退次的流水（单号 → 内容）
        /// </summary>
        [JsonIgnore]
        public List<PosUpload> Logs { get; } = [];

        /// <summary>
        /// 发出的验证码（手机号 → 验证码）
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, string> Codes { get; } = [];
    }

    /// <summary>
    /// 会员一个计次项目的余次
    /// </summary>
    public class PosTimesItem
    {
        public string memberId { get; set; }
        public string projectId { get; set; }
        public int quantity { get; set; }
        public string endDate { get; set; }
    }

    /// <summary>
    /// 一笔充值：客户端看到的记录，加上会员、赠送积分与是否已冲正
    /// </summary>
    public class PosRecharge : MemberCardRechargeRecordInfo
    {
        public string memberId { get; set; }
        public decimal giftPoint { get; set; }
        public bool reversed { get; set; }
    }

    public static class PosMemberHandlers
    {
        public static void Register(PosBackend backend)
        {
            backend.Register("member.list", MemberList);
            backend.Register("member.list.extend", MemberListExtend);
            backend.Register("member.open", OpenMember);
            backend.Register("member.open.newcard", OpenNewCard);
            backend.Register("member.update", UpdateMember);
            backend.Register("member.update.simple", UpdateMember);
            backend.Register("member.verification.code.send", SendCode);
            backend.Register("member.card.updatePwd", UpdatePassword);
            backend.Register("member.pwd.valid", call => { CheckPassword(call, Member(call, call.Str("memberId")), call.Str("password")); return null; });
            backend.Register("member.card.change", CardChange);
            backend.Register("member.card.cancel.check", CardCancelCheck);
            backend.Register("member.card.cancel", CardCancel);
            backend.Register("member.card.exchange", CardExchange);
            backend.Register("member.card.recharge.scheme.query", RechargeScheme);
            backend.Register("member.card.recharge", Recharge);
            backend.Register("member.card.recharge.reverse", RechargeReverse);
            backend.Register("member.recharge.list", RechargeList);
            backend.Register("member.point.change", PointChange);
            backend.Register("member.gift.exchange.amount", ExchangeAmount);
            backend.Register("member.gift.info.list", call => call.Data.member.gifts.Where(o => o.Stock > 0).ToList());
            backend.Register("member.gift.exchange.product", ExchangeGift);
            backend.Register("member.times.count.scheme.query", call => call.Data.member.timesSchemes.Where(o => o.ProjectId == call.Str("projectId")).ToList());
            backend.Register("member.times.count.project.recharge", TimesRecharge);
            backend.Register("member.times.count.memberTimesQuery", call => TimesItems(call, call.Str("memberId")));
            backend.Register("member.times.count.project.consume", TimesConsume);
            backend.Register("member.times.count.project.refund", TimesRefund);
            backend.Register("giftcard.query", call => GiftCardOf(call, call.Str("cardNo")));
            backend.Register("gift.card.sale.order.upload", GiftCardSale);
            backend.Register("giftcard.active", GiftCardActive);
            backend.Register("plus.programme.lists", call => call.Data.member.plusSchemes);
            backend.Register("plus.programme.order.upload", PlusOrder);
            backend.Register("plus.programme.record.list", PlusRecords);
        }

        #region 查找与校验

        internal static decimal Dec(PosCall call, string name) => decimal.TryParse(call.Str(name), out var value) ? value : 0;

        internal static Member Member(PosCall call, string memberId)
        {
            return call.Data.members.FirstOrDefault(o => !string.IsNullOrEmpty(memberId) && o.Id == memberId) ?? throw new PosApiException("会员不存在");
        }

        /// <summary>
        /// 卡号或卡面号对应的会员与卡
        /// </summary>
        internal static (Member member, MemberCard card) Card(PosCall call, string cardNo)
        {
            foreach (var member in call.Data.members)
            {
                var card = member.CardList?.FirstOrDefault(c => !string.IsNullOrEmpty(cardNo) && (c.CardNo == cardNo || c.CardFaceNo == cardNo));
                if (card != null)
                {
                    return (member, card);
                }
            }
            throw new PosApiException($"会员卡不存在：{cardNo}");
        }

        /// <summary>
        /// 可用的卡：挂失、已退卡的卡不能交易
        /// </summary>
        internal static (Member member, MemberCard card) ActiveCard(PosCall call, string cardNo)
        {
            var found = Card(call, cardNo);
            if (found.card.Status == 1) throw new PosApiException("该卡已挂失");
            if (found.card.Status == 2) throw new PosApiException("该卡已退卡");
            return found;
        }

        internal static void CheckPassword(PosCall call, Member member, string password)
        {
            call.Data.member.passwords.TryGetValue(member.Id, out var saved);
            if ((saved ?? string.Empty) != (password ?? string.Empty))
            {
                throw new PosApiException("会员密码错误");
            }
        }

        /// <summary>
        /// 会员的储值总额：各张未退卡的卡余额之和
        /// </summary>
        internal static void SumAmount(Member member)
        {
            member.TotalAmount = member.CardList?.Where(o => o.Status != 2).Sum(o => o.TotalAmount) ?? 0;
        }

        /// <summary>
        /// 答复给客户端的会员：密码不外传
        /// </summary>
        private static Member Plain(Member member)
        {
            var copy = JObject.FromObject(member).ToObject<Member>();
            copy.Password = null;
            return copy;
        }

        internal static string TradeNo(PosCall call, string prefix) => prefix + DateTime.Now.ToString("yyyyMMddHHmmss") + call.Data.NewId();

        private static void Log(PosCall call, string no, object body)
        {
            call.Data.member.Logs.Add(new PosUpload { ServerId = no, StoreId = call.Terminal.storeId, PosNo = call.Terminal.posNo, Time = DateTime.Now, Body = JToken.FromObject(body) });
        }

        private static BasePagerResponseData<T> Paged<T>(PosCall call, List<T> all)
        {
            var pageNumber = Math.Max(call.Int("pageNumber", 1), 1);
            var pageSize = call.Int("pageSize");
            var page = pageSize <= 0 ? all : all.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();
            return new BasePagerResponseData<T> { ListData = page, TotalCount = all.Count };
        }

        #endregion

        #region 会员

        /// <summary>
        /// 会员列表：keyword 匹配姓名、手机、会员号或卡号，levelId 会员等级，status 会员状态（-1全部），openStoreFlag=1 只看本店开卡的
        /// </summary>
        private static object MemberList(PosCall call)
        {
            var keyword = call.Str("keyword");
            var levelId = call.Str("levelId");
            var status = call.Int("status", -1);
            var storeNo = call.Str("storeNo");
            var rows = call.Data.members.Where(o =>
                    (string.IsNullOrEmpty(keyword) || (o.Name?.Contains(keyword) ?? false) || (o.Mobile?.Contains(keyword) ?? false) || o.No == keyword
                        || (o.CardList?.Any(c => c.CardNo == keyword || c.CardFaceNo == keyword) ?? false))
                    && (string.IsNullOrEmpty(levelId) || call.Data.memberLevels.Any(l => l.Id == levelId && l.No == o.MemberLevelNo))
                    && (status < 0 || o.Status == status)
                    && (call.Int("openStoreFlag") != 1 || o.StoreNo == storeNo))
                .Select(o => new MemberListResponse
                {
                    Id = o.Id,
                    No = o.No,
                    Name = o.Name,
                    Mobile = o.Mobile,
                    MemberLevelName = call.Data.memberLevels.FirstOrDefault(l => l.No == o.MemberLevelNo)?.Name,
                    CardNo = o.CardList?.FirstOrDefault(c => c.Status != 2)?.CardNo,
                    TotalAmount = o.TotalAmount,
                    Point = o.Point,
                    StoreNo = o.StoreNo,
                    CreateDate = o.CreateDate,
                    Status = o.Status,
                }).ToList();
            return Paged(call, rows);
        }

        /// <summary>
        /// 按手机号（property=mobile）、卡号（cardNo）或会员编号（mebId）查会员，整条会员信息（含卡）分页答复
        /// </summary>
        private static object MemberListExtend(PosCall call)
        {
            var property = call.Str("property");
            var keyword = call.Str("keyword");
            Func<Member, bool> match = property switch
            {
                "mebId" => o => o.Id == keyword,
                "mobile" => o => o.Mobile == keyword,
                _ => o => o.No == keyword || o.Mobile == keyword || (o.CardList?.Any(c => c.CardNo == keyword || c.CardFaceNo == keyword) ?? false),
            };
            var rows = call.Data.members.Where(o => !string.IsNullOrEmpty(keyword) && match(o)).Select(Plain).ToList();
            return Paged(call, rows);
        }

        /// <summary>
        /// 开卡：新会员连同一张卡（卡号为空时用手机号），手机号、卡号都不能重复
        /// </summary>
        private static object OpenMember(PosCall call)
        {
            var request = call.Body<Member>();
            if (string.IsNullOrWhiteSpace(request.Mobile) && string.IsNullOrWhiteSpace(request.CardNo))
            {
                throw new PosApiException("手机号和卡号不能都为空");
            }
            if (!string.IsNullOrEmpty(request.Mobile) && call.Data.members.Any(o => o.Mobile == request.Mobile))
            {
                throw new PosApiException($"手机号已开卡：{request.Mobile}");
            }
            var cardNo = string.IsNullOrWhiteSpace(request.CardNo) ? request.Mobile : request.CardNo;
            CheckNewCardNo(call, cardNo);
            var member = JObject.FromObject(request).ToObject<Member>();
            member.Id = call.Data.NewId();
            member.No = "M" + member.Id;
            member.StoreNo = call.Data.Store(call.Terminal.storeId)?.Code;
            member.CreateDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            member.Password = null;
            member.TotalAmount = 0;
            member.Point = 0;
            member.CardList = [NewCard(call, cardNo, request.CardTypeId)];
            call.Data.members.Add(member);
            call.Data.member.passwords[member.Id] = request.Password ?? string.Empty;
            return new Dictionary<string, string> { ["memberId"] = member.Id, ["memberNo"] = member.No, ["cardNo"] = cardNo };
        }

        private static void CheckNewCardNo(PosCall call, string cardNo)
        {
            if (call.Data.members.Any(o => o.CardList?.Any(c => c.CardNo == cardNo || c.CardFaceNo == cardNo) ?? false))
            {
                throw new PosApiException($"卡号已存在：{cardNo}");
            }
        }

        private static MemberCard NewCard(PosCall call, string cardNo, string cardTypeId)
        {
            var cardType = call.Data.memberCardTypes.FirstOrDefault(o => o.Id == cardTypeId) ?? call.Data.memberCardTypes.FirstOrDefault();
            return new MemberCard { CardNo = cardNo, CardFaceNo = cardNo, CardTypeId = cardType?.Id, CardTypeName = cardType?.Name };
        }

        /// <summary>
        /// 发卡登记：给已有会员再发一张卡
        /// </summary>
        private static object OpenNewCard(PosCall call)
        {
            var member = Member(call, call.Str("memberId"));
            var cardNo = call.Str("cardNo");
            if (string.IsNullOrWhiteSpace(cardNo))
            {
                throw new PosApiException("卡号不能为空");
            }
            CheckNewCardNo(call, cardNo);
            var card = NewCard(call, cardNo, call.Str("cardTypeId"));
            member.CardList ??= [];
            member.CardList.Add(card);
            return new Dictionary<string, object> { ["memberId"] = member.Id, ["cardNo"] = card.CardNo };
        }

        /// <summary>
        /// 修改会员资料：姓名、手机、等级、类型、生日、证件、地址、备注、业务员、标签；卡、余额、积分、密码不由此修改
        /// </summary>
        private static object UpdateMember(PosCall call)
        {
            var request = call.Body<Member>();
            var member = Member(call, request.Id);
            if (!string.IsNullOrEmpty(request.Mobile) && call.Data.members.Any(o => o != member && o.Mobile == request.Mobile))
            {
                throw new PosApiException($"手机号已被其他会员使用：{request.Mobile}");
            }
            member.Name = request.Name;
            member.Mobile = request.Mobile;
            member.MemberLevelNo = request.MemberLevelNo ?? member.MemberLevelNo;
            member.MemberType = request.MemberType ?? member.MemberType;
            member.Sex = request.Sex;
            member.Birthday = request.Birthday;
            member.CalendarType = request.CalendarType;
            member.CertificateType = request.CertificateType;
            member.CertificateNo = request.CertificateNo;
            member.Address = request.Address;
            member.Description = request.Description;
            member.SalesCode = request.SalesCode;
            member.SalesName = request.SalesName;
            member.TagIds = request.TagIds;
            return new Dictionary<string, string> { ["memberId"] = member.Id };
        }

        /// <summary>
        /// 发验证码：没有短信网关，验证码随答复带回（客户端拿来比对顾客报的码）
        /// </summary>
        private static object SendCode(PosCall call)
        {
            var mobile = call.Str("mobile");
            if (string.IsNullOrEmpty(mobile) || mobile.Length != 11)
            {
                throw new PosApiException("手机号不正确");
            }
            var code = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
            call.Data.member.Codes[mobile] = code;
            return new Dictionary<string, string> { ["mobile"] = mobile, ["code"] = code };
        }

        /// <summary>
        /// 修改会员密码：原密码对才改
        /// </summary>
        private static object UpdatePassword(PosCall call)
        {
            var member = Member(call, call.Str("memberId"));
            CheckPassword(call, member, call.Str("oldPwd"));
            call.Data.member.passwords[member.Id] = call.Str("newPwd") ?? string.Empty;
            return new Dictionary<string, object> { ["memberId"] = member.Id };
        }

        #endregion

        #region 会员卡

        /// <summary>
        /// 卡状态变更：sign 3 挂失（正常的卡），4 解挂（挂失的卡）
        /// </summary>
        private static object CardChange(PosCall call)
        {
            var (member, card) = Card(call, call.Str("cardNo"));
            CheckPassword(call, member, call.Str("password"));
            switch (call.Str("sign"))
            {
                case "3":
                    if (card.Status != 0) throw new PosApiException("只有正常的卡才能挂失");
                    card.Status = 1;
                    break;
                case "4":
                    if (card.Status != 1) throw new PosApiException("该卡没有挂失");
                    card.Status = 0;
                    break;
                default:
                    throw new PosApiException($"不支持的卡操作：{call.Str("sign")}");
            }
            return new MemberCardManagerResponse { CardNo = card.CardNo, Status = card.Status };
        }

        private static MemberCardCancelCheckResponse CancelInfo(MemberCard card)
        {
            var gift = Math.Min(card.GiftAmount, card.TotalAmount);
            return new MemberCardCancelCheckResponse
            {
                IsCancel = card.Status == 2 ? 0 : 1,
                CardNo = card.CardNo,
                TotalAmount = card.TotalAmount,
                GiftAmount = gift,
                DeductionAmount = 0,
                RefundAmount = card.TotalAmount - gift,
            };
        }

        /// <summary>
        /// 退卡检查：退的是储值里充值的部分，赠送的不退
        /// </summary>
        private static object CardCancelCheck(PosCall call) => CancelInfo(Card(call, call.Str("cardNo")).card);

        /// <summary>
        /// 退卡：密码对时退还充值余额，卡作废
        /// </summary>
        private static object CardCancel(PosCall call)
        {
            var (member, card) = Card(call, call.Str("cardNo"));
            CheckPassword(call, member, call.Str("password"));
            var info = CancelInfo(card);
            if (info.IsCancel != 1)
            {
                throw new PosApiException("该卡已退卡");
            }
            card.TotalAmount = 0;
            card.GiftAmount = 0;
            card.Status = 2;
            SumAmount(member);
            return new MemberCardCancelResponse { CardNo = card.CardNo, TotalAmount = info.TotalAmount, DeductionFee = info.DeductionAmount, RefundAmount = info.RefundAmount };
        }

        /// <summary>
        /// 换卡：旧卡（正常或挂失）的余额转到新卡号上，旧卡作废
        /// </summary>
        private static object CardExchange(PosCall call)
        {
            var member = Member(call, call.Str("memberId"));
            CheckPassword(call, member, call.Str("password"));
            var (owner, old) = Card(call, call.Str("oldCardNo"));
            if (owner != member) throw new PosApiException("该卡不属于此会员");
            if (old.Status == 2) throw new PosApiException("该卡已退卡");
            var newCardNo = call.Str("newCardNo");
            if (string.IsNullOrWhiteSpace(newCardNo)) throw new PosApiException("新卡号不能为空");
            CheckNewCardNo(call, newCardNo);
            var card = new MemberCard
            {
                CardNo = newCardNo,
                CardFaceNo = newCardNo,
                CardTypeId = old.CardTypeId,
                CardTypeName = old.CardTypeName,
                TotalAmount = old.TotalAmount,
                GiftAmount = old.GiftAmount,
            };
            old.TotalAmount = 0;
            old.GiftAmount = 0;
            old.Status = 2;
            member.CardList.Insert(0, card);
            SumAmount(member);
            return new MemberCardExchangeResponse { CardNo = card.CardNo, FaceNo = card.CardFaceNo, Mobile = member.Mobile, TotalAmount = card.TotalAmount, GiftAmount = card.GiftAmount };
        }

        #endregion

        #region 充值

        /// <summary>
        /// 充值方案：第一个方案（起始金额从低到高的赠送明细）
        /// </summary>
        private static object RechargeScheme(PosCall call)
        {
            ActiveCard(call, call.Str("cardNo"));
            return call.Data.member.rechargeSchemes.FirstOrDefault() ?? new MemberCardRechargeSchemeResponse { detailList = [] };
        }

        /// <summary>
        /// 方案给充值金额的赠送：起始金额不超过充值金额的最高一档
        /// </summary>
        public static MemberCardRechargeSchemeDetail SchemeGift(MemberCardRechargeSchemeResponse scheme, decimal amount)
        {
            return scheme?.detailList?.Where(o => o.startAmount <= amount).OrderByDescending(o => o.startAmount).FirstOrDefault();
        }

        /// <summary>
        /// 会员卡充值：按方案算赠送金额与积分，余额加上充值和赠送，记下凭证号供冲正
        /// </summary>
        internal static object Recharge(PosCall call)
        {
            var (member, card) = ActiveCard(call, call.Str("cardNo"));
            var amount = Dec(call, "rechargeAmount");
            if (amount <= 0) throw new PosApiException("充值金额必须大于0");
            var scheme = call.Data.member.rechargeSchemes.FirstOrDefault(o => o.id == call.Str("schemeId"));
            decimal giftAmount = Dec(call, "giftAmount"), giftPoint = Dec(call, "giftPoint");
            if (scheme != null)
            {
                if (amount < scheme.minAmount || (scheme.maxAmount > 0 && amount > scheme.maxAmount))
                {
                    throw new PosApiException($"充值金额不在方案范围内：{scheme.minAmount}~{scheme.maxAmount}");
                }
                var gift = SchemeGift(scheme, amount);
                giftAmount = gift?.giftAmountValue ?? 0;
                giftPoint = gift?.giftPointValue ?? 0;
            }
            var response = ApplyRecharge(member, card, call.Str("tradeNo"), TradeNo(call, "CZ"), amount, giftAmount, giftPoint);
            call.Data.member.Recharges.Add(new PosRecharge
            {
                memberId = member.Id,
                tradeNo = response.TradeNo,
                voucherNo = response.VoucherNo,
                chargeAmount = amount,
                actualAmount = Dec(call, "actualAmount"),
                giftAmount = giftAmount,
                giftPoint = giftPoint,
                totalChargeAmount = amount + giftAmount,
                aftAmount = card.TotalAmount,
                finishDate = response.RechargeDate,
                storeNo = call.Data.Store(call.Terminal.storeId)?.Code,
                memberName = member.Name,
                cardNo = card.CardNo,
                cardFaceNo = card.CardFaceNo,
                mobile = member.Mobile,
                payTypeName = call.Str("payTypeName"),
                workerName = call.Data.workers.FirstOrDefault(o => o.No == call.Str("workerNo"))?.Name,
                salesName = call.Str("salesName"),
                description = call.Str("description"),
            });
            return response;
        }

        /// <summary>
        /// 按一笔充值（冲正时为负数）改卡余额、卡里的赠送金额与会员积分，答复改前改后
        /// </summary>
        private static MemberCardRechargeResponse ApplyRecharge(Member member, MemberCard card, string tradeNo, string voucherNo, decimal amount, decimal giftAmount, decimal giftPoint)
        {
            var response = new MemberCardRechargeResponse
            {
                TradeNo = tradeNo,
                VoucherNo = voucherNo,
                CardNo = card.CardNo,
                CardFaceNo = card.CardFaceNo,
                Mobile = member.Mobile,
                Name = member.Name,
                MemberNo = member.No,
                PreAmount = card.TotalAmount,
                RechargeAmount = amount,
                GiftAmount = giftAmount,
                PrePoint = member.Point,
                GiftPoint = giftPoint,
                RechargeDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
            };
            card.TotalAmount += amount + giftAmount;
            card.GiftAmount = Math.Max(0, card.GiftAmount + giftAmount);
            member.Point += giftPoint;
            SumAmount(member);
            response.AftAmount = card.TotalAmount;
            response.AftPoint = member.Point;
            return response;
        }

        /// <summary>
        /// 充值冲正：按凭证号把一笔充值的充值与赠送金额、赠送积分收回；余额不够收回时不能冲正
        /// </summary>
        private static object RechargeReverse(PosCall call)
        {
            var recharge = call.Data.member.Recharges.FirstOrDefault(o => o.voucherNo == call.Str("voucherNo")) ?? throw new PosApiException("充值记录不存在");
            if (recharge.reversed) throw new PosApiException("该充值已冲正");
            var (member, card) = ActiveCard(call, recharge.cardNo);
            if (card.TotalAmount < recharge.totalChargeAmount) throw new PosApiException($"卡内余额不足，不能冲正：余额{card.TotalAmount}");
            var response = ApplyRecharge(member, card, recharge.tradeNo, TradeNo(call, "CC"), -recharge.chargeAmount, -recharge.giftAmount, -recharge.giftPoint);
            recharge.reversed = true;
            Log(call, response.VoucherNo, new { recharge.voucherNo, payTypeName = call.Str("payTypeName"), description = call.Str("description") });
            return response;
        }

        /// <summary>
        /// 本店未冲正的充值记录，最新的在前；tradeNo 过滤交易号
        /// </summary>
        private static object RechargeList(PosCall call)
        {
            var store = call.Data.Store(call.Terminal.storeId)?.Code;
            var tradeNo = call.Str("tradeNo");
            var rows = call.Data.member.Recharges.Where(o => !o.reversed && o.storeNo == store && (string.IsNullOrEmpty(tradeNo) || o.tradeNo == tradeNo))
                .Reverse().Select(o => JObject.FromObject(o).ToObject<MemberCardRechargeRecordInfo>()).ToList();
            return Paged(call, rows);
        }

        #endregion

        #region 积分

        /// <summary>
        /// 积分调整：type 1 增加，2 减少（不能减成负数）
        /// </summary>
        private static object PointChange(PosCall call)
        {
            var member = Member(call, call.Str("memberId"));
            var point = Dec(call, "point");
            if (point <= 0) throw new PosApiException("调整积分必须大于0");
            var type = call.Int("type");
            if (type == 2 && member.Point < point) throw new PosApiException($"积分不足：当前积分{member.Point}");
            member.Point += type == 2 ? -point : point;
            var no = TradeNo(call, "JF");
            Log(call, no, new { memberId = member.Id, type, point, reason = call.Str("reason") });
            return new MemberPointAdjustResponse { TotalPoint = member.Point, OrderNo = no };
        }

        /// <summary>
        /// 积分兑换比例：多少积分兑1元（会员设置 integralExchangeRate，没有时100）
        /// </summary>
        internal static decimal ExchangeRate(PosCall call)
        {
            var value = call.Data.memberSettings.FirstOrDefault(o => o.SetKey == "integralExchangeRate")?.SetValue;
            return decimal.TryParse(value, out var rate) && rate > 0 ? rate : 100;
        }

        private static void CheckExchangePassword(PosCall call, Member member, string password)
        {
            if (call.Int("isNoPwd") != 1)
            {
                CheckPassword(call, member, password);
            }
        }

        /// <summary>
        /// 积分兑储值：exchangePointType 1 按金额（point 为要兑的金额），2 按比例（point 为积分的百分比），3 按积分，4 全部积分；
        /// 只兑整元，兑到的金额进卡余额
        /// </summary>
        private static object ExchangeAmount(PosCall call)
        {
            var (member, card) = ActiveCard(call, call.Str("cardNo"));
            CheckExchangePassword(call, member, call.Str("cardPwd"));
            var rate = ExchangeRate(call);
            var value = Dec(call, "point");
            var point = call.Int("exchangePointType") switch
            {
                1 => value * rate,
                2 => Math.Floor(member.Point * value / 100),
                4 => member.Point,
                _ => value,
            };
            var amount = Math.Floor(point / rate);
            point = amount * rate;
            if (amount <= 0) throw new PosApiException($"积分不足以兑换：{rate}积分兑1元");
            if (point > member.Point) throw new PosApiException($"积分不足：当前积分{member.Point}");
            var result = new MemberPointExchange { PreTotalAmount = card.TotalAmount.ToString(), PreTotalPoint = member.Point.ToString(), ShouldAmount = amount.ToString(), ShouldPoint = point.ToString() };
            member.Point -= point;
            card.TotalAmount += amount;
            card.GiftAmount += amount;
            SumAmount(member);
            result.AftTotalAmount = card.TotalAmount.ToString();
            result.AftTotalPoint = member.Point.ToString();
            Log(call, TradeNo(call, "DH"), result);
            return result;
        }

        /// <summary>
        /// 积分兑礼品：扣积分与礼品库存
        /// </summary>
        private static object ExchangeGift(PosCall call)
        {
            var member = Member(call, call.Str("memberId"));
            CheckExchangePassword(call, member, System.Web.HttpUtility.UrlDecode(call.Str("cardPwd") ?? string.Empty));
            var products = call.Body()["productList"]?.ToObject<List<GiftExchangeProduct>>() ?? [];
            if (products.Count == 0 || products.Any(o => o.Quantity <= 0)) throw new PosApiException("请选择要兑换的礼品");
            decimal point = 0;
            foreach (var product in products)
            {
                var gift = call.Data.member.gifts.FirstOrDefault(o => o.Id == product.Id) ?? throw new PosApiException("礼品不存在");
                if (gift.Stock < product.Quantity) throw new PosApiException($"礼品库存不足：{gift.Name}");
                point += gift.Point * product.Quantity;
            }
            if (point > member.Point) throw new PosApiException($"积分不足：需要{point}，当前{member.Point}");
            var result = new MemberPointExchange { PreTotalAmount = member.TotalAmount.ToString(), AftTotalAmount = member.TotalAmount.ToString(), PreTotalPoint = member.Point.ToString(), ShouldAmount = "0", ShouldPoint = point.ToString() };
            foreach (var product in products)
            {
                call.Data.member.gifts.First(o => o.Id == product.Id).Stock -= product.Quantity;
            }
            member.Point -= point;
            result.AftTotalPoint = member.Point.ToString();
            Log(call, TradeNo(call, "LP"), new { memberId = member.Id, products, point });
            return result;
        }

        #endregion

        #region 计次

        private static List<MemberTimesCountProjectItemExtend> TimesItems(PosCall call, string memberId)
        {
            Member(call, memberId);
            return call.Data.member.timesItems.Where(o => o.memberId == memberId && o.quantity > 0).Select(o =>
            {
                var project = call.Data.timesCountProjects.FirstOrDefault(p => p.Id == o.projectId);
                return new MemberTimesCountProjectItemExtend { ProjectId = o.projectId, ProjectNo = project?.No, ProjectName = project?.Name, Quantity = o.quantity, Price = project?.Price ?? 0, EndDate = o.endDate };
            }).ToList();
        }

        private static PosTimesItem TimesItem(PosCall call, string memberId, string projectId)
        {
            var item = call.Data.member.timesItems.FirstOrDefault(o => o.memberId == memberId && o.projectId == projectId);
            if (item == null)
            {
                item = new PosTimesItem { memberId = memberId, projectId = projectId };
                call.Data.member.timesItems.Add(item);
            }
            return item;
        }

        /// <summary>
        /// 计次充值：项目余次加上充值与赠送次数，有效天数延长有效期
        /// </summary>
        private static object TimesRecharge(PosCall call)
        {
            var member = Member(call, call.Str("memberId"));
            var project = call.Data.timesCountProjects.FirstOrDefault(o => o.Id == call.Str("projectId")) ?? throw new PosApiException("计次项目不存在");
            var quantity = (int)Dec(call, "rechargeQuantity");
            var gift = (int)Dec(call, "giftQuantity");
            if (quantity <= 0) throw new PosApiException("充值次数必须大于0");
            var item = TimesItem(call, member.Id, project.Id);
            item.quantity += quantity + gift;
            if (int.TryParse(call.Str("validiteDays"), out var days) && days > 0)
            {
                item.endDate = DateTime.Today.AddDays(days).ToString("yyyy-MM-dd");
            }
            var no = TradeNo(call, "JC");
            Log(call, no, call.Body());
            return new MemberRechargeTimesResponse { TradeNo = call.Str("tradeNo"), VoucherNo = no, ProjectName = project.Name, RechargeQuantity = quantity, GiftQuantity = gift, TotalQuantity = item.quantity, EndDate = item.endDate };
        }

        /// <summary>
        /// 计次消费：各项目扣除本次消费次数，余次不够时整单不扣
        /// </summary>
        private static object TimesConsume(PosCall call)
        {
            var member = Member(call, call.Str("memberId"));
            var items = call.Body()["itemList"]?.ToObject<List<MemberTimesConsumeItem>>() ?? [];
            return ChangeTimes(call, member, items.Select(o => (o.ProjectId, o.ConsumeQuantity)).ToList(), "消费");
        }

        /// <summary>
        /// 计次退次：各项目（ItemNo 为项目编码，CurrentTimesCount 为本次次数）退掉本次次数，退款由收银按单价付给顾客
        /// </summary>
        private static object TimesRefund(PosCall call)
        {
            var member = Member(call, call.Str("memberId"));
            var items = call.Body()["itemList"] as JArray ?? [];
            var changes = items.Select(o => (call.Data.timesCountProjects.FirstOrDefault(p => p.No == o.Value<string>("ItemNo"))?.Id, int.TryParse(o.Value<string>("CurrentTimesCount"), out var n) ? n : 0)).ToList();
            return ChangeTimes(call, member, changes, "退次");
        }

        private static MemberConsumeTimesResponse ChangeTimes(PosCall call, Member member, List<(string projectId, int quantity)> changes, string what)
        {
            changes = changes.Where(o => o.quantity > 0).ToList();
            if (changes.Count == 0) throw new PosApiException($"请填写{what}次数");
            foreach (var (projectId, quantity) in changes)
            {
                var item = call.Data.member.timesItems.FirstOrDefault(o => o.memberId == member.Id && o.projectId == projectId);
                if (item == null || item.quantity < quantity)
                {
                    throw new PosApiException($"剩余次数不足：{call.Data.timesCountProjects.FirstOrDefault(p => p.Id == projectId)?.Name}");
                }
            }
            var result = new MemberConsumeTimesResponse { ConsumeDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), MemberId = member.Id, Mobile = member.Mobile, Name = member.Name, ConsumeProjectList = [] };
            foreach (var (projectId, quantity) in changes)
            {
                var item = call.Data.member.timesItems.First(o => o.memberId == member.Id && o.projectId == projectId);
                var project = call.Data.timesCountProjects.FirstOrDefault(p => p.Id == projectId);
                item.quantity -= quantity;
                result.ConsumeProjectList.Add(new MemberTimesConsumeItem { ProjectId = projectId, ProjectNo = project?.No, ProjectName = project?.Name, ConsumeQuantity = quantity, AftQuantity = item.quantity });
            }
            Log(call, call.Str("tradeNo") ?? TradeNo(call, "JC"), result);
            return result;
        }

        #endregion

        #region 礼品卡

        /// <summary>
        /// 卡号或卡面号对应的礼品卡
        /// </summary>
        internal static GiftCard GiftCardOf(PosCall call, string cardNo)
        {
            return call.Data.member.giftCards.FirstOrDefault(o => !string.IsNullOrEmpty(cardNo) && (o.CardNo == cardNo || o.SurfaceNo == cardNo)) ?? throw new PosApiException($"礼品卡不存在：{cardNo}");
        }

        /// <summary>
        /// 礼品卡销售单：单里的卡都要未售，实收要等于各卡建议售价之和；卖出的卡待激活
        /// </summary>
        private static object GiftCardSale(PosCall call)
        {
            var body = call.Body();
            var cards = (body["items"]?.ToObject<List<GiftCard>>() ?? []).Select(o => GiftCardOf(call, o.CardNo)).ToList();
            if (cards.Count == 0) throw new PosApiException("销售单没有礼品卡");
            if (cards.Any(o => o.Status != 0)) throw new PosApiException($"礼品卡已售出：{cards.First(o => o.Status != 0).CardNo}");
            var paid = Dec(call, "paidAmount");
            if (paid != cards.Sum(o => o.AdviceAmount)) throw new PosApiException($"实收金额不对：应收{cards.Sum(o => o.AdviceAmount)}");
            foreach (var card in cards)
            {
                card.Status = 1;
            }
            var upload = new PosUpload { ServerId = call.Data.NewId(), ClientId = call.Str("clientId"), StoreId = call.Terminal.storeId, PosNo = call.Terminal.posNo, Time = DateTime.Now, Body = body };
            call.Data.member.GiftCardSales.Add(upload);
            return new Dictionary<string, object> { ["serverId"] = upload.ServerId, ["tradeNo"] = call.Str("tradeNo") };
        }

        /// <summary>
        /// 礼品卡激活：已售的卡激活后余额为面额
        /// </summary>
        private static object GiftCardActive(PosCall call)
        {
            var card = GiftCardOf(call, call.Str("cardNo"));
            if (card.Status == 0) throw new PosApiException("礼品卡未售出，不能激活");
            if (card.Status == 2) throw new PosApiException("礼品卡已激活");
            card.Status = 2;
            card.TotalAmount = card.FaceAmount;
            card.EndDate = DateTime.Today.AddYears(1).ToString("yyyy-MM-dd");
            return new Dictionary<string, object> { ["cardNo"] = card.CardNo, ["totalAmount"] = card.TotalAmount };
        }

        #endregion

        #region 付费会员

        /// <summary>
        /// 购买付费会员：实收要等于方案售价；到期日从原到期日（未过期时）或今天起加有效天数，赠送积分
        /// </summary>
        private static object PlusOrder(PosCall call)
        {
            var member = Member(call, call.Str("memberId"));
            var scheme = call.Data.member.plusSchemes.FirstOrDefault(o => o.Id == call.Str("plusProgrammeId") && o.DetailId == call.Str("plusDetailId")) ?? throw new PosApiException("付费会员方案不存在");
            if (Dec(call, "paidAmount") != scheme.Price) throw new PosApiException($"实收金额不对：应收{scheme.Price}");
            var start = DateTime.TryParse(member.PlusEndDateStr, out var end) && end > DateTime.Today ? end : DateTime.Today;
            member.PlusEndDateStr = start.AddDays(scheme.EffectiveDay).ToString("yyyy-MM-dd");
            member.Point += scheme.AddPoint;
            var record = new ReportPayFlowRechargePlusData
            {
                TradeNo = call.Str("tradeNo"),
                StoreNo = call.Str("storeNo"),
                MemberName = member.Name,
                Mobile = member.Mobile,
                DetailName = scheme.DetailName,
                PaidAmount = scheme.Price,
                FinishDate = call.Str("finishDate"),
                EndDate = member.PlusEndDateStr,
                WorkerName = call.Str("workerName"),
            };
            call.Data.member.PlusOrders.Add(record);
            return new Dictionary<string, object> { ["tradeNo"] = record.TradeNo, ["plusEndDate"] = member.PlusEndDateStr, ["aftPoint"] = member.Point };
        }

        /// <summary>
        /// 付费会员购买记录：按门店（storeNoSch）、关键字（会员姓名、手机、交易号）与购买日期
        /// </summary>
        private static object PlusRecords(PosCall call)
        {
            var keyword = call.Str("keyword");
            var storeNo = call.Str("storeNoSch");
            var start = DateTime.TryParse(call.Str("startDate"), out var s) ? s : DateTime.MinValue;
            var end = DateTime.TryParse(call.Str("endDate"), out var e) ? e.Date.AddDays(1) : DateTime.MaxValue;
            // 到期天数：只要此天数内到期的
            var expire = int.TryParse(call.Str("validiteDays"), out var days) ? DateTime.Today.AddDays(days + 1) : DateTime.MaxValue;
            var rows = call.Data.member.PlusOrders.Where(o => (!DateTime.TryParse(o.EndDate, out var endDate) || endDate < expire) &&
                (string.IsNullOrEmpty(storeNo) || call.Data.stores.Any(st => (st.Id == storeNo || st.Code == storeNo) && st.Code == o.StoreNo))
                && (string.IsNullOrEmpty(keyword) || o.MemberName == keyword || o.Mobile == keyword || o.TradeNo == keyword)
                && DateTime.TryParse(o.FinishDate, out var date) && date >= start && date < end).Reverse().ToList();
            return Paged(call, rows);
        }

        #endregion
    }
}
