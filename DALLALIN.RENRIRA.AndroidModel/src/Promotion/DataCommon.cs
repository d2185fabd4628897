/*
 * Static helpers for promotion calculation, with no shared state. FormatText tidies whitespace in
 * description text. The two Generate methods build text from a (quantity, PromotionEntity) tuple
 * using the ticket title. SpuMapping totals the order quantity that counts toward one product
 * rule.
 */
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 促销计算的公共方法
    /// </summary>
    public static class DataCommon
    {
        /// <summary>
        /// 促销说明文字：去掉首尾空白，连续空白合并为一个空格
        /// </summary>
        public static string FormatText(string text)
        {
            // Null, empty or whitespace-only text returns an empty string, never null.
            if (string.IsNullOrWhiteSpace(text))
            {
                return string.Empty;
            }
            // Example: "  buy\t 2\n get 1 " becomes "buy 2 get 1".
            return System.Text.RegularExpressions.Regex.Replace(text.Trim(), @"\s+", " ");
        }

        /// <summary>
        /// 分摊规则的促销说明，如：组合特价<单据标题>击中10
        /// </summary>
        public static string GeneratePromotionText(Tuple<decimal, PromotionEntity> split)
        {
            var ticket = split?.Item2?.Ticket;
            // Null parts print as blanks, so title "Combo" with 10 gives "Combo击中10".
            return $"{ticket?.Title}击中{split?.Item1}";
        }

        /// <summary>
        /// 分摊规则的促销原因：促销单据标题
        /// </summary>
        public static string GenerateOrderPromotionReason(Tuple<decimal, PromotionEntity> split)
        {
            return split?.Item2?.Ticket?.Title ?? string.Empty;
        }

        /// <summary>
        /// 规则对应规格在订单中的数量：只算与当前规则同一商品（SPU）的规格，排除黑名单，有白名单时只算白名单
        /// </summary>
        public static decimal SpuMapping(List<string> blackSpecIds, List<string> whiteSpecIds, PromotionProduct rule, PromotionProduct current, List<OrderItem> items)
        {
            // A rule from a different product than the current one contributes 0.
            if (rule == null || current == null || items == null || rule.ProductId != current.ProductId)
            {
                return 0;
            }
            // A null or empty white list adds no restriction. Example: with white list [A] and
            // rule spec B, nothing matches and the sum is 0.
            return items.Where(x => x.SpecId == rule.SpecId
                    && (blackSpecIds == null || !blackSpecIds.Contains(x.SpecId))
                    && (whiteSpecIds == null || whiteSpecIds.Count == 0 || whiteSpecIds.Contains(x.SpecId)))
                .Sum(x => x.Quantity);
        }

        /// <summary>
        /// 是否为null
        /// </summary>
        public static bool IsNull(object obj)
        {
            return obj == null;
        }
    }
}
