/*
 * Supplies an image source: a set ImgUrl is resolved to an absolute path, and otherwise the
 * fallback ImgDefUrl is used.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps
{
    public partial class ImgComp : BaseComp
    {
        [Parameter]
        public string ImgUrl { get; set; }

        [Parameter]
        public string ImgDefUrl { get; set; }

        [Parameter]
        public string Alt { get; set; }

        public string Src
        {
            get
            {
                // A null or empty ImgUrl falls back to ImgDefUrl, which is returned as given,
                // without path resolution.
                if (ImgUrl.IsNullOrEmpty() == false)
                {
                    return GetAbsolutePath(ImgUrl);
                }
                else
                {
                    return ImgDefUrl;
                }
            }
        }
    }
}
