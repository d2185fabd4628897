/*
 * Edits an existing member in an overlay page. On first load it fetches the member settings. It
 * renders inputs bound to the Member parameter and to a local password pair. On save it runs
 * CheckData, sets Member.password, and sends the member, card number and tags to
 * MemberService.MemberUpdate, with a success message and a close with true held in the follow-up
 * delegate. The level id arrives through a value callback, while the level number and name come
 * through FillInMemberLevel.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using DALLALIN.RENRIRA.SELVITIA.Business.Services.Member;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;

using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member;

public class MemberUpdateOverlayPage : BaseOverlayComp
{
    [Inject]
    private MemberService MemberService { get; set; } = default!;

    /// <summary>
    /// 会员信息
    /// </summary>
    [Parameter]
    public MemberExtendVModel Member { get; set; } = default!;

    /// <summary>
    /// 会员卡号
    /// </summary>
    [Parameter]
    public string CardNo { get; set; } = default!;

    /// <summary>
    /// 会员标签
    /// </summary>
    [Parameter]
    public List<MemberTagVModel>? Tags { get; set; }

    /// <summary>
    /// Starts as an empty settings object, so CheckData can read its flags even if the load in
    /// OnInitializedAsync does not complete.
    /// </summary>
    private MemberSettingVModel Setting { get; set; } = new MemberSettingVModel();

    /// <summary>
    /// Password and RePassword are page-local inputs, not fields of Member; both start null, so an
    /// untouched pair compares equal in the match check.
    /// </summary>
    private string Password { get; set; } = default!;
    private string RePassword { get; set; } = default!;

    protected override async Task OnInitializedAsync()
    {
        // The loaded settings drive the conditional mobile and name checks in CheckData; the
        // outcome of the wrapped call is stored in IsLoadSuccess.
        IsLoadSuccess = await Invoke(async () =>
        {
            Setting = await MemberService.MemberSetting();

        });

        await base.OnInitializedAsync();
    }

    protected override async Task OnEnter()
    {
        // CheckData runs first inside the wrapped work, so a failing check stops it before the
        // password is set or the update is sent; the second delegate holds the success message and
        // the close with true.
        await InvokeInLoading(async () =>
        {
            CheckData();

            // A typed password is passed through DesUtils.EncryptString before being stored;
            // leaving the box empty sends an empty string rather than any earlier value on Member.
            if (Password.IsNullOrEmpty() == false)
            {
                Member.password = DALLALIN.RENRIRA.SELVITIA.Common.DesUtils.EncryptString(Password);
            }
            else
            {
                Member.password = string.Empty;
            }

            // CardNo and Tags are taken from the parameters as given, not from any input on this
            // page.
            await MemberService.MemberUpdate(Member, CardNo, Tags);
        }, async () =>
        {
            await ShowInfo("会员修改成功");

            await Close(true);
        });
    }

    /// <summary>
    /// Checks run top to bottom, so the first failing one supplies the message. Mobile and name are
    /// enforced only when their setting flag is exactly "1"; level and type are checked every time.
    /// Example: "12345" typed twice passes the match check but fails the six-character rule, while
    /// "123456" with "123465" fails the match check first.
    /// </summary>
    private void CheckData()
    {
        ThrowMsgExIF(Setting.openMemberNoPhone == "1" && Member.mobile.IsNullOrEmpty(), "手机号必填");
        ThrowMsgExIF(Setting.openMemberNoPhone == "1" && Member.mobile.IsMobilePhone() == false, "请输入合法的手机号");
        ThrowMsgExIF(Setting.openMemberNoName == "1" && Member.name.IsNullOrEmpty(), "姓名必填");
        ThrowMsgExIF(Member.memberLevelId <= 0, "请选择会员等级");
        ThrowMsgExIF(Member.memberTypeNo.IsNullOrEmpty(), "请选择会员类型");

        ThrowMsgExIF(Password != RePassword, "两次密码输入不一致，请确认");

        if (Password.IsNullOrEmpty() == false)
        {
            ThrowMsgExIF(Password.Length != 6, "密码长度必须位6位");
        }
    }

    /// <summary>
    /// Handles the level picker's item callback by copying the chosen level's number and name onto
    /// Member; the id is set separately through SelectedValueChanged.
    /// </summary>
    private Task FillInMemberLevel(MemberLevelVModel item)
    {
        Member.memberLevelNo = item.no;
        Member.memberLevelName = item.name;

        return Task.CompletedTask;
    }

    /// <summary>
    /// Builds the page in code: a header nav bar, the content fields and a footer save button.
    /// Sequence numbers restart at 0 inside each child fragment because every RenderFragment fills
    /// its own builder range.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OverlayPageLayoutComp>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(page =>
        {
            page.OpenElement(0, "div");
            page.AddAttribute(1, "class", "b-oa-page");

            page.OpenElement(2, "div");
            page.AddAttribute(3, "class", "b-oa-page__header");
            page.OpenComponent<NavBarComp>(4);
            page.AddComponentParameter(5, "Title", "会员修改");
            // Going back closes with no result, unlike a successful save, which closes with true.
            page.AddComponentParameter(6, "OnGoBack", new Func<Task>(async () => await Close()));
            page.CloseComponent();
            page.CloseElement();

            page.OpenElement(7, "div");
            page.AddAttribute(8, "class", "b-oa-page__content");

            page.OpenComponent<FieldComp>(9);
            page.AddComponentParameter(10, "Label", "会员编号");
            page.AddComponentParameter(11, "Required", true);
            page.AddComponentParameter(12, "ShowArrow", false);
            // The member number is shown in a disabled input with no change handler, so it cannot
            // be edited here.
            page.AddAttribute(13, "ChildContent", (RenderFragment)(field =>
            {
                field.OpenElement(0, "input");
                field.AddAttribute(1, "class", "m-field-input");
                field.AddAttribute(2, "disabled");
                field.AddAttribute(3, "placeholder", "不填会自动生成");
                field.AddAttribute(4, "value", Member.no);
                field.CloseElement();
            }));
            page.CloseComponent();

            page.OpenComponent<FieldComp>(14);
            page.AddComponentParameter(15, "Label", "手机号");
            page.AddComponentParameter(16, "Required", true);
            page.AddComponentParameter(17, "ShowArrow", false);
            page.AddAttribute(18, "ChildContent", BindInput("tel", "请输入手机号", () => Member.mobile, value => Member.mobile = value));
            page.CloseComponent();

            page.OpenComponent<FieldComp>(19);
            page.AddComponentParameter(20, "Label", "会员姓名");
            page.AddComponentParameter(21, "Required", true);
            page.AddComponentParameter(22, "ShowArrow", false);
            page.AddAttribute(23, "ChildContent", BindInput(null, "请输入会员姓名", () => Member.name, value => Member.name = value));
            page.CloseComponent();

            page.OpenComponent<FieldComp>(24);
            page.AddComponentParameter(25, "Label", "会员等级");
            page.AddComponentParameter(26, "Required", true);
            page.AddAttribute(27, "ChildContent", (RenderFragment)(field =>
            {
                field.OpenComponent<FieldSelectMemberLevelComp>(0);
                field.AddComponentParameter(1, "Required", true);
                field.AddComponentParameter(2, "OnChangedItem", new Func<MemberLevelVModel, Task>(FillInMemberLevel));
                field.AddComponentParameter(3, "SelectedValue", Member.memberLevelId);
                // Stores the picked level id on Member; the matching number and name come from
                // FillInMemberLevel.
                field.AddComponentParameter(4, "SelectedValueChanged", EventCallback.Factory.Create<long>(this, (long value) => { Member.memberLevelId = value; }));
                field.CloseComponent();
            }));
            page.CloseComponent();

            page.OpenComponent<FieldComp>(28);
            page.AddComponentParameter(29, "Label", "密码");
            page.AddComponentParameter(30, "ShowArrow", false);
            page.AddAttribute(31, "ChildContent", BindInput("password", "请输入密码", () => Password, value => Password = value));
            page.CloseComponent();

            page.OpenComponent<FieldComp>(32);
            page.AddComponentParameter(33, "Label", "确认密码");
            page.AddComponentParameter(34, "ShowArrow", false);
            page.AddAttribute(35, "ChildContent", BindInput("password", "请输入确认密码", () => RePassword, value => RePassword = value));
            page.CloseComponent();

            // The collapse section receives the same Member and Tags values that OnEnter later
            // passes to MemberUpdate.
            page.OpenComponent<MemberCollapseInfoComp>(36);
            page.AddComponentParameter(37, "Member", Member);
            page.AddComponentParameter(38, "Tags", Tags);
            page.CloseComponent();

            page.CloseElement();

            page.OpenElement(39, "div");
            page.AddAttribute(40, "class", "b-oa-page__footer");
            page.OpenElement(41, "div");
            page.AddAttribute(42, "class", "m-action-bar");
            page.OpenElement(43, "button");
            page.AddAttribute(44, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            // Bound through an EventCallback with this component as receiver, so the page
            // re-renders once OnEnter finishes.
            page.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
            page.AddContent(46, "保存");
            page.CloseElement();
            page.CloseElement();
            page.CloseElement();

            page.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns a fragment for a bound text input: value is formatted from getValue, and onchange
    /// hands the new string to setValue. The type attribute is skipped when null, leaving the
    /// browser default, while sequence 2 stays reserved so the diff keeps stable positions.
    /// SetUpdatesAttributeName marks value as the attribute the change event updates, keeping the
    /// DOM and the property in step.
    /// </summary>
    private RenderFragment BindInput(string? type, string placeholder, Func<string> getValue, Action<string> setValue) => input =>
    {
        input.OpenElement(0, "input");
        input.AddAttribute(1, "class", "m-field-input");
        if (type != null) input.AddAttribute(2, "type", type);
        input.AddAttribute(3, "placeholder", placeholder);
        input.AddAttribute(4, "value", BindConverter.FormatValue(getValue()));
        input.AddAttribute(5, "onchange", EventCallback.Factory.CreateBinder(this, setValue, getValue()));
        input.SetUpdatesAttributeName("value");
        input.CloseElement();
    };
}
