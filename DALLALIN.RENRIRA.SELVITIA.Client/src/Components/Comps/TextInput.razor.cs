/*
 * Lists text input icons, tagged with Mark Description rather than Sign.
 */
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps
{
    public enum TextInputIcon
    {
        [Mark(Description = "")]
        None,
        [Mark(Description = "icon-search")]
        Search,
    }
}
