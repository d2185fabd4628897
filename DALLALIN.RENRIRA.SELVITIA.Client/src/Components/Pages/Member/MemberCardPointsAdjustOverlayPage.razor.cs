/*
 * Overlay for adding to, reducing or setting a member's points. Initialization fills the request
 * with the member id and the first adjust type from BusinessDefData.PointAdjustType. It snapshots
 * the current total as both the before and after values, then loads adjustment reasons from base
 * parameters under the PointAdjustReason code. PointChanged recomputes the previewed result
 * whenever the type or amount changes. OnEnter validates the input and confirms with the user. It
 * then calls MemberPointAdjust, writes the returned total back into Member, shows a success dialog
 * with the before, adjust and after values, and closes with true.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Member;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member
{
    public partial class MemberCardPointsAdjustOverlayPage : BaseOverlayComp
    {
        [Inject]
        private MemberService MemberService { get; set; }
        [Inject]
        private BaseDataService BaseDataService { get; set; }
        [Parameter]
        public MemberExtendVModel Member { get; set; }

        /// <summary>
        /// Both the text and the value are the parameter name, so the chosen reason is stored as
        /// its name.
        /// </summary>
        private List<TextValueVModel<string>> Reasons { get; set; } = [];

        private MemberPointAdjustRequest Request { get; set; } = new MemberPointAdjustRequest();
        /// <summary>
        /// Preview of the total after adjustment; it is display only and not sent.
        /// </summary>
        private decimal AfterAdjustPoint { get; set; }
        /// <summary>
        /// Total at open time; it stays fixed after the call, so the success dialog can show the
        /// old value next to the new one.
        /// </summary>
        private decimal BeforeAdjustPoint { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            Request.MemberId = Member.id;
            await AdjustTypeChange(BusinessDefData.PointAdjustType.First().Value);
            // These run after AdjustTypeChange, so the preview starts at the current total even
            // when the first type is Set, where PointChanged would have set it to 0.
            BeforeAdjustPoint = Member.totalPoint;
            AfterAdjustPoint = Member.totalPoint;
            // IsLoadSuccess reflects only the reason list load.
            IsLoadSuccess = await Invoke(async () =>
            {
                var baseParameterResponse = await BaseDataService.BaseParameterList(new BaseDataForBaseParameterRequest
                {
                    parentCode = BaseParameterTopCode.PointAdjustReason.ToString()
                });
                Reasons = baseParameterResponse.Select(o => new TextValueVModel<string> { Text = o.name, Value = o.name }).ToList();
            });

        }
        protected override async Task OnEnter()
        {
            // Computed before the call because the confirmation text below uses it.
            var typeName = BusinessDefData.GetPointAdjustTypeName(Request.Type);
            // The trailing text is the confirmation: for Set it shows only the type name;
            // otherwise it includes the amount in orange.
            await InvokeInLoading(async () =>
           {
               // Set accepts 0; Add and Reduce need a nonzero amount.
               ThrowMsgExIF(Request.Type != (int)MemberPointAdjustType.Set && Request.Point == 0, "调整积分不能为空或0");
               // Example: with a total of 50, reducing by 80 is rejected.
               ThrowMsgExIF(Request.Type == (int)MemberPointAdjustType.Reduce && Request.Point > Member.totalPoint, $"剩余积分不足 扣减[{Request.Point}]，当前剩余[{Member.totalPoint}]");
               var response = await MemberService.MemberPointAdjust(Request);
               // The server's total replaces the local one, so the dialog's after value comes from
               // the response, not the preview.
               Member.totalPoint = response.totalPoint;
           },
           async () =>
           {
               await OverlayCompService.ShowDialogAsync<MemberCardPointsAdjustSuccessDialog>(new()
               {
                   [nameof(MemberCardPointsAdjustSuccessDialog.MemberName)] = Member.name,
                   [nameof(MemberCardPointsAdjustSuccessDialog.AdjustType)] = Request.Type,
                   [nameof(MemberCardPointsAdjustSuccessDialog.BeforeAdjustValue)] = BeforeAdjustPoint,
                   [nameof(MemberCardPointsAdjustSuccessDialog.AdjustValue)] = Request.Point,
                   [nameof(MemberCardPointsAdjustSuccessDialog.AfterAdjustValue)] = Member.totalPoint
               });
               await Close(true);
           },
           $"<p>确定{(Request.Type == (int)MemberPointAdjustType.Set ? typeName + "积分" : $"{typeName} <span style=\"color: #F69731;\">{Request.Point}</span> 积分")}？</p>");
        }

        private async Task AdjustTypeChange(int type)
        {
            Request.Type = type;
            await PointChanged();
        }


        private Task PointChanged()
        {
            // Set resets the amount and the preview to 0.
            if (Request.Type == (int)MemberPointAdjustType.Set)
            {
                AfterAdjustPoint = 0;
                Request.Point = 0;
            }
            else
            {
                // Any type other than Add subtracts. Example: with a total of 100 and an amount of
                // 30, Add gives 130 and Reduce gives 70.
                AfterAdjustPoint = Member.totalPoint + ((Request.Type == (int)MemberPointAdjustType.Add ? 1 : -1) * Request.Point);
            }
            StateHasChanged();
            return Task.CompletedTask;
        }
    }
}
