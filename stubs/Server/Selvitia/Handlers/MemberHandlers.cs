// Stand-in for the backend that can't be had: the SELVITIA member calls (002 MemberApi). Members, their cards,
// tags, balances and points live in SelvitiaData; a card's status decides what later calls may do (only a normal
// card is recharged, exchanged or refunded). Passwords arrive DES-encrypted (004 DesUtils) and are kept and
// compared in that form; the seed member's password is 123456.
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.Server.Selvitia.Handlers
{
    public static class MemberHandlers
    {
        private static readonly int Normal = (int)MemberCardStatus.Normal;

        public static void Register(SelvitiaBackend backend)
        {
            backend.Register("member.setting", call => call.Data.memberSetting);
            backend.Register("member.query", Query);
            backend.Register("full.member.get.by.member.id", GetByMemberId);
            backend.Register("full.member.get.by.mobile", GetByMobile);
            backend.Register("card.list.by.member.id", call => Cards(call, Member(call, (long)call.Body()["memberId"])));
            backend.Register("member.open", Open);
            backend.Register("member.open.newcard", OpenNewCard);
            backend.Register("member.update", Update);
            backend.Register("member.card.manage", Manage);
            backend.Register("member.card.exchange", Exchange);
            backend.Register("member.card.refund.info.get", call => RefundInfo(call, CardById(call, (long)call.Body()["cardId"])));
            backend.Register("member.card.refund", Refund);
            backend.Register("member.update.password", UpdatePassword);
            backend.Register("member.point.adjust", PointAdjust);
            backend.Register("member.card.recharge.scheme.query", SchemeQuery);
            backend.Register("member.card.recharge", call => Recharge(call, call.Body<MemberCardRechargeRequest>()));
        }

        #region 查询

        /// <summary>
        /// 会员查询：关键字与会员编号、手机号、卡号（卡面号）相同，或（设置允许时）姓名包含关键字
        /// </summary>
        private static object Query(ApiCall call)
        {
            var req = call.Body<MemberQueryRequest>();
            var keyword = (req.keyword ?? string.Empty).Trim();
            var byName = call.Data.memberSetting.queryMemberFromName == "1";
            var rows = call.Data.members.Where(o => o.deleteFlag == 0 && keyword.Length > 0 && (o.no == keyword || o.mobile == keyword
                || (byName && (o.name ?? string.Empty).Contains(keyword))
                || call.Data.memberCards.Any(c => c.memberId == o.id && (c.cardNo == keyword || c.cardFaceNo == keyword))));
            return Page(rows.OrderBy(o => o.id).Select(o => Extend(call, o)), req);
        }

        private static object GetByMemberId(ApiCall call)
        {
            var body = call.Body();
            return Full(call, Member(call, (long)body["memberId"]), (long?)body["cardId"] ?? 0);
        }

        /// <summary>
        /// 按手机号取会员；没有该手机号的会员时答 null
        /// </summary>
        private static object GetByMobile(ApiCall call)
        {
            var mobile = (string)call.Body()["mobile"];
            var member = call.Data.members.FirstOrDefault(o => o.deleteFlag == 0 && !string.IsNullOrEmpty(mobile) && o.mobile == mobile);
            return member == null ? null : Full(call, member);
        }

        #endregion

        #region 开户/开卡/修改

        private class OpenRequest
        {
            public MemberVModel member { get; set; }
            public MemberCardVModel card { get; set; }
            public List<MemberTagVModel> tags { get; set; }
        }

        /// <summary>
        /// 开户：新会员与第一张卡（会员编号、卡号为空时由服务端生成）
        /// </summary>
        private static object Open(ApiCall call)
        {
            var req = call.Body<OpenRequest>();
            var data = call.Data;
            var member = req.member ?? throw new ApiException("会员不能为空");
            var card = req.card ?? throw new ApiException("会员卡不能为空");
            if (!string.IsNullOrEmpty(member.mobile) && data.members.Any(o => o.deleteFlag == 0 && o.mobile == member.mobile))
            {
                throw new ApiException($"手机号[{member.mobile}]已是会员");
            }
            if (!string.IsNullOrEmpty(member.no) && data.members.Any(o => o.no == member.no))
            {
                throw new ApiException($"会员编号[{member.no}]已存在");
            }
            if (!data.memberTypes.Any(o => o.no == member.memberTypeNo && o.deleteFlag == 0))
            {
                throw new ApiException("会员类型不存在");
            }
            var level = data.memberLevels.FirstOrDefault(o => o.id == member.memberLevelId && o.deleteFlag == 0) ?? throw new ApiException("会员等级不存在");

            member.id = data.NewId();
            member.tenantId = data.tenant.id;
            member.no = string.IsNullOrEmpty(member.no) ? $"M{member.id}" : member.no;
            member.memberLevelNo = level.no;
            member.shopName = data.Store(member.shopId)?.name ?? member.shopName;
            member.joinTime = member.createDate = DateTime.Now;
            member.createUser = member.workerNo;
            member.totalAmount = member.globalAmount = member.giftAmount = member.totalPoint = 0;
            card.memberId = member.id;
            card.mobile = member.mobile;
            card.shopId = member.shopId;
            card.shopNo = member.shopNo;
            card.workerNo = member.workerNo;
            NewCard(call, member, card);
            data.members.Add(member);
            SetTags(call, member.id, req.tags);
            return Full(call, member, card.id);
        }

        /// <summary>
        /// 开卡：给已有会员开一张其尚未持有的卡类型的卡；会员还没有密码时卡密码即成为会员密码
        /// </summary>
        private static object OpenNewCard(ApiCall call)
        {
            var card = call.Body<MemberCardVModel>();
            var member = Member(call, card.memberId);
            if (Cards(call, member).Any(o => o.cardTypeId == card.cardTypeId))
            {
                throw new ApiException("该会员已有此类型的会员卡");
            }
            if (string.IsNullOrEmpty(member.password))
            {
                member.password = card.cardPwd;
            }
            card.mobile = member.mobile;
            NewCard(call, member, card);
            return Full(call, member, card.id);
        }

        /// <summary>
        /// Checks the card type and card number, fills in the rest and keeps the card.
        /// </summary>
        private static void NewCard(ApiCall call, MemberVModel member, MemberCardVModel card)
        {
            var data = call.Data;
            var type = data.memberCardTypes.FirstOrDefault(o => o.id == card.cardTypeId && o.deleteFlag == 0 && o.enable == 1) ?? throw new ApiException("卡类型不存在或已停用");
            if (!string.IsNullOrEmpty(card.cardNo) && data.memberCards.Any(o => o.cardNo == card.cardNo))
            {
                throw new ApiException($"会员卡号[{card.cardNo}]已存在");
            }
            if (string.IsNullOrEmpty(card.cardNo))
            {
                var last = data.memberCards.Select(o => long.TryParse(o.cardNo, out var no) ? no : 0).DefaultIfEmpty(80000000).Max();
                card.cardNo = (last + 1).ToString();
            }
            card.id = data.NewId();
            card.tenantId = data.tenant.id;
            card.cardTypeNo = type.no;
            card.cardPwd = null;
            card.status = Normal;
            card.shopName = data.Store(card.shopId)?.name ?? card.shopName;
            card.validDate = new DateTime(2099, 12, 31, 23, 59, 59);
            card.createDate = DateTime.Now;
            card.createUser = card.workerNo;
            card.totalAmount = card.globalAmount = card.giftAmount = 0;
            data.memberCards.Add(card);
            if (string.IsNullOrEmpty(member.cardNo))
            {
                member.cardNo = card.cardNo;
            }
            Sum(call, member);
        }

        private class UpdateRequest
        {
            public MemberVModel member { get; set; }
            public string cardNo { get; set; }
            public List<MemberTagVModel> tags { get; set; }
        }

        /// <summary>
        /// 修改会员资料与标签；密码为空时不改密码
        /// </summary>
        private static object Update(ApiCall call)
        {
            var req = call.Body<UpdateRequest>();
            var from = req.member ?? throw new ApiException("会员不能为空");
            var member = Member(call, from.id);
            if (!string.IsNullOrEmpty(from.mobile) && call.Data.members.Any(o => o.id != member.id && o.deleteFlag == 0 && o.mobile == from.mobile))
            {
                throw new ApiException($"手机号[{from.mobile}]已是会员");
            }
            var level = call.Data.memberLevels.FirstOrDefault(o => o.id == from.memberLevelId) ?? throw new ApiException("会员等级不存在");
            member.name = from.name;
            member.sex = from.sex;
            member.mobile = from.mobile;
            member.birthday = from.birthday;
            member.isSolar = from.isSolar;
            member.email = from.email;
            member.address = from.address;
            member.memberTypeNo = from.memberTypeNo;
            member.memberLevelId = level.id;
            member.memberLevelNo = level.no;
            member.refWorkerId = from.refWorkerId;
            member.salesClerk = from.salesClerk;
            member.description = from.description;
            if (!string.IsNullOrEmpty(from.password))
            {
                member.password = from.password;
            }
            member.modifyDate = DateTime.Now;
            foreach (var card in call.Data.memberCards.Where(o => o.memberId == member.id))
            {
                card.mobile = member.mobile;
            }
            SetTags(call, member.id, req.tags);
            return null;
        }

        private static void SetTags(ApiCall call, long memberId, List<MemberTagVModel> tags)
        {
            call.Data.memberTagLinks.RemoveAll(o => o.memberId == memberId);
            call.Data.memberTagLinks.AddRange((tags ?? []).Select(o => o.id).Distinct()
                .Where(id => call.Data.memberTags.Any(t => t.id == id))
                .Select(id => new SeedMemberTagLink { memberId = memberId, tagId = id }));
        }

        #endregion

        #region 卡管理/换卡/退卡/密码/积分

        /// <summary>
        /// 卡管理：挂失、冻结只对正常卡；解挂只对挂失卡；解冻只对冻结卡
        /// </summary>
        private static object Manage(ApiCall call)
        {
            var req = call.Body<MemberCardManageReqeust>();
            var card = CardByNo(call, req.cardNo);
            CheckPassword(call, card, req.cardPwd);
            var (from, to) = (CardManageType)req.sign switch
            {
                CardManageType.挂失 => (MemberCardStatus.Normal, MemberCardStatus.Loss),
                CardManageType.解挂 => (MemberCardStatus.Loss, MemberCardStatus.Normal),
                CardManageType.冻结 => (MemberCardStatus.Normal, MemberCardStatus.Frozen),
                CardManageType.解冻 => (MemberCardStatus.Frozen, MemberCardStatus.Normal),
                _ => throw new ApiException("未知卡管理类型"),
            };
            if (card.status != (int)from)
            {
                throw new ApiException($"会员卡{StatusName(card)}，不能{MarkAttribute.GetDescription((CardManageType)req.sign).Replace("会员卡", string.Empty)}");
            }
            card.status = (int)to;
            card.modifyDate = DateTime.Now;
            return null;
        }

        /// <summary>
        /// 换卡：余额随卡号转到新卡号上
        /// </summary>
        private static object Exchange(ApiCall call)
        {
            var req = call.Body<MemberCardExchangeRequest>();
            var card = CardByNo(call, req.cardNo);
            NeedNormal(card, "换卡");
            CheckPassword(call, card, req.password);
            if (string.IsNullOrWhiteSpace(req.newCardNo))
            {
                throw new ApiException("请输入新卡号");
            }
            if (call.Data.memberCards.Any(o => o.cardNo == req.newCardNo || o.cardFaceNo == req.newCardNo))
            {
                throw new ApiException($"会员卡号[{req.newCardNo}]已存在");
            }
            var member = Member(call, card.memberId);
            if (member.cardNo == card.cardNo)
            {
                member.cardNo = req.newCardNo;
            }
            card.oldCardNo = card.cardNo;
            card.cardNo = req.newCardNo;
            card.cardFaceNo = null;
            card.modifyDate = DateTime.Now;
            return ExtendCard(call, card);
        }

        /// <summary>
        /// 退卡信息：可退本金（不含赠送），按卡类型的退卡扣费（1 按比例%，2 固定金额）扣减
        /// </summary>
        private static MemberCardRefundInfoResponse RefundInfo(ApiCall call, MemberCardVModel card)
        {
            var type = call.Data.memberCardTypes.FirstOrDefault(o => o.id == card.cardTypeId) ?? throw new ApiException("卡类型不存在");
            var deduction = type.cancelDebitType switch
            {
                1 => Math.Round(card.globalAmount * type.cancelDebitValue / 100, 2),
                2 => type.cancelDebitValue,
                _ => 0m,
            };
            deduction = Math.Min(deduction, card.globalAmount);
            return new MemberCardRefundInfoResponse
            {
                isCancel = type.isCancel,
                debitType = type.cancelDebitType,
                debitValue = type.cancelDebitValue,
                globalAmount = card.globalAmount,
                deductionAmount = deduction,
                refundAmount = card.globalAmount - deduction,
            };
        }

        /// <summary>
        /// 退卡：退还本金（扣除退卡费），卡余额清零并销户
        /// </summary>
        private static object Refund(ApiCall call)
        {
            var req = call.Body<MemberCardRefundRequest>();
            var card = CardByNo(call, req.cardNo);
            NeedNormal(card, "退卡");
            CheckPassword(call, card, req.password);
            var info = RefundInfo(call, card);
            if (info.isCancel != 1)
            {
                throw new ApiException("该卡不可退");
            }
            var result = new MemberCardRefundResponse
            {
                subjectId = $"TK{DateTime.Now:yyyyMMddHHmmss}{card.id}",
                totalAmount = card.totalAmount,
                globalAmount = card.globalAmount,
                deductitonFee = info.deductionAmount,
                refundAmount = info.refundAmount,
            };
            card.totalAmount = card.globalAmount = card.giftAmount = 0;
            card.status = (int)MemberCardStatus.Closed;
            card.modifyDate = DateTime.Now;
            var member = Member(call, card.memberId);
            if (member.cardNo == card.cardNo)
            {
                member.cardNo = Cards(call, member).FirstOrDefault()?.cardNo;
            }
            Sum(call, member);
            return result;
        }

        private static object UpdatePassword(ApiCall call)
        {
            var body = call.Body();
            var member = Member(call, (long)body["memberId"]);
            var newPassword = (string)body["newPassword"];
            if (!string.IsNullOrEmpty(member.password) && member.password != (string)body["oldPassword"])
            {
                throw new ApiException("原密码错误");
            }
            if (string.IsNullOrEmpty(newPassword))
            {
                throw new ApiException("新密码不能为空");
            }
            member.password = newPassword;
            member.modifyDate = DateTime.Now;
            return null;
        }

        /// <summary>
        /// 积分调整：增加、扣减（不能扣成负数）、清零
        /// </summary>
        private static object PointAdjust(ApiCall call)
        {
            var req = call.Body<MemberPointAdjustRequest>();
            var member = Member(call, req.MemberId);
            if (req.Point < 0 || (req.Type != (int)MemberPointAdjustType.Set && req.Point == 0))
            {
                throw new ApiException("调整积分不能为空或0");
            }
            switch ((MemberPointAdjustType)req.Type)
            {
                case MemberPointAdjustType.Add:
                    member.totalPoint += req.Point;
                    member.grandTotalPoint += req.Point;
                    break;
                case MemberPointAdjustType.Reduce:
                    if (req.Point > member.totalPoint)
                    {
                        throw new ApiException($"剩余积分不足 扣减[{req.Point}]，当前剩余[{member.totalPoint}]");
                    }
                    member.totalPoint -= req.Point;
                    member.usedPoint += req.Point;
                    break;
                case MemberPointAdjustType.Set:
                    member.usedPoint += member.totalPoint;
                    member.totalPoint = 0;
                    break;
                default:
                    throw new ApiException("未知积分调整类型");
            }
            member.modifyDate = DateTime.Now;
            return new MemberPointAdjustResponse { totalPoint = member.totalPoint, orderNo = $"JF{DateTime.Now:yyyyMMddHHmmss}{call.Data.NewId()}" };
        }

        #endregion

        #region 充值

        /// <summary>
        /// 充值方案：当前有效、可在 APP 使用的第一个方案；没有时答 null
        /// </summary>
        private static object SchemeQuery(ApiCall call)
        {
            CardByNo(call, (string)call.Body()["cardNo"]);
            var now = DateTime.Now;
            return call.Data.memberRechargeSchemes.FirstOrDefault(o => o.inputAppFlag == 1 && o.startDate <= now && now <= o.endDate);
        }

        /// <summary>
        /// 会员卡充值（现金等直接收款，或在线支付成功后由 update.online.pay.status 发起）。只有正常状态、可储值的卡能充值；
        /// 按方案充值时赠送金额与积分按方案档位计算，自定义充值时按请求的赠送。同一交易号只充一次。
        /// Amounts in the request are in fen (points in hundredths).
        /// </summary>
        internal static MemberFullVModel Recharge(ApiCall call, MemberCardRechargeRequest req)
        {
            var data = call.Data;
            var card = CardByNo(call, req.cardNo);
            NeedNormal(card, "充值");
            var type = data.memberCardTypes.FirstOrDefault(o => o.id == card.cardTypeId);
            if (type?.isStoredValue != 1)
            {
                throw new ApiException("该卡类型不能储值");
            }
            if (req.rechargeAmount <= 0)
            {
                throw new ApiException("充值金额必须大于0");
            }
            if (!string.IsNullOrEmpty(req.tradeNo) && data.memberRecharges.Any(o => o.tradeNo == req.tradeNo))
            {
                throw new ApiException($"交易[{req.tradeNo}]已充值");
            }
            var amount = req.rechargeAmount / 100m;
            var gift = req.giftAmount / 100m;
            var point = req.giftPoint / 100m;
            if (req.freeFlag != 1)
            {
                var scheme = data.memberRechargeSchemes.FirstOrDefault(o => o.id == req.schemeId) ?? throw new ApiException("充值方案不存在");
                var detail = scheme.detailList?.FirstOrDefault(o => o.startAmount == amount) ?? throw new ApiException("充值金额与充值方案不符");
                gift = detail.giftAmountFlag == 1 ? Math.Round(detail.giftAmountValue, 2) : 0;
                point = detail.giftPointFlag != 1 ? 0 : detail.giftPointType switch
                {
                    0 => Math.Round(detail.giftPointValue, 2),
                    1 => Math.Round(detail.startAmount * detail.giftPointValue / 100, 2),
                    _ => 0,
                };
            }
            var member = Member(call, card.memberId);
            var record = new MemberCardRechargeResponse
            {
                status = 1,
                voucherNo = $"CZ{DateTime.Now:yyyyMMddHHmmss}{data.NewId()}",
                tradeNo = req.tradeNo,
                cardNo = card.cardNo,
                mobile = card.mobile,
                name = member.name,
                preAmount = (int)(card.totalAmount * 100),
                rechargeAmount = req.rechargeAmount,
                giftAmount = (int)(gift * 100),
                prePoint = (int)(member.totalPoint * 100),
                giftPoint = (int)(point * 100),
                rechargeDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                rechargeType = req.freeFlag,
            };
            card.globalAmount += amount;
            card.giftAmount += gift;
            card.totalAmount += amount + gift;
            card.rechargeAmount += amount;
            card.rechargeGiftAmount += gift;
            card.rechargeCount++;
            member.rechargeAmount += amount;
            member.rechargeGiftAmount += gift;
            member.rechargeCount++;
            member.rechargePoint += point;
            member.totalPoint += point;
            member.grandTotalPoint += point;
            Sum(call, member);
            record.aftAmount = (int)(card.totalAmount * 100);
            record.aftPoint = (int)(member.totalPoint * 100);
            data.memberRecharges.Add(record);
            return Full(call, member, card.id);
        }

        #endregion

        #region 通用

        private static MemberVModel Member(ApiCall call, long id)
        {
            call.NeedSession();
            return call.Data.members.FirstOrDefault(o => o.id == id && o.deleteFlag == 0) ?? throw new ApiException("会员不存在");
        }

        private static MemberCardVModel CardByNo(ApiCall call, string cardNo)
        {
            call.NeedSession();
            return call.Data.memberCards.FirstOrDefault(o => !string.IsNullOrEmpty(cardNo) && o.cardNo == cardNo) ?? throw new ApiException("会员卡不存在");
        }

        private static MemberCardVModel CardById(ApiCall call, long id)
        {
            call.NeedSession();
            return call.Data.memberCards.FirstOrDefault(o => o.id == id) ?? throw new ApiException("会员卡不存在");
        }

        private static string StatusName(MemberCardVModel card) => MarkAttribute.GetDescription((MemberCardStatus)card.status);

        private static void NeedNormal(MemberCardVModel card, string action)
        {
            if (card.status != Normal)
            {
                throw new ApiException($"会员卡{StatusName(card)}，不能{action}");
            }
        }

        /// <summary>
        /// A member who has a password must give it (DES form) for the card's wallet.
        /// </summary>
        private static void CheckPassword(ApiCall call, MemberCardVModel card, string password)
        {
            var member = Member(call, card.memberId);
            if (!string.IsNullOrEmpty(member.password) && member.password != password)
            {
                throw new ApiException(string.IsNullOrEmpty(password) ? "请输入密码" : "密码错误");
            }
        }

        /// <summary>
        /// The member's cards that are not closed.
        /// </summary>
        private static List<MemberCardExtendVModel> Cards(ApiCall call, MemberVModel member) =>
            call.Data.memberCards.Where(o => o.memberId == member.id && o.status != (int)MemberCardStatus.Closed)
                .OrderBy(o => o.id).Select(o => ExtendCard(call, o)).ToList();

        /// <summary>
        /// The member's balances are the sums of its open cards.
        /// </summary>
        private static void Sum(ApiCall call, MemberVModel member)
        {
            var cards = Cards(call, member);
            member.cardNum = cards.Count;
            member.totalAmount = cards.Sum(o => o.totalAmount);
            member.globalAmount = cards.Sum(o => o.globalAmount);
            member.giftAmount = cards.Sum(o => o.giftAmount);
        }

        /// <summary>
        /// 完整会员：会员、其未销户的卡（cardId 那张在前，否则正常卡在前）、标签
        /// </summary>
        internal static MemberFullVModel Full(ApiCall call, MemberVModel member, long cardId = 0)
        {
            var cards = Cards(call, member).OrderByDescending(o => o.id == cardId).ThenByDescending(o => o.status == Normal).ToList();
            var tagIds = call.Data.memberTagLinks.Where(o => o.memberId == member.id).Select(o => o.tagId).ToList();
            return new MemberFullVModel
            {
                member = Extend(call, member),
                cards = cards,
                tags = call.Data.memberTags.Where(o => tagIds.Contains(o.id)).ToList(),
            };
        }

        private static MemberExtendVModel Extend(ApiCall call, MemberVModel member)
        {
            var result = Copy<MemberExtendVModel>(member);
            result.memberLevelName = call.Data.memberLevels.FirstOrDefault(o => o.id == member.memberLevelId)?.name;
            return result;
        }

        private static MemberCardExtendVModel ExtendCard(ApiCall call, MemberCardVModel card)
        {
            var result = Copy<MemberCardExtendVModel>(card);
            result.cardTypeName = call.Data.memberCardTypes.FirstOrDefault(o => o.id == card.cardTypeId)?.name;
            return result;
        }

        private static T Copy<T>(object source)
        {
            var plain = JsonSerializer.Create();
            return JObject.FromObject(source, plain).ToObject<T>(plain);
        }

        /// <summary>
        /// One page of rows (pageNumber counted from 1).
        /// </summary>
        internal static PageData<T> Page<T>(IEnumerable<T> rows, BasePageRequest req)
        {
            var all = rows.ToList();
            var size = req.pageSize > 0 ? req.pageSize : 15;
            var number = Math.Max(req.pageNumber, 1);
            return new PageData<T>
            {
                list = all.Skip((number - 1) * size).Take(size).ToList(),
                pageNumber = number,
                pageSize = size,
                totalCount = all.Count,
                pageCount = (all.Count + size - 1) / size,
            };
        }

        #endregion
    }
}

namespace StandIn.Server.Selvitia
{
    /// <summary>
    /// 会员所贴的标签
    /// </summary>
    public class SeedMemberTagLink
    {
        public long memberId { get; set; }
        public long tagId { get; set; }
    }
}
