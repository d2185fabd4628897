/*
 * Dialog for picking one card of a given member. Submit hands the chosen card to SelectCardChanged
 * and closes with Yes.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member.Components;
public partial class SelectMemberCardDialogComp : BaseDialog<DialogResult>
{
    // 添加参数
    [Parameter, EditorRequired]
    public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; } = default!;
    [Parameter]
    public EventCallback<MemberCard> SelectCardChanged { get; set; }

    private MemberCard? selectedCard;

    /// <summary>
    /// 选好卡：交给调用方，关闭
    /// </summary>
    public override async Task Submit()
    {
        // With no card chosen, Submit returns and the dialog stays open.
        if (selectedCard == null)
        {
            return;
        }
        // The callback is awaited before Close, so the caller has the card by the time the dialog
        // closes.
        await SelectCardChanged.InvokeAsync(selectedCard);
        await Close(DialogResult.Yes);
    }
}
