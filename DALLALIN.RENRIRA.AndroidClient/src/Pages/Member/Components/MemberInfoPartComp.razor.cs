/*
 * Code-behind for five member info display parts, each taking the same Member and Card parameters.
 * Parts 2 and 3 also take a style string. Parts 1 and 4 derive from ComponentBase and the rest
 * from BaseComponent. Parts 3 and 4 add an identical MemberTypeName property that turns the
 * member's type number into a name through MemberData.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using Microsoft.JSInterop;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member.Components;
public partial class MemberInfoPartComp_1 : ComponentBase
{
    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.Member? Member { get; set; }
    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.MemberCard? Card { get; set; }
}

public partial class MemberInfoPartComp_2 : BaseComponent
{
    [Parameter]
    public string? style { get; set; }

    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.Member? Member { get; set; }
    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.MemberCard? Card { get; set; }
}

public partial class MemberInfoPartComp_3 : BaseComponent
{
    [Parameter]
    public string? style { get; set; }

    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.Member? Member { get; set; }
    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.MemberCard? Card { get; set; }

    /// <summary>
    /// Null when no member is set or its MemberType is null or empty, so MemberData is only asked
    /// about a real type number.
    /// </summary>
    private string? MemberTypeName
    {
        get
        {
            if (this.Member is null || string.IsNullOrEmpty(this.Member.MemberType))
            {
                return null;
            }
            return MemberData.GetMemberTypeNameByNo(this.Member.MemberType!)!;
        }
    }
}

public partial class MemberInfoPartComp_4 : ComponentBase
{
    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.Member? Member { get; set; }
    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.MemberCard? Card { get; set; }

    /// <summary>
    /// Same rule as in MemberInfoPartComp_3: null without a member or a type number, otherwise the
    /// MemberData lookup.
    /// </summary>
    private string? MemberTypeName
    {
        get
        {
            if (this.Member is null || string.IsNullOrEmpty(this.Member.MemberType))
            {
                return null;
            }
            return MemberData.GetMemberTypeNameByNo(this.Member.MemberType!)!;
        }
    }
}

public partial class MemberInfoPartComp_5 : BaseComponent
{
    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.Member? Member { get; set; }
    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.MemberCard? Card { get; set; }
}
