/*
 * Shows a gift card passed in by its parent, with its numeric status turned into a label.
 */
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using Microsoft.AspNetCore.Components;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member.Components
{
    public  partial class GiftCardInfoComp
    {
        [Parameter]
        public GiftCard Card { get; set; }

        /// <summary>
        /// A null Card, or any status other than 0, 1 or 2, gives an empty label.
        /// </summary>
        private string StatusText => Card?.Status switch { 0 => "未售", 1 => "已售未激活", 2 => "已激活", _ => "" };
    }
}
