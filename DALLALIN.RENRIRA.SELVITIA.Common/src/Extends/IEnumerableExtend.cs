/*
 * Null-tolerant checks on sequences: IsNullOrEmpty and IsEmpty behave the same, HasItes is their
 * negation, and JoinString turns a null list into an empty string.
 */
using System.Collections;

namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 集合扩展
    /// </summary>
    public static class IEnumerableExtend
    {
        /// <summary>
        /// 为null或没有元素
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> list)
        {
            // Any() pulls the first element, so a lazy query is started once by this check and
            // again by any later enumeration.
            return list == null || !list.Any();
        }

        public static bool IsNullOrEmpty(this IEnumerable list)
        {
            return list == null || !list.GetEnumerator().MoveNext();
        }

        /// <summary>
        /// 为null或没有元素
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> list)
        {
            return list == null || !list.Any();
        }

        /// <summary>
        /// 不为null且有元素
        /// </summary>
        public static bool HasItes<T>(this IEnumerable<T> list)
        {
            return list != null && list.Any();
        }

        public static string JoinString<T>(this IEnumerable<T> list, string separator)
        {
            // string.Join writes null elements as empty text, so {1, null, 3} with "," gives
            // "1,,3".
            return list == null ? string.Empty : string.Join(separator, list);
        }
    }
}
