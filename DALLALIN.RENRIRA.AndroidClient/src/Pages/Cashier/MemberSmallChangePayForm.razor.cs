/*
 * Pays part of the order from the member's small-change balance. On open it reads the order's
 * member, picks a card number and proposes the smaller of the amount due and the balance. Submit
 * checks the amount against both limits and asks for member verification through
 * VerificationMemberForm. It then hands the amount to OnAcceptClick and closes.
 */
using DALLALIN.RENRIRA.AndroidClient.Components;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;

using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    using Member = DALLALIN.RENRIRA.AndroidModel.Member;
    public partial class MemberSmallChangePayForm : BaseDialog<DialogResult>
    {
     
        bool PaymentVerify=false;

        string currentPayText;

        string cardNo;

        string smallChangeAmount;

        Member member;

        BootstrapInput<string> currentPayInput;

        EventCallback<decimal> OnAcceptClickEvent; [Parameter] public EventCallback<decimal> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }
        OrderObject _orderObject;
        [Parameter] public OrderObject orderObject { get => _orderObject; set => _orderObject = value; }

        decimal _payAmount;

        [Parameter]
        public decimal payAmount { get => _payAmount; set => this._payAmount = value; }

          
        protected override bool EnabledShortcutKey => true;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // The member comes from the order passed in, so orderObject must be set before the
            // dialog opens.
            member = orderObject.Member;
            // Uses the default card, else the first card in the list. The value is null when the
            // member or both cards are missing.
            cardNo = (member?.DefaultCard ?? member?.CardList?.FirstOrDefault())?.CardNo;
            smallChangeAmount = (member?.SmallChangeAmount ?? 0m).ToString("0.00");
            // Proposes the smaller of the amount due and the balance. For example, 35.00 due with
            // a balance of 20.50 gives "20.50".
            currentPayText = Math.Min(payAmount, member?.SmallChangeAmount ?? 0m).ToString("0.00");
            //零钱是会员的钱：支付前验证会员（密码或短信验证码）
            PaymentVerify = true;
        }

        /// <summary>
        /// 确定零钱支付的金额（不大于零钱余额与未收金额），要验证时先验证会员；扣零钱由调用方做
        /// </summary>
        public override async Task Submit()
        {
            // Text that does not parse becomes 0, which the next check rejects.
            var amount = decimal.TryParse(currentPayText, out var v) ? v : 0m;
            if (amount <= 0m || amount > payAmount)
            {
                await AlertDialog.ShowErrorMessage($"支付金额须大于0且不大于{payAmount:0.00}");
                return;
            }
            // Compared against the member's balance, not the formatted text shown on open.
            if (amount > member.SmallChangeAmount)
            {
                await AlertDialog.ShowErrorMessage($"零钱不足：{member.SmallChangeAmount:0.00}");
                return;
            }
            // Verification runs here because OnInitialized sets PaymentVerify. Any result from the
            // verification dialog other than Yes leaves this dialog open without paying.
            if (PaymentVerify && await AlertDialog.ShowDialog<VerificationMemberForm, DialogResult>(new DialogCompOption()
            {
                Title = "验证会员",
                Size = BootstrapBlazor.Components.Size.Small,
                ComponentParamters = new Dictionary<string, object>()
                {
                    { nameof(VerificationMemberForm.MemberId), member.Id },
                    { nameof(VerificationMemberForm.Mobile), member.Mobile },
                }
            }) != DialogResult.Yes)
            {
                return;
            }
            await OnAcceptClick.InvokeAsync(amount);
            await Close(DialogResult.Yes);
        }
    }
}
