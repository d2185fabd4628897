/*
 * Enumerates tag group styles, each tagged with a Mark Sign; Sign numbers follow declaration order
 * rather than member names.
 */
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps
{
    public enum TagType
    {
        [Mark(Sign = "tag-group--style-1")]
        Style1,
        [Mark(Sign = "tag-group--style-2")]
        Style2,
        /// <summary>
        /// Filter maps to the style-3 variant.
        /// </summary>
        [Mark(Sign = "tag-group--style-3")]
        Filter,
        [Mark(Sign = "tag-group--style-4")]
        PartOverlayStyle,
        [Mark(Sign = "tag-group--style-5")]
        PartOverlayMoreStyle,
        [Mark(Sign = "tag-group--style-6")]
        Style6,
    }
}
