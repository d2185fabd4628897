/*
 * Form for entering a member and its card. Initialization reads the member settings and the
 * card-reader flag, builds every option list from BusinessDataCache and preselects the options
 * that match the bound Member. Validate checks the fields in a fixed order and returns the first
 * error message. Only when all checks pass does it write the chosen options, the password and the
 * birthday back into Member and raise MemberChanged. Card checks run only while the card fields
 * are editable, and a successful card entry sets the static lastCardType that the next instance
 * preselects.
 */
using System.Text.RegularExpressions;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.CardOperateApi;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member.Components;

public partial class MemberBaseInfoComp : BaseComponent
{
    /// <summary>
    /// Renders a literal "*" so required-field labels share one marker.
    /// </summary>
    private RenderFragment Required = builder => builder.AddContent(0, "*");

    [Parameter]
    public string? style { get; set; }

    [Parameter]
    public DALLALIN.RENRIRA.AndroidModel.Member Member { get; set; } = new();

    [Parameter]
    public MemberOperation Operation { get; set; } 

    [Parameter]
    public EventCallback<DALLALIN.RENRIRA.AndroidModel.Member> MemberChanged { get; set; }

    /// <summary>
    /// Each flag reads the member setting whose key is the field's own name, via nameof in
    /// OnInitializedAsync, so renaming one of these fields changes which setting it reads.
    /// </summary>
    private  bool memberCardEqualMemberNo;
    private bool forceMemberCardNo;
    private bool openMemberNoPassword;
    private bool checkMemberPhone;
    private bool openMemberNoPhone;
    private bool openMemberNoName;

    private List<BootstrapBlazor.Components.SelectedItem> cardTypes = new();
    private BootstrapBlazor.Components.SelectedItem? selectedCardType;

    /// <summary>
    /// Static, so the card type survives across instances of this component and is shared by all of
    /// them; DisabledForCard depends on it.
    /// </summary>
    private static BootstrapBlazor.Components.SelectedItem? lastCardType;

    private List<BootstrapBlazor.Components.SelectedItem> memberLevels = new();
    private BootstrapBlazor.Components.SelectedItem? selectedMemberLevel;


    private List<BootstrapBlazor.Components.SelectedItem> sexs = new();
    private BootstrapBlazor.Components.SelectedItem? selectedSex;

    private List<BootstrapBlazor.Components.SelectedItem> memberTypes = new();
    private BootstrapBlazor.Components.SelectedItem? selectedMemberType;

    private List<BootstrapBlazor.Components.SelectedItem> workers = new();
    private BootstrapBlazor.Components.SelectedItem? selectedWorker;

    private List<BootstrapBlazor.Components.SelectedItem> cryTypes = new();
    private BootstrapBlazor.Components.SelectedItem? selectedCryType;

    private List<BootstrapBlazor.Components.SelectedItem> calendars = new();
    private BootstrapBlazor.Components.SelectedItem? selectedCalendar;

    private DateTime Birthday { get; set; }
    private string? password;
    private string? rePassword;
    private bool isEntryCard;

    /// <summary>
    /// Card fields are editable only when adding a card, adding a card with a member, or adding an
    /// accessory card once lastCardType has been set. An accessory card with no remembered type
    /// stays locked.
    /// </summary>
    private bool DisabledForCard => !(this.Operation == MemberOperation.AddCard || this.Operation == MemberOperation.AddCardAndMember || (this.Operation == MemberOperation.AccessoryCard && lastCardType is not null));
    /// <summary>
    /// Member fields are editable only when a card and a member are added together.
    /// </summary>
    private bool DisabledForMember => this.Operation != MemberOperation.AddCardAndMember;


    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // 开卡设置（会员设置，1为开启）
        memberCardEqualMemberNo = MemberSetting(nameof(memberCardEqualMemberNo));
        forceMemberCardNo = MemberSetting(nameof(forceMemberCardNo));
        openMemberNoPassword = MemberSetting(nameof(openMemberNoPassword));
        checkMemberPhone = MemberSetting(nameof(checkMemberPhone));
        openMemberNoPhone = MemberSetting(nameof(openMemberNoPhone));
        openMemberNoName = MemberSetting(nameof(openMemberNoName));
        // True when the cardreadEnable global setting is off or missing (default false), meaning
        // the card number is typed rather than read from a device.
        isEntryCard = !BusinessDataCache.Cache.GlobalConfigBoolValue(SystemGlobalConfigCodeEnums.cardreadEnable.ToString(), false);

        var cache = BusinessDataCache.Cache;
        // A null cache list becomes an empty option list, and the FirstOrDefault picks below then
        // leave the selection null.
        cardTypes = (cache.MemberCardTypes ?? new()).Select(x => new SelectedItem(x.Id, x.Name)).ToList();
        memberLevels = (cache.MemberLevels ?? new()).Select(x => new SelectedItem(x.No, x.Name)).ToList();
        memberTypes = (cache.MemberTypes ?? new()).Select(x => new SelectedItem(x.No, x.Name)).ToList();
        sexs = new() { new("0", "未知"), new("1", "男"), new("2", "女") };
        // The empty-value first entry stands for no salesperson; it matches a member whose
        // SalesCode is null, because the lookup below compares against SalesCode ?? "".
        workers = new() { new("", "无") };
        workers.AddRange(cache.GetAllSales().Select(x => new SelectedItem(x.No, x.Name)));
        cryTypes = new() { new("身份证", "身份证"), new("护照", "护照"), new("其他", "其他") };
        calendars = new() { new("0", "公历"), new("1", "农历") };

