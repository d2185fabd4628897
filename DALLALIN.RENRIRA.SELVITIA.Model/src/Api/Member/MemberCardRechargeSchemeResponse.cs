using System;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member
{
    /// <summary>
    /// 会员充值方案响应结果
    /// </summary>
    public class MemberCardRechargeSchemeResponse
    {
        /// <summary>
        /// 编号
        /// </summary>
        public long id { get; set; }

        /// <summary>
        /// 租户编码
        /// </summary>
        public string tenantId { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        public string no { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime startDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime endDate { get; set; }

        /// <summary>
        /// 最小金额
        /// </summary>
        public decimal minAmount { get; set; }

        /// <summary>
        /// 最大金额
        /// </summary>
        public decimal maxAmount { get; set; }

        /// <summary>
        /// 线上充值[ 0:否，1:是 ]
        /// </summary>
        public int onlineFlag { get; set; }

        /// <summary>
        /// 无卡充值[ 0:否，1:是 ]
        /// </summary>
        public int inputFlag { get; set; }

        /// <summary>
        /// POS端信息录入 [ 0:否，1:是 ]
        /// </summary>
        public int inputPcFlag { get; set; }

        /// <summary>
        /// APP端信息录入 [ 0:否，1:是 ]
        /// </summary>
        public int inputAppFlag { get; set; }

        /// <summary>
        /// 标签
        /// </summary>
        public string tags { get; set; }

        /// <summary>
        /// 赠送金额是否返还[ 0:否，1:是 ]
        /// </summary>
        public int giftAmountReturnFlag { get; set; }

        /// <summary>
        /// 折扣返还总月数（赠送金额是否返还 为是时则需维护）
        /// </summary>
        public int returnTotalMonths { get; set; }

        /// <summary>
        /// 返还比率%
        /// </summary>
        public decimal returnRate { get; set; }

        /// <summary>
        /// 赠送金额返还日
        /// </summary>
        public int returnDay { get; set; }

        /// <summary>
        /// 储值后是否赠送优惠券[ 0:否，1:是 ]
        /// </summary>
        public int giftFlag { get; set; }

        /// <summary>
        /// 优惠描述
        /// </summary>
        public string discountDesc { get; set; }

        /// <summary>
        /// 优惠内容
        /// </summary>
        public string discountContent { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// 储值送券详情
        /// </summary>
        public List<MemberCardRechargeSchemeDetailResponse> detailList { get; set; }
    }

    /// <summary>
    /// 会员充值方案送券响应结果
    /// </summary>
    public class MemberCardRechargeSchemeDetailResponse
    {
        /// <summary>
        /// 起始金额（含）
        /// </summary>
        public decimal startAmount { get; set; }

        /// <summary>
        /// 选中赠送金额标志  0：未选中 1：选中 
        /// </summary>
        public int giftAmountFlag { get; set; }

        /// <summary>
        /// 选中赠送积分标志  0：未选中 1：选中 
        /// </summary>
        public int giftPointFlag { get; set; }

        /// <summary>
        /// 选中赠送路引标志  0：未选中 1：选中
        /// </summary>
        public int giftLpFlag { get; set; }

        /// <summary>
        /// 选中赠送优惠券标志  0：未选中 1：选中 
        /// </summary>
        public int giftCouponFlag { get; set; }

        /// <summary>
        /// 赠送金额内容
        /// </summary>
        public decimal giftAmountValue { get; set; }

        /// <summary>
        /// 积分归属  0:成长赠送积分  1:余额积分
        /// </summary>
        public int giftPointType { get; set; }

        /// <summary>
        /// 赠送积分值
        /// </summary>
        public decimal giftPointValue { get; set; }

        /// <summary>
        /// 赠送路引序号
        /// </summary>
        public string lpContent { get; set; }

        /// <summary>
        /// 赠送路引明细
        /// </summary>
        public string lpContentDesc { get; set; }

        /// <summary>
        /// 赠送优惠券序号
        /// </summary>
        public string giftCouponContent { get; set; }

        /// <summary>
        /// 赠送优惠券明细
        /// </summary>
        public string giftCouponDesc { get; set; }

        /// <summary>
        /// 路引张数
        /// </summary>
        public decimal lpNum { get; set; }
    }
}
