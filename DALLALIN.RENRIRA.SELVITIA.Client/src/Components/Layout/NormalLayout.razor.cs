using Microsoft.AspNetCore.Components;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout
{
    [Layout(typeof(BaseLayout))]
    public partial class NormalLayout : LayoutComponentBase
    {

    }
}