        // 按会员现有的资料选中
        selectedCardType = cardTypes.FirstOrDefault(x => x.Value == Member.CardTypeId) ?? cardTypes.FirstOrDefault(x => x.Value == lastCardType?.Value) ?? cardTypes.FirstOrDefault();
        // Like the card type above, which tries the member's card type, then lastCardType, then
        // the first option, an unmatched level or type falls back to the first entry.
        selectedMemberLevel = memberLevels.FirstOrDefault(x => x.Value == Member.MemberLevelNo) ?? memberLevels.FirstOrDefault();
        selectedMemberType = memberTypes.FirstOrDefault(x => x.Value == Member.MemberType) ?? memberTypes.FirstOrDefault();
        // Sex and calendar type are matched by their text form; a value outside the fixed list,
        // e.g. Sex 7, falls back to the first entry.
        selectedSex = sexs.FirstOrDefault(x => x.Value == Member.Sex.ToString()) ?? sexs[0];
        selectedWorker = workers.FirstOrDefault(x => x.Value == (Member.SalesCode ?? "")) ?? workers[0];
        selectedCryType = cryTypes.FirstOrDefault(x => x.Value == Member.CertificateType) ?? cryTypes[0];
        selectedCalendar = calendars.FirstOrDefault(x => x.Value == Member.CalendarType.ToString()) ?? calendars[0];
        // A null or unparseable birthday becomes default(DateTime), which Validate writes back as
        // a null Birthday.
        Birthday = DateTime.TryParse(Member.Birthday, out var birthday) ? birthday : default;
    }

    /// <summary>
    /// Only the exact text "1" turns a setting on; null or any other value leaves it off.
    /// </summary>
    private static bool MemberSetting(string key) => BusinessDataCache.Cache.GetLineSystemSet("member", key) == "1";

    private void SelectCardType(string? value)
    {
        // A value not in the list leaves the selection null, so Validate then writes a null
        // CardTypeId.
        selectedCardType = cardTypes.FirstOrDefault(x => x.Value == value);
    }

    /// <summary>
    /// 校验填写的资料，并把选择写回会员；返回错误信息，没有错误时返回null
    /// </summary>
    public async Task<string?> Validate()
    {
        // Each check returns at once, so only the first failing rule is reported.
        if (!openMemberNoName && string.IsNullOrWhiteSpace(Member.Name))
        {
            return "请输入会员姓名";
        }
        if (!openMemberNoPhone && string.IsNullOrWhiteSpace(Member.Mobile))
        {
            return "请输入手机号";
        }
        // Only runs when the setting is on and a mobile is entered: 11 digits starting with 1
        // pass, while 10 or 12 digits, or a leading +, fail.
        if (checkMemberPhone && !string.IsNullOrEmpty(Member.Mobile) && !Regex.IsMatch(Member.Mobile, @"^1\d{10}$"))
        {
            return "手机号格式不正确";
        }
        // When the card fields are locked, the card number, password and card type are neither
        // checked nor written.
        if (!DisabledForCard)
        {
            if (forceMemberCardNo && string.IsNullOrWhiteSpace(Member.CardNo))
            {
                return "请输入卡号";
            }
            if (!openMemberNoPassword && string.IsNullOrEmpty(password))
            {
                return "请输入会员密码";
            }
            // Null and empty are treated alike, so two blank fields pass when a password is not
            // required.
            if ((password ?? "") != (rePassword ?? ""))
            {
                return "两次输入的密码不一致";
            }
            // 卡号与会员号一致时，不填卡号就用手机号开卡
            if (memberCardEqualMemberNo && string.IsNullOrWhiteSpace(Member.CardNo))
            {
                // Only reached when forceMemberCardNo is off, since the earlier check already
                // rejects a blank number in that case; a blank mobile leaves the card number
                // blank.
                Member.CardNo = Member.Mobile;
            }
            Member.Password = password;
            Member.CardTypeId = selectedCardType?.Value;
            // Set only after the card checks pass; it preselects the card type in later instances
            // and makes accessory-card fields editable.
            lastCardType = selectedCardType;
        }
        // A non-numeric or missing selection stores 0.
        Member.Sex = int.TryParse(selectedSex?.Value, out var sex) ? sex : 0;
        Member.MemberLevelNo = selectedMemberLevel?.Value;
        Member.MemberType = selectedMemberType?.Value;
        Member.SalesCode = selectedWorker?.Value;
        // The no-salesperson entry has an empty value, so SalesName becomes null rather than its
        // display text.
        Member.SalesName = string.IsNullOrEmpty(selectedWorker?.Value) ? null : selectedWorker.Text;
        Member.CertificateType = selectedCryType?.Value;
        // Only "1" gives 1; any other or missing value gives 0.
        Member.CalendarType = selectedCalendar?.Value == "1" ? 1 : 0;
        Member.Birthday = Birthday == default ? null : Birthday.ToString("yyyy-MM-dd");
        // Reached only when every check has passed; the null return tells the caller there is no
        // error.
        await MemberChanged.InvokeAsync(Member);
        return null;
    }

    /// <summary>
    /// 从读卡器读新卡的卡号；读卡器未启用或未配置时提示原因
    /// </summary>
    private async Task RetryReadNewCard()
    {
        try
        {
            // Item1 reports success, and Item2 carries either the card number or the message to
            // show; a NotSupportedException from the device is shown as a message, while any other
            // exception propagates.
            var result = CardDeviceFactory.GetCardDeviceApi().ReadCardNo();
            if (result.Item1)
            {
                Member.CardNo = result.Item2;
            }
            else
            {
                await AlertDialog.ShowErrorMessage(result.Item2);
            }
        }
        catch (NotSupportedException ex)
        {
            await AlertDialog.ShowErrorMessage(ex.Message);
        }
    }
}
