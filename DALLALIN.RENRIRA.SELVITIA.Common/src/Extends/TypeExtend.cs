/*
 * Enum and type helpers. GetSign reads the value's mark through MarkAttribute, ConvertInt yields
 * the numeric value, and GetTypeModuleName builds a slash path from a type's full name.
 */
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 枚举与类型扩展
    /// </summary>
    public static class TypeExtend
    {
        /// <summary>
        /// 枚举值的Mark标识
        /// </summary>
        public static string GetSign(this Enum e)
        {
            return MarkAttribute.GetSign(e);
        }

        /// <summary>
        /// 枚举值对应的整数值
        /// </summary>
        public static int ConvertInt(this Enum e)
        {
            // Enums with a long or uint underlying value beyond Int32 range throw
            // OverflowException here.
            return Convert.ToInt32(e);
        }

        /// <summary>
        /// 类型在程序集内的模块路径，如 Components/Pages/LoginPage
        /// </summary>
        public static string GetTypeModuleName(this Type type)
        {
            var name = type.FullName;
            var root = type.Assembly.GetName().Name + ".";
            // With assembly App, type App.Pages.LoginPage gives Pages/LoginPage; types outside
            // that prefix keep their whole name, only with slashes.
            if (name.StartsWith(root))
            {
                name = name.Substring(root.Length);
            }
            return name.Replace('.', '/');
        }
    }
}
