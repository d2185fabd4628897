/*
 * Enumerates popup positions, each tagged with a Mark Sign string naming its variant.
 */
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout
{
    public enum PositionType
    {
        [Mark(Sign = "popup--top")]
        Top,
        [Mark(Sign = "popup--bottom")]
        Bottom,
    }
}
