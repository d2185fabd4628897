/*
 * Popup for editing a remark, which trims each input change to MaxLength and re-renders; pressing
 * enter closes it and returns the current remark.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.Popup
{
    public partial class RemarkPopup : BaseOverlayComp
    {
        [Parameter] public string Remark { get; set; }

        [Parameter] public int MaxLength { get; set; } = 100;

        protected override async Task OnEnter()
        {
            await Close(Remark);
        }

        private Task UpdateInput(ChangeEventArgs e)
        {
            Remark = e.Value.ToString();
            if (!Remark.IsNullOrEmpty())
            {
                // Math.Min keeps the slice in range for short text; with MaxLength 100, a
                // 150-character entry keeps its first 100.
                int maxLength = Math.Min(Remark.Length, MaxLength);
                Remark = Remark[..maxLength];
            }

            StateHasChanged();
            return Task.CompletedTask;
        }
    }
}
