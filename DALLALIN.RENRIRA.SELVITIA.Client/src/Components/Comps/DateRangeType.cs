/*
 * Enumerates date range kinds, tagging the single member with a Mark attribute.
 */
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps
{
    public enum DateRangeType
    {
        [Mark(Sign = "")]
        Filter,
    }
}
