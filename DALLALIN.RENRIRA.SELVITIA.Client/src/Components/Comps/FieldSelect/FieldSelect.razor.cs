/*
 * Lists field select variants; only the two style members carry a Mark Sign string.
 */
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect
{
    public enum FieldSelectType
    {
        Form,
        Filter,
        [Mark(Sign = "style-select--style-1")]
        Style1,
        [Mark(Sign = "style-select--style-2")]
        Style2,
    }
}
