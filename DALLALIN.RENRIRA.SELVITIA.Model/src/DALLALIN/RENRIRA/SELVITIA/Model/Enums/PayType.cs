/*
 * Numbers payment methods and tags each with a Mark description and a Sign code string. For
 * members 1 to 16 and 9999 the Sign is the number padded to two digits, while members 101 to 112
 * use new numbers that mostly reuse those codes, so one Sign can belong to several values. Looking
 * up a member by Sign or description therefore needs a rule for picking among matches.
 */
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Model.Enums
{
    /// <summary>
    /// 支付类型
    /// 可能会出新的支付方式，要保证兼容
    /// 支付类型定义
    /// </summary>
    public enum PayType
    {
        /// <summary>
        /// 现金
        /// </summary>
        [Mark(Description = "人民币", Sign = "01")]
        CASH = 1,

        /// <summary>
        /// 储值卡
        /// </summary>
        [Mark(Description = "储值卡", Sign = "02")]
        CARD = 2,

        /// <summary>
        /// 银行卡
        /// </summary>
        [Mark(Description = "银行卡", Sign = "03")]
        BANDCARD = 3,

        /// <summary>
        /// 支付宝
        /// </summary>
        [Mark(Description = "支付宝", Sign = "04")]
        ALIPAY = 4,

        /// <summary>
        /// 微信
        /// </summary>
        [Mark(Description = "微信", Sign = "05")]
        WECHAT = 5,

        /// <summary>
        /// 代金券
        /// </summary>
        [Mark(Description = "代金券", Sign = "07")]
        COUPON = 7,

        /// <summary>
        /// 积分抵现
        /// </summary>
        [Mark(Description = "积分支付", Sign = "08")]
        POINTPAY = 8,

        /// <summary>
        /// 银联云闪付
        /// </summary>
        [Mark(Description = "银联云闪付", Sign = "09")]
        BANDSCAN = 9,

        /// <summary>
        /// 礼品卡
        /// </summary>
        [Mark(Description = "礼品卡", Sign = "10")]
        GIFTCARD = 10,

        /// <summary>
        /// 会员零钱
        /// </summary>
        [Mark(Description = "会员零钱", Sign = "11")]
        SMALL = 11,

        /// <summary>
        /// 数字人民币
        /// </summary>
        [Mark(Description = "数字人民币", Sign = "12")]
        ECASH = 12,

        /// <summary>
        /// 翼支付
        /// </summary>
        [Mark(Description = "翼支付", Sign = "13")]
        YIPAY = 13,

        /// <summary>
        /// 终端支付
        /// </summary>
        [Mark(Description = "终端支付", Sign = "14")]
        TERMINALPAY = 14,

        /// <summary>
        /// 美团外卖
        /// </summary>
        [Mark(Description = "美团外卖", Sign = "15")]
        MEITUANTAKEOUT = 15,

        /// <summary>
        /// 抖音团购券
        /// </summary>
        [Mark(Description = "抖音券", Sign = "16")]
        DOUYINCOUPON = 16,

        /// <summary>
        /// 扫码支付
        /// </summary>
        [Mark(Description = "扫码支付", Sign = "9999")]
        SCANPAY = 9999,

        /// <summary>
        /// Money and Cash repeat CASH's Sign 01 under values 101 and 102; Cash differs from CASH
        /// only in letter case, so only a case-sensitive name parse tells them apart.
        /// </summary>
        [Mark(Description = "现金", Sign = "01")]
        Money = 101,
        [Mark(Description = "现金", Sign = "01")]
        Cash = 102,
        /// <summary>
        /// Bank and BankCard both carry Sign 03 like BANDCARD, giving three values for one code.
        /// </summary>
        [Mark(Description = "银行卡", Sign = "03")]
        Bank = 103,
        [Mark(Description = "银行卡", Sign = "03")]
        BankCard = 104,
        [Mark(Description = "支付宝", Sign = "04")]
        Alipay = 105,
        [Mark(Description = "微信", Sign = "05")]
        WxPay = 106,
        /// <summary>
        /// Transfer (Sign 06), WechatMini (17) and JWallet (18) use codes that no member below 101
        /// has.
        /// </summary>
        [Mark(Description = "转账", Sign = "06")]
        Transfer = 107,
        [Mark(Description = "微信小程序", Sign = "17")]
        WechatMini = 108,
        [Mark(Description = "钱包支付", Sign = "18")]
        JWallet = 109,
        /// <summary>
        /// ScanPay is value 110 but carries the same Sign 9999 as SCANPAY, so code comparing values
        /// sees two distinct methods while code comparing Signs sees one.
        /// </summary>
        [Mark(Description = "扫码支付", Sign = "9999")]
        ScanPay = 110,
        /// <summary>
        /// 线上支付，与Other同一个编号：收银台选中Other即发起线上支付
        /// </summary>
        [Mark(Description = "线上支付", Sign = "99")]
        Online = 111,
        /// <summary>
        /// 线上支付方式合并显示的支付方式
        /// </summary>
        [Mark(Description = "扫码支付", Sign = "99")]
        Other = 112,

    }
}
