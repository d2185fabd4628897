/*
 * Dialog for picking one member from a list supplied by the caller. Submit passes the pick to
 * SelectMemberChanged and closes with Yes.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member.Components;
public partial class SelectMemberDialogComp : BaseDialog<DialogResult>
{
    // 添加参数
    [Parameter, EditorRequired]
    public List<DALLALIN.RENRIRA.AndroidModel.Member> Members { get; set; } = default!;
    [Parameter]
    public EventCallback<DALLALIN.RENRIRA.AndroidModel.Member> SelectMemberChanged { get; set; }

    private DALLALIN.RENRIRA.AndroidModel.Member? selectedMember;

    /// <summary>
    /// 选好会员：交给调用方，关闭
    /// </summary>
    public override async Task Submit()
    {
        // With nothing chosen, Submit does nothing and the dialog stays open.
        if (selectedMember == null)
        {
            return;
        }
        // Awaited first, so the caller handles the member before Close runs.
        await SelectMemberChanged.InvokeAsync(selectedMember);
        await Close(DialogResult.Yes);
    }
}
