/*
 * Defines the stepper's visual styles, each tagged with a Mark Sign, and its value formats, which
 * carry no attribute.
 */
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps
{
    public enum NumberInputType
    {
        [Mark(Sign = "stepper--style-1")]
        Style1,
        [Mark(Sign = "stepper--style-2")]
        Style2,
        [Mark(Sign = "stepper--style-3")]
        Style3
    }

    /// <summary>
    /// Declared order gives Int the default value zero.
    /// </summary>
    public enum NumberInputFormat
    {
        /// <summary>
        /// 整型
        /// </summary>
        Int,

        /// <summary>
        /// 两位小数
        /// </summary>
        Decimal2,

        /// <summary>
        /// 四位小数
        /// </summary>
        Decimal4
    }
}
