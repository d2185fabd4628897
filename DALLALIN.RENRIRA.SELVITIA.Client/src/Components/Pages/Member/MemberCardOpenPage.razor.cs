/*
 * Opens a new membership card for a member already picked elsewhere, with the page layout built by
 * hand in the render tree. OnInitializedAsync loads the member settings and the cached member with
 * their existing cards. It prefills the new card with the login user's store and worker. The form
 * writes the card type, the physical-card flag, the card number and the passwords into page state.
 * OnEnter then runs CheckData, encrypts the password, calls OpenNewCard, caches the returned
 * member, card and tags, and navigates to the member detail page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Member;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member
{
    /// <summary>
    /// 会员开卡页面
    /// 功能：为会员开通新会员卡
    /// </summary>
    [Layout(typeof(NormalLayout))]
    [Route("/member/card/open")]
    public class MemberCardOpenPage : BasePage
    {
        #region 字段和属性

        // 样式隔离标识
        const string ScopeId = "b-vc4ytl9czz";

        /// <summary>
        /// Supplies the settings, the cache read, the open-card call and the selected-card cache,
        /// so every server and cache step on this page goes through it.
        /// </summary>
        [Inject] MemberService MemberService { get; set; } = default!;

        //会员设置基本参数
        MemberSettingVModel Setting { get; set; } = new();

        // 选中的会员  
        MemberExtendVModel Member { get; set; } = new();

        //除外的卡类型ids
        List<long> ExceptCardTypeIds { get; set; } = new();

        // 新卡信息
        MemberCardExtendVModel Card { get; set; } = new();

        // 当前卡类型
        MemberCardTypeVModel? CurCardType { get; set; }

        // 是否实体卡
        bool IsEntryCard { get; set; }

        // 密码
        string Password { get; set; } = string.Empty;
        // 确认密码  
        string RePassword { get; set; } = string.Empty;

        #endregion

        /// <summary>
        /// 页面初始化回调
        /// 执行：会员设置初始化 → 读取缓存的会员信息 → 填充会员和卡片数据
        /// </summary>
        protected async override Task OnInitializedAsync()
        {
            // IsLoadSuccess keeps whatever Invoke returns for the whole setup below, so a thrown
            // message check in it ends up in that flag rather than leaving the page half filled.
            IsLoadSuccess = await Invoke(async () =>
            {
                Setting = await MemberService.MemberSetting();
                // The flag turns on when forceMemberCardNo is "1", which makes a card number
                // required in CheckData. The switch is disabled in that case, so the user cannot
                // turn it off.
                IsEntryCard = (Setting.forceMemberCardNo == "1");

                // The null check on the next line must come before any member access, because the
                // lines after it read cacheData.member and cacheData.cards.
                var cacheData = MemberService.GetAndRemoveMemberCardOpenCache();
                ThrowMsgExIF(cacheData == null, "未找到会员");
                ThrowMsgExIF(cacheData.member == null, "会员不能为空");
                Member = cacheData.member;
                // Collects the card type id of each card the member already holds. They go to the
                // type selector as ExceptIds, so a type the member already has is not offered
                // again.
                ExceptCardTypeIds.AddRange(cacheData.cards.Select(o => o.cardTypeId));

                // These values come from the cached member and the logged-in user rather than from
                // the form, so the form only adds the type, the card number and the password.
                Card.memberId = Member.id;
                Card.shopId = BusinessConsts.LoginUser.BelongStore.id;
                Card.shopNo = BusinessConsts.LoginUser.BelongStore.code;
                Card.shopName = BusinessConsts.LoginUser.BelongStore.name;
                Card.sourceSign = "selvitia_android";
                Card.workerNo = BusinessConsts.LoginUser.Worker.no;
            });
            // Runs after the Invoke block, so the base initialisation happens whether or not
            // loading succeeded.
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// 确认开卡
        /// 执行流程：数据校验 → 密码加密 → 调用开卡API → 显示成功提示 → 设置会员卡缓存 → 跳转到会员详情页
        /// </summary>
        protected async override Task OnEnter()
        {
            MemberFullVModel? fullMember = null;
            await InvokeInLoading(async () =>
            {
                // Validation runs first inside the loading wrapper, so a failed check throws
                // before the password is encrypted or the server is called.
                CheckData();
                // An empty password is sent as an empty string instead of being encrypted, so the
                // server can tell "no password" from an encrypted value.
                Card.cardPwd = Password.IsNullOrEmpty() ? string.Empty : DesUtils.EncryptString(Password);
                fullMember = await MemberService.OpenNewCard(Card);
            },
            async () =>
            {
                await ShowInfo("会员开卡成功");
                // Stores the member, card and tags returned by OpenNewCard under the selected-card
                // cache, for use by the detail page this method navigates to next.
                MemberService.SetSelectMemberCardCache(fullMember.member, fullMember.card, fullMember.tags);
                await NavigateTo("member/detail", "");
            }, "", "", DialogType.CommonConfirm, null, true, true, "加载中...");
        }

        /// <summary>
        /// 数据校验
        /// </summary>
        void CheckData()
        {
            // Both the id and CurCardType are checked because they are set by separate callbacks:
            // SelectedValueChanged sets the id, and FillInMemberCardType sets the type object.
            ThrowMsgExIF(Card.cardTypeId <= 0, "请选择卡类型");
            ThrowMsgExIF(IsEntryCard == true && Card.cardNo.IsNullOrEmpty(), "会员卡号必填");
            ThrowMsgExIF(CurCardType == null, "卡类型不能为空");
            // 会员密码
            if (Member.password.IsNullOrEmpty())
            {
                // The match is checked before anything else, so two empty fields pass and then
                // fall to the required check. For example "123456" and "12345" fail here even if a
                // password is optional.
                ThrowMsgExIF(Password != RePassword, "两次密码输入不一致，请确认");
                if (Password.IsNullOrEmpty())
                {
                    // A password is required only when the setting is "0" and the card is
                    // stored-value or has a base amount. For example, with setting "0",
                    // isStoredValue 0 and baseAmount 100, an empty password fails with "密码必填".
                    ThrowMsgExIF(Setting.openMemberNoPassword == "0" && (CurCardType.isStoredValue == 1 || CurCardType.baseAmount > 0) && Password.IsNullOrEmpty(), "密码必填");
                }
                else
                {
                    // A password that was entered must have exactly six characters, even when a
                    // password is optional.
                    ThrowMsgExIF(Password.Length != 6, "密码长度必须位6位");
                }
            }
        }

        /// <summary>
        /// 是否需要密码
        /// </summary>
        /// <returns></returns>
        bool NeedPassword()
        {
            // Mirrors the condition in CheckData but uses null-conditional access, because it is
            // called during render before any card type is chosen. With CurCardType null both
            // comparisons are false, so it returns false.
            if (Setting.openMemberNoPassword == "0")
            {
                return CurCardType?.isStoredValue == 1 || CurCardType?.baseAmount > 0;
            }
            return false;
        }

        #region func

        // 会员卡类型
        Task FillInMemberCardType(MemberCardTypeVModel item)
        {
            // Fills in only the type's number and name plus CurCardType, which the password rules
            // read. The card type id itself arrives through SelectedValueChanged.
            Card.cardTypeNo = item.no;
            Card.cardTypeName = item.name;
            CurCardType = item;
            return Task.CompletedTask;
        }

        #endregion

        #region render

        /// <summary>
        /// 页面渲染
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed per source position so that Blazor can match elements
            // between renders. Each block gets its own range: header 3–10, member card 20–102,
            // form 110–175 and footer 190–200.
            OpenDiv(builder, 0, "card-open-page");

            // 标题栏
            OpenDiv(builder, 3, "card-open-page__header");
            builder.OpenComponent<NavBarComp>(6);
            builder.AddComponentParameter(7, "Class", "card-open-page__navbar");
            builder.AddComponentParameter(8, "Title", "会员开卡");
            builder.AddComponentParameter(9, "BackUrl", "member/list");
            // Keeps the NavBarComp instance in RefNavBarComp once it is rendered.
            builder.AddComponentReferenceCapture(10, o => RefNavBarComp = (NavBarComp)o);
            builder.CloseComponent();
            builder.CloseElement();

            // 内容
            OpenDiv(builder, 12, "card-open-page__content");
            BuildMemberCard(builder);
            BuildOpenForm(builder);
            builder.CloseElement();

            // 底部按钮
            OpenDiv(builder, 190, "card-open-page__footer");
            OpenDiv(builder, 193, "m-action-bar");
            builder.OpenElement(196, "button");
            builder.AddAttribute(197, "class", "m-action-bar__btn m-action-bar__btn--confirm");
            // Wires the confirm button straight to OnEnter, so a click runs validation and the
            // open-card call.
            builder.AddAttribute(198, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
            // Adds the scope id as a valueless attribute so that the isolated CSS selectors match
            // this element. The same is done on every element and in the raw markup strings below.
            builder.AddAttribute(199, ScopeId);
            builder.AddContent(200, "确定");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        // 会员信息卡片
        void BuildMemberCard(RenderTreeBuilder builder)
        {
            OpenDiv(builder, 20, "member-card");

            OpenDiv(builder, 23, "member-card__content");
            OpenDiv(builder, 26, "d-flex align-items-center");
            AddTextDiv(builder, 29, "member-card__name", Member.name);
            OpenDiv(builder, 33, "member-card__level");
            // Raw markup carries the scope id inline, because attributes cannot be added to markup
            // content afterwards.
            builder.AddMarkupContent(36, $"<img class=\"member-card__level-icon\" src=\"images/icons/member/member_level.png\" {ScopeId}>\n");
            builder.OpenElement(37, "span");
            builder.AddAttribute(38, "class", "member-card__level-text");
            builder.AddAttribute(39, ScopeId);
            builder.AddContent(40, Member.memberLevelName);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            AddTextDiv(builder, 42, "member-card__no", Member.no);

            OpenDiv(builder, 46, "member-card__detail");
            // Each AddField takes nine sequence numbers, so the calls start at 49, 58 and 67 and
            // end at 75, just below 76 for the footer.
            AddField(builder, 49, $"<i class=\"member-card__field-icon iconfont icon-people\" {ScopeId}></i>\n", BusinessDefData.GetSexName(Member.sex));
            AddField(builder, 58, $"<i class=\"member-card__field-icon iconfont icon-phone\" {ScopeId}></i>\n", Member.mobile);
            AddField(builder, 67, $"<label class=\"member-card__field-label\" {ScopeId}>生日：</label>\n", Member.birthday.ToDateString(), "margin-left: auto;");
            builder.CloseElement();
            builder.CloseElement();

            OpenDiv(builder, 76, "member-card__footer");
            // Each AddStat takes eight numbers, so the three stats use 79–86, 87–94 and 95–102.
            AddStat(builder, 79, "余额", Member.totalAmount);
            AddStat(builder, 87, "积分", Member.totalPoint);
            AddStat(builder, 95, "零钱", Member.smallChangeAmount);
            builder.CloseElement();

            builder.CloseElement();
        }

        // 开卡表单
        void BuildOpenForm(RenderTreeBuilder builder)
        {
            OpenDiv(builder, 110, "card-open-form");

            // 卡类型
            builder.OpenComponent<FieldComp>(113);
            builder.AddComponentParameter(114, "Label", "卡类型");
            builder.AddComponentParameter(115, "Required", true);
            builder.AddAttribute(116, "ChildContent", (RenderFragment)(child =>
            {
                child.OpenComponent<FieldSelectMemberCardTypeComp>(117);
                child.AddComponentParameter(118, "Required", true);
                // Passes the ids of the types the member already holds, gathered in
                // OnInitializedAsync.
                child.AddComponentParameter(119, "ExceptIds", ExceptCardTypeIds);
                child.AddComponentParameter(120, "OnChangedItem", (Func<MemberCardTypeVModel, Task>)FillInMemberCardType);
                child.AddComponentParameter(121, "SelectedValue", Card.cardTypeId);
                child.AddComponentParameter(122, "SelectedValueChanged", EventCallback.Factory.Create<long>(this, v => Card.cardTypeId = v));
                child.CloseComponent();
            }));
            builder.CloseComponent();

            // 是否实体卡
            builder.OpenComponent<FieldComp>(125);
            builder.AddComponentParameter(126, "Label", "是否实体卡");
            builder.AddComponentParameter(127, "ShowArrow", false);
            builder.AddAttribute(128, "ChildContent", (RenderFragment)(child =>
            {
                child.OpenComponent<MudBlazor.MudSwitch<bool>>(129);
                // Locks the switch while a card number is forced, keeping it in step with the
                // IsEntryCard value set during initialisation.
                child.AddComponentParameter(130, "Disabled", Setting.forceMemberCardNo == "1");
                child.AddComponentParameter(131, "Class", "m-field-mud-switch");
                child.AddComponentParameter(132, "Color", MudBlazor.Color.Primary);
                child.AddComponentParameter(133, "Value", IsEntryCard);
                // Changing the value re-renders the form, which shows or hides the card-number
                // field that follows.
                child.AddComponentParameter(134, "ValueChanged", EventCallback.Factory.Create<bool>(this, v => IsEntryCard = v));
                child.CloseComponent();
            }));
            builder.CloseComponent();

            // 会员卡号
            if (IsEntryCard)
            {
                // This field exists only while IsEntryCard is true. When it is false, CheckData
                // does not require cardNo, but any number typed earlier stays on Card.
                builder.OpenComponent<FieldComp>(140);
                builder.AddComponentParameter(141, "Label", "会员卡号");
                builder.AddComponentParameter(142, "Required", true);
                builder.AddComponentParameter(143, "ShowArrow", false);
                builder.AddAttribute(144, "ChildContent", (RenderFragment)(child =>
                    AddInput(child, 145, "请输入会员卡号", Card.cardNo, v => Card.cardNo = v, false)));
                builder.CloseComponent();
            }

            // 密码
            if (Member.password.IsNullOrEmpty())
            {
                // Computed once per render, so the required markers follow the chosen card type
                // after FillInMemberCardType causes a re-render.
                var needPassword = NeedPassword();

                builder.OpenComponent<FieldComp>(155);
                builder.AddComponentParameter(156, "Label", "密码");
                builder.AddComponentParameter(157, "Required", needPassword);
                builder.AddComponentParameter(158, "ShowArrow", false);
                builder.AddAttribute(159, "ChildContent", (RenderFragment)(child =>
                    AddInput(child, 160, "请输入密码", Password, v => Password = v, true)));
                builder.CloseComponent();

                builder.OpenComponent<FieldComp>(170);
                builder.AddComponentParameter(171, "Label", "确认密码");
                builder.AddComponentParameter(172, "Required", needPassword);
                builder.AddComponentParameter(173, "ShowArrow", false);
                builder.AddAttribute(174, "ChildContent", (RenderFragment)(child =>
                    AddInput(child, 175, "请输入确认密码", RePassword, v => RePassword = v, true)));
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        // 打开带样式的div（占用3个序号）
        void OpenDiv(RenderTreeBuilder builder, int seq, string cssClass)
        {
            builder.OpenElement(seq, "div");
            // Takes seq to seq+2, so the next call on the same builder must start at seq+3 or
            // later.
            builder.AddAttribute(seq + 1, "class", cssClass);
            builder.AddAttribute(seq + 2, ScopeId);
        }

        // 带文本的div（占用4个序号）
        void AddTextDiv(RenderTreeBuilder builder, int seq, string cssClass, object? value)
        {
            OpenDiv(builder, seq, cssClass);
            // Content goes at seq+3, after the three numbers used by OpenDiv.
            builder.AddContent(seq + 3, value);
            builder.CloseElement();
        }

        // 会员信息字段（占用9个序号）
        void AddField(RenderTreeBuilder builder, int seq, string headMarkup, object? value, string? style = null)
        {
            builder.OpenElement(seq, "div");
            builder.AddAttribute(seq + 1, "class", "member-card__field");
            // The style attribute is optional, and seq+2 is simply skipped when it is absent, so
            // the other positions keep their numbers.
            if (style != null)
            {
                builder.AddAttribute(seq + 2, "style", style);
            }
            builder.AddAttribute(seq + 3, ScopeId);
            builder.AddMarkupContent(seq + 4, headMarkup);
            // The value div uses seq+5 through seq+8, giving the nine-number total.
            AddTextDiv(builder, seq + 5, "member-card__field-value", value);
            builder.CloseElement();
        }

        // 会员统计项（占用8个序号）
        void AddStat(RenderTreeBuilder builder, int seq, string label, object? value)
        {
            OpenDiv(builder, seq, "member-card__stat");
            // The label text is placed into raw markup without encoding, so only the fixed labels
            // passed in this file belong here.
            builder.AddMarkupContent(seq + 3, $"<label class=\"member-card__stat-label\" {ScopeId}>{label}</label>\n");
            builder.OpenElement(seq + 4, "span");
            builder.AddAttribute(seq + 5, "class", "member-card__stat-value");
            builder.AddAttribute(seq + 6, ScopeId);
            builder.AddContent(seq + 7, value);
            builder.CloseElement();
            builder.CloseElement();
        }

        // 输入框（占用7个序号）
        void AddInput(RenderTreeBuilder builder, int seq, string placeholder, string? value, Action<string?> setter, bool isPassword)
        {
            builder.OpenElement(seq, "input");
            builder.AddAttribute(seq + 1, "class", "m-field-input");
            if (isPassword)
            {
                // When the input is not a password, seq+2 is left unused, in the same way AddField
                // skips a style that is not given.
                builder.AddAttribute(seq + 2, "type", "password");
            }
            builder.AddAttribute(seq + 3, "placeholder", placeholder);
            builder.AddAttribute(seq + 4, "value", BindConverter.FormatValue(value));
            // CreateBinder with SetUpdatesAttributeName reproduces @bind on onchange. The setter
            // runs when the input commits its value, usually on blur, not on every keystroke.
            builder.AddAttribute(seq + 5, "onchange", EventCallback.Factory.CreateBinder(this, setter, value));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(seq + 6, ScopeId);
            builder.CloseElement();
        }

        #endregion

    }
}
