/*
 * Looks up a gift card by its number and, when its status is 0, offers it for sale at its advice
 * amount. Submit uploads a sale order with this one card and one payment line. Once the server
 * accepts it, Submit saves the order locally and activates the card. Activation then re-queries
 * the card and shows its balance. IsSale gates Submit: Query sets it, and a successful activation
 * clears it.
 */
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Text.Json;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member
{
    /// <summary>
    /// 礼品卡余额查询对话
    /// </summary>
    public partial class GiftCardSaleDialog : BaseDialog<DialogResult>
    {
        /// <summary>
        /// 付款方式
        /// </summary>
        private List<PayMode> PayModes { get; set; } = new List<PayMode>();

        /// <summary>
        /// 付款方式
        /// </summary>
        private PayMode? PayMode { get; set; }
        /// <summary>
        /// Typed by the user; Query trims it before the lookup.
        /// </summary>
        private string GiftCardNo { get; set; } = string.Empty;
        /// <summary>
        /// Null until assigned, so reads must check it first.
        /// </summary>
        private GiftCard? GiftCard { get; set; }
        /// <summary>
        /// PayAmount starts at 0 and IsSale starts false, so the dialog opens in its non-sale
        /// state.
        /// </summary>
        private decimal PayAmount { get; set; } = 0;

        /// <summary>
        /// 是否销售
        /// </summary>
        private bool IsSale { get; set; } = false;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // PayMode defaults to the first payment mode, or null when there is none.
            PayModes = MemberData.GetRechargePayModes();
            PayMode = PayModes.FirstOrDefault();
        }

        /// <summary>
        /// 查询礼品卡：未售的卡可以销售，售价为建议售价
        /// </summary>
        private async Task Query()
        {
            if (string.IsNullOrWhiteSpace(GiftCardNo))
            {
                await AlertDialog.ShowErrorMessage("请输入礼品卡号");
                return;
            }
            // The result replaces any card from a previous query, including with null.
            GiftCard = await Invoke(() => new MemberApi().QueryGiftCardInfo(GiftCardNo.Trim()));
            // Only status 0 allows a sale; a null card gives false.
            IsSale = GiftCard?.Status == 0;
            // GiftCard is non-null here, because IsSale is true only when the status check saw a
            // card.
            PayAmount = IsSale ? GiftCard!.AdviceAmount : 0;
        }

        /// <summary>
        /// 销售：上传礼品卡销售单，本机保存（交班汇总），再激活
        /// </summary>
        public override async Task Submit()
        {
            // Returns silently unless the queried card is for sale.
            if (!IsSale || GiftCard == null)
            {
                return;
            }
            if (PayMode == null)
            {
                await AlertDialog.ShowErrorMessage("请选择付款方式");
                return;
            }
            // The shop name falls back to the stored name when no store object is set.
            var store = BusinessConsts.Store;
            // Quantity is 1 and the single payment line pays the whole PayAmount. FinishDate is
            // local time formatted as text.
            var order = new GiftCardSaleOrder
            {
                Id = MemberBusiness.Instance.GenerateId().ToString(),
                TradeNo = MemberBusiness.Instance.NewTradeNo(),
                GroupId = GiftCard.GroupId,
                GroupNo = GiftCard.GroupNo,
                Quantity = 1,
                FaceAmount = GiftCard.FaceAmount,
                AdviceAmount = GiftCard.AdviceAmount,
                PaidAmount = PayAmount,
                PaidDesc = PayMode.Name,
                PaymentStatus = 1,
                OrderStatus = "1",
                WorkerNo = BusinessConsts.WorkerNo,
                ShopId = BusinessConsts.StoreId,
                ShopNo = BusinessConsts.StoreNo,
                ShopName = store?.Name ?? BusinessConsts.StoreName,
                PosNo = BusinessConsts.PosNo,
                SourceSign = BusinessConsts.CurrentTerminalType,
                FinishDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                ShiftId = BusinessConsts.Shift?.Id,
                ShiftNo = BusinessConsts.Shift?.No,
                ShiftName = BusinessConsts.Shift?.Name,
                Items = new List<GiftCard> { GiftCard },
                Pays = new List<GiftCardSaleOrderPay> { new() { No = PayMode.No, Name = PayMode.Name, PaidAmount = PayAmount } },
            };
            // The client id is the same generated id as the order itself.
            order.ClientId = order.Id;
            var uploaded = await Invoke(() => new MemberApi().GiftCardSale(order));
            // A null upload result returns before the local save and activation.
            if (uploaded == null)
            {
                return;
            }
            await MemberBusiness.Instance.SaveOrder(order, order.Pays);
            // Activation runs only after the sale is saved locally.
            await Activate();
        }

        /// <summary>
        /// 激活已售的礼品卡，刷新卡信息
        /// </summary>
        private async Task Activate()
        {
            // Taken before GiftCard is replaced by the refresh below.
            var cardNo = GiftCard!.CardNo;
            // A null activation result returns before the refresh, so IsSale and GiftCard keep
            // their values.
            if (await Invoke(() => new MemberApi().ActivateGiftCard(cardNo)) == null)
            {
                return;
            }
            // The re-query may return null, which is why the message reads the total with ?.
            GiftCard = await Invoke(() => new MemberApi().QueryGiftCardInfo(cardNo));
            // Clearing IsSale makes further Submit calls return at once.
            IsSale = false;
            await AlertDialog.ShowConfirm($"礼品卡{cardNo}已激活，余额{GiftCard?.TotalAmount:0.00}", "提示", false);
        }
    }
}
