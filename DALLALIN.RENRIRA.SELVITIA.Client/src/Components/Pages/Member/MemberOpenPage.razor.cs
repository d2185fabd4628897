/*
 * Drives a page for opening a new member account together with its first membership card.
 * OnInitializedAsync loads the member settings and pre-fills Member and Card with defaults: the
 * logged-in store and worker, and the first cached member type, level and card type.
 * BuildRenderTree draws the form, whose inputs write back into the shared Member, Card, Password,
 * RePassword, IsEntryCard and Tags state through the Set* and FillIn* methods. Pressing the footer
 * button runs OnEnter, which validates the form with CheckData, encrypts the password, submits
 * through MemberService.MemberOpen, caches the returned member and moves to the detail page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Member;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;
using Color = MudBlazor.Color;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member
{
    [Layout(typeof(NormalLayout))]
    [Route("/member/open/{mobile?}")]
    public class MemberOpenPage : BasePage
    {
        /// <summary>
        /// Added as a bare attribute on every element this page renders, so page-scoped styles
        /// match those elements.
        /// </summary>
        private const string CssScope = "b-zk3l5nsmnn";

        [Inject]
        private MemberService MemberService { get; set; }

        [Inject]
        private BaseDataService BaseDataService { get; set; }

        /// <summary>
        /// Filled from the optional route segment, so it is null when the route is opened without a
        /// mobile number; it only seeds Member.mobile once, during initialization.
        /// </summary>
        [Parameter]
        public string Mobile { get; set; }

        /// <summary>
        /// Settings must load before anything else, because IsEntryCard and later every Required
        /// flag and CheckData rule read from Setting; until then the default-constructed Setting is
        /// what the first render sees.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // 进全局加载
            IsLoadSuccess = await Invoke(async () =>
            {
                // 会员设置
                Setting = await MemberService.MemberSetting();

                // 是否强制输入会员卡号
                IsEntryCard = Setting.forceMemberCardNo == "1";

                // 传过来的手机号
                Member.mobile = Mobile;
                // Fixed defaults sent with every new member; the store, shop number and worker
                // come from the logged-in user, so BusinessConsts.LoginUser must already be
                // populated when this page opens.
                Member.sex = 1;
                Member.shopId = BusinessConsts.LoginUser.BelongStore.id;
                Member.shopNo = BusinessConsts.LoginUser.BelongStore.code;
                Member.workerNo = BusinessConsts.LoginUser.Worker.no;
                Member.sourceNo = "selvitia_android";
                Member.isSolar = 1;

                // 会员类型
                var defaultMemberType = await BaseDataService.GetFirstMemberTypeCache();
                // If no member type is cached, the type number falls back to an empty string,
                // which CheckData later rejects with its "please choose member type" message.
                Member.memberTypeNo = defaultMemberType?.no ?? string.Empty;

                // 会员等级
                var defaultMemberLevel = await BaseDataService.GetFirstMemberLevelCache();
                // Reuses the same handler the level selector calls, so a null default clears the
                // level fields to 0 and empty, exactly as a cleared selection would.
                await FillInMemberLevel(defaultMemberLevel);

                // 卡类型
                var defaultCardType = await BaseDataService.GetFirstMemberCardTypeCache();
                // Also sets CurCardType, which CheckData needs for its password rule; a null
                // default leaves cardTypeId at 0 and CurCardType null.
                await FillInMemberCardType(defaultCardType);
            }, null, "", "", DialogType.CommonConfirm, null, true, true);
            // Runs after the guarded load, so the base class initialization sees the
            // already-filled state.
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// fullMember is declared outside both delegates because the first one assigns it and the
        /// second one reads it to cache and navigate.
        /// </summary>
        protected override async Task OnEnter()
        {
            // Stays null if the work delegate throws before MemberOpen returns, so the follow-up
            // delegate depends on that call having finished.
            MemberFullVModel fullMember = null;
            // CheckData signals failure by throwing through ThrowMsgExIF, so no request is sent
            // once any rule fails.
            await InvokeInLoading(async () =>
            {
                // 校验数据
                CheckData();

                // 密码DES加密
                if (!Password.IsNullOrEmpty())
                {
                    // Only a non-empty password is encrypted with DesUtils; the stored field never
                    // holds the plain text.
                    Member.password = DesUtils.EncryptString(Password);
                }
                else
                {
                    // An empty or null password is sent as an empty string rather than null.
                    Member.password = string.Empty;
                }

                // Tags are passed separately from Member and are the same list
                // MemberCollapseInfoComp edits.
                fullMember = await MemberService.MemberOpen(Member, Card, Tags);
            }, async () =>
            {
                await ShowInfo("会员开户成功");
                MemberService.SetSelectMemberCardCache(fullMember.member, fullMember.card, fullMember.tags);
                await NavigateTo("member/detail", "");
            }, "", "", DialogType.CommonConfirm, null, true, true, "加载中...");
        }

        /// <summary>
        /// Rules run in order and the first failing one throws its message, so a user sees one
        /// error at a time; the CurCardType null check must come before the password rule, which
        /// dereferences it.
        /// </summary>
        private void CheckData()
        {
            // A card type id of 0 means no type was selected; FillInMemberCardType writes 0 when
            // the selection is null.
            ThrowMsgExIF(Card.cardTypeId <= 0, "请选择卡类型");
            // The card number is only required while the physical-card switch is on, either forced
            // by settings or turned on by the user.
            ThrowMsgExIF(IsEntryCard && Card.cardNo.IsNullOrEmpty(), "会员卡号必填");
            // The phone number is mandatory only when the setting is the string "1"; the
            // numeric-format check on the next rule applies under the same condition, so an
            // optional phone is not format-checked.
            ThrowMsgExIF(Setting.openMemberNoPhone == "1" && Member.mobile.IsNullOrEmpty(), "手机号必填");
            ThrowMsgExIF(Setting.openMemberNoPhone == "1" && !Member.mobile.IsNumber(), "请输入合法的手机号");
            ThrowMsgExIF(Setting.openMemberNoName == "1" && Member.name.IsNullOrEmpty(), "姓名必填");
            ThrowMsgExIF(Member.memberLevelId <= 0, "请选择会员等级");
            ThrowMsgExIF(Member.memberTypeNo.IsNullOrEmpty(), "请选择会员类型");
            // This uses ordinary string inequality, so null and an empty string count as different
            // values, just as two different typed passwords do.
            ThrowMsgExIF(Password != RePassword, "两次密码输入不一致，请确认");
            ThrowMsgExIF(CurCardType == null, "卡类型不能为空");

            // An empty password is allowed unless the setting is "0" and the card type stores
            // value or has a base amount above zero. Example: setting "0", isStoredValue 1,
            // password blank gives "password required"; with isStoredValue 0 and baseAmount 0 a
            // blank password passes.
            if (Password.IsNullOrEmpty())
            {
                ThrowMsgExIF(Setting.openMemberNoPassword == "0" && (CurCardType.isStoredValue == 1 || CurCardType.baseAmount > 0) && Password.IsNullOrEmpty(), "密码必填");
            }
            else
            {
                // A non-empty password must be exactly 6 characters; "12345" or "1234567" both
                // fail here.
                ThrowMsgExIF(Password.Length != 6, "密码长度必须位6位");
            }
        }

        /// <summary>
        /// 卡类型选择
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private Task FillInMemberCardType(MemberCardTypeVModel item)
        {
            // Copies the id, number and name onto the card so the submitted card carries the
            // chosen type; a null item clears them so validation catches the missing selection.
            if (item != null)
            {
                Card.cardTypeId = item.id;
                Card.cardTypeNo = item.no;
                Card.cardTypeName = item.name;
            }
            else
            {
                Card.cardTypeId = 0;
                Card.cardTypeNo = string.Empty;
                Card.cardTypeName = string.Empty;
            }

            // Kept even when null, because CheckData reads isStoredValue and baseAmount from it.
            CurCardType = item;

            return Task.CompletedTask;
        }

        /// <summary>
        /// 会员等级选择
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private Task FillInMemberLevel(MemberLevelVModel item)
        {
            // Mirrors FillInMemberCardType for the member level: a null item resets memberLevelId
            // to 0, which CheckData rejects.
            if (item != null)
            {
                Member.memberLevelId = item.id;
                Member.memberLevelNo = item.no;
                Member.memberLevelName = item.name;
            }
            else
            {
                Member.memberLevelId = 0;
                Member.memberLevelNo = string.Empty;
                Member.memberLevelName = string.Empty;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// 会员编号设置
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private Task SetMemberNo(string val)
        {
            // The value is normalized with SBCToDBC before it is stored.
            val = val.SBCToDBC();
            Member.no = val;
            // When the setting links the two numbers, the card number is overwritten with the
            // member number; SetCardNo does the reverse, and each assigns the other's field
            // directly, so no change event fires in a loop.
            if (Setting.memberCardEqualMemberNo == "1") Card.cardNo = val;

            return Task.CompletedTask;
        }

        /// <summary>
        /// 会员卡号设置
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private Task SetCardNo(string val)
        {
            // Same normalization and the same two-way link as SetMemberNo, seen from the
            // card-number input.
            val = val.SBCToDBC();
            Card.cardNo = val;
            if (Setting.memberCardEqualMemberNo == "1") Member.no = val;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Sequence numbers are fixed per call site, so the renderer can match elements across
        /// renders even when the optional card-number field (78 to 88) appears or disappears with
        /// IsEntryCard.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "b-oa-page");
            builder.AddAttribute(2, CssScope);

            // 头部
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "b-oa-page__header");
            builder.AddAttribute(5, CssScope);
            builder.OpenComponent<NavBarComp>(6);
            builder.AddComponentParameter(7, "Title", "新增会员");
            builder.AddComponentParameter(8, "BackUrl", "member/list");
            // Keeps a reference to the rendered navigation bar in RefNavBarComp.
            builder.AddComponentReferenceCapture(9, value => RefNavBarComp = (NavBarComp)value);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(10, "\n    ");

            // 内容
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "b-oa-page__content");
            builder.AddAttribute(13, CssScope);

            // 卡类型
            builder.OpenComponent<FieldComp>(14);
            builder.AddComponentParameter(15, "Label", "卡类型");
            builder.AddComponentParameter(16, "Required", true);
            // The selector gets the current cardTypeId and reports picks through
            // FillInMemberCardType, so the pre-filled default shows as selected.
            builder.AddAttribute(17, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<FieldSelectMemberCardTypeComp>(18);
                content.AddComponentParameter(19, "Required", true);
                content.AddComponentParameter(20, "SelectedValue", Card.cardTypeId);
                content.AddComponentParameter(21, "OnChangedItem", new Func<MemberCardTypeVModel, Task>(FillInMemberCardType));
                content.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(22, "\n        ");

            // 会员编号
            builder.OpenComponent<FieldComp>(23);
            builder.AddComponentParameter(24, "Label", "会员编号");
            builder.AddComponentParameter(25, "ShowArrow", false);
            builder.AddAttribute(26, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(27, "input");
                content.AddAttribute(28, "class", "m-field-input");
                content.AddAttribute(29, "placeholder", "不填会自动生成");
                // Each text input follows the same binding pattern: the value comes from the
                // model, onchange writes it back through a binder, and SetUpdatesAttributeName
                // tells the renderer the element edits its own value.
                content.AddAttribute(30, "value", BindConverter.FormatValue(Member.no));
                content.AddAttribute(31, "onchange", EventCallback.Factory.CreateBinder(this, new Func<string, Task>(SetMemberNo), Member.no));
                content.SetUpdatesAttributeName("value");
                content.AddAttribute(32, CssScope);
                content.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(33, "\n        ");

            // 手机号
            builder.OpenComponent<FieldComp>(34);
            builder.AddComponentParameter(35, "Label", "手机号");
            // The Required markers mirror the conditions CheckData enforces, so the asterisks
            // match the errors a user can get.
            builder.AddComponentParameter(36, "Required", Setting.openMemberNoPhone == "1");
            builder.AddComponentParameter(37, "ShowArrow", false);
            builder.AddAttribute(38, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(39, "input");
                content.AddAttribute(40, "class", "m-field-input");
                content.AddAttribute(41, "type", "tel");
                content.AddAttribute(42, "placeholder", "请输入手机号");
                content.AddAttribute(43, "value", BindConverter.FormatValue(Member.mobile));
                content.AddAttribute(44, "onchange", EventCallback.Factory.CreateBinder(this, new Action<string>(value => Member.mobile = value), Member.mobile));
                content.SetUpdatesAttributeName("value");
                content.AddAttribute(45, CssScope);
                content.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(46, "\n        ");

            // 会员姓名
            builder.OpenComponent<FieldComp>(47);
            builder.AddComponentParameter(48, "Label", "会员姓名");
            builder.AddComponentParameter(49, "Required", Setting.openMemberNoName == "1");
            builder.AddComponentParameter(50, "ShowArrow", false);
            builder.AddAttribute(51, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(52, "input");
                content.AddAttribute(53, "class", "m-field-input");
                content.AddAttribute(54, "placeholder", "请输入会员姓名");
                content.AddAttribute(55, "value", BindConverter.FormatValue(Member.name));
                content.AddAttribute(56, "onchange", EventCallback.Factory.CreateBinder(this, new Action<string>(value => Member.name = value), Member.name));
                content.SetUpdatesAttributeName("value");
                content.AddAttribute(57, CssScope);
                content.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(58, "\n        ");

            // 会员等级
            builder.OpenComponent<FieldComp>(59);
            builder.AddComponentParameter(60, "Label", "会员等级");
            builder.AddComponentParameter(61, "Required", true);
            builder.AddAttribute(62, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<FieldSelectMemberLevelComp>(63);
                content.AddComponentParameter(64, "Required", true);
                content.AddComponentParameter(65, "SelectedValue", Member.memberLevelId);
                content.AddComponentParameter(66, "OnChangedItem", new Func<MemberLevelVModel, Task>(FillInMemberLevel));
                content.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(67, "\n        ");

            // 是否实体卡
            builder.OpenComponent<FieldComp>(68);
            builder.AddComponentParameter(69, "Label", "是否实体卡");
            builder.AddComponentParameter(70, "ShowArrow", false);
            builder.AddAttribute(71, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudSwitch<bool>>(72);
                // When card numbers are forced, the switch is locked in the on position set during
                // initialization, so the user cannot hide the required card-number field.
                content.AddComponentParameter(73, "Disabled", Setting.forceMemberCardNo == "1");
                content.AddComponentParameter(74, "Class", "m-field-mud-switch");
                content.AddComponentParameter(75, "Color", Color.Primary);
                content.AddComponentParameter(76, "Value", IsEntryCard);
                content.AddComponentParameter(77, "ValueChanged", EventCallback.Factory.Create<bool>(this, new Action<bool>(value => IsEntryCard = value)));
                content.CloseComponent();
            }));
            builder.CloseComponent();

            // 会员卡号
            if (IsEntryCard)
            {
                builder.OpenComponent<FieldComp>(78);
                builder.AddComponentParameter(79, "Label", "会员卡号");
                builder.AddComponentParameter(80, "Required", true);
                builder.AddComponentParameter(81, "ShowArrow", false);
                builder.AddAttribute(82, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenElement(83, "input");
                    content.AddAttribute(84, "class", "m-field-input");
                    content.AddAttribute(85, "placeholder", "请输入会员卡号");
                    content.AddAttribute(86, "value", BindConverter.FormatValue(Card.cardNo));
                    content.AddAttribute(87, "onchange", EventCallback.Factory.CreateBinder(this, new Func<string, Task>(SetCardNo), Card.cardNo));
                    content.SetUpdatesAttributeName("value");
                    content.AddAttribute(88, CssScope);
                    content.CloseElement();
                }));
                builder.CloseComponent();
            }

            // 密码
            builder.OpenComponent<FieldComp>(89);
            builder.AddComponentParameter(90, "Label", "密码");
            // Marked required only by the setting, while CheckData also looks at the card type, so
            // a blank password can pass for a card type that neither stores value nor has a base
            // amount.
            builder.AddComponentParameter(91, "Required", Setting.openMemberNoPassword == "0");
            builder.AddComponentParameter(92, "ShowArrow", false);
            builder.AddAttribute(93, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(94, "input");
                content.AddAttribute(95, "class", "m-field-input");
                content.AddAttribute(96, "type", "password");
                content.AddAttribute(97, "placeholder", "请输入密码");
                content.AddAttribute(98, "value", BindConverter.FormatValue(Password));
                content.AddAttribute(99, "onchange", EventCallback.Factory.CreateBinder(this, new Action<string>(value => Password = value), Password));
                content.SetUpdatesAttributeName("value");
                content.AddAttribute(100, CssScope);
                content.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(101, "\n        ");

            // 确认密码
            builder.OpenComponent<FieldComp>(102);
            builder.AddComponentParameter(103, "Label", "确认密码");
            builder.AddComponentParameter(104, "Required", Setting.openMemberNoPassword == "0");
            builder.AddComponentParameter(105, "ShowArrow", false);
            builder.AddAttribute(106, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(107, "input");
                content.AddAttribute(108, "class", "m-field-input");
                content.AddAttribute(109, "type", "password");
                content.AddAttribute(110, "placeholder", "请输入确认密码");
                content.AddAttribute(111, "value", BindConverter.FormatValue(RePassword));
                content.AddAttribute(112, "onchange", EventCallback.Factory.CreateBinder(this, new Action<string>(value => RePassword = value), RePassword));
                content.SetUpdatesAttributeName("value");
                content.AddAttribute(113, CssScope);
                content.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(114, "\n        ");

            // 更多会员信息
            builder.OpenComponent<MemberCollapseInfoComp>(115);
            // Passes the same Member and Tags instances, so extra details entered in the collapse
            // section land directly in what OnEnter submits.
            builder.AddComponentParameter(116, "Member", Member);
            builder.AddComponentParameter(117, "Tags", Tags);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(118, "\n    ");

            // 底部操作
            builder.OpenElement(119, "div");
            builder.AddAttribute(120, "class", "b-oa-page__footer");
            builder.AddAttribute(121, CssScope);
            builder.OpenElement(122, "div");
            builder.AddAttribute(123, "class", "m-action-bar");
            builder.AddAttribute(124, CssScope);
            builder.OpenElement(125, "button");
            builder.AddAttribute(126, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            // The button's click handler is OnEnter, which does all validation and submission.
            builder.AddAttribute(127, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OnEnter)));
            builder.AddAttribute(128, CssScope);
            builder.AddMarkupContent(129, "开户");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// 会员设置
        /// </summary>
        private MemberSettingVModel Setting { get; set; } = new MemberSettingVModel();

        /// <summary>
        /// 是否输入实体卡号
        /// </summary>
        private bool IsEntryCard { get; set; }

        /// <summary>
        /// 当前扩展会员
        /// 如需直接绑定到组件用
        /// </summary>
        private MemberExtendVModel Member { get; set; } = new MemberExtendVModel();

        /// <summary>
        /// 当前扩展会员卡
        /// 如需直接绑定到组件用
        /// </summary>
        private MemberCardExtendVModel Card { get; set; } = new MemberCardExtendVModel();

        /// <summary>
        /// 选择的会员卡类型
        /// </summary>
        private MemberCardTypeVModel CurCardType { get; set; }

        /// <summary>
        /// 标签
        /// </summary>
        private List<MemberTagVModel> Tags { get; set; } = [];

        /// <summary>
        /// 密码
        /// </summary>
        private string Password { get; set; }

        /// <summary>
        /// 再次输入密码
        /// </summary>
        private string RePassword { get; set; }
    }
}
