using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using BootstrapBlazor.Components;

using DALLALIN.RENRIRA.AndroidModel.DataModels;
using Microsoft.AspNetCore.Components;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class SelectGiftProductForm : BaseDialog<DialogResult>
    {
        [Parameter]
        public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }
        [Parameter]        
        public PromotionOrder promotionOrder { get; set; }
        /// <summary>
        /// Both gift lists start null, not empty, so check for null before reading them.
        /// </summary>
        private List<PromotionGiftProduct> giftProductDataSource = null;
        private List<PromotionGiftProduct> selectGiftProduct = null;
        /// <summary>
        /// Unlike the two lists above, products starts empty.
        /// </summary>
        List<GiftProductExtend> products = new List<GiftProductExtend>();
        private string searchText;
       
        protected override bool EnabledShortcutKey => true;
        /// <summary>
        /// Row type private to this form: one gift product line with its barcode, name, quantity,
        /// price and id.
        /// </summary>
        private class GiftProductExtend
        {
            public string Barcode { get; set; }
            public string ProductName { get; set; }
            public decimal Quantity { get; set; }
            public decimal SalePrice { get; set; }
            public string ProductId { get; set; }
           
        }
    }
}
