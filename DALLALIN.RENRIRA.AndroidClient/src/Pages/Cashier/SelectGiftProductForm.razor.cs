/*
 * Dialog for picking gift products of a promotion. On init it turns the promotion's gifts into
 * display rows, filling missing names and barcodes from the sellable product list. Matched filters
 * those rows by search text, Toggle adds or removes the matching gift, and Submit sends the chosen
 * PromotionGiftProduct list to the caller.
 */
using DALLALIN.RENRIRA.AndroidCommon;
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

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // A missing promotion order gives no rows rather than an exception.
            giftProductDataSource = promotionOrder?.GiftProducts ?? new List<PromotionGiftProduct>();
            selectGiftProduct = new List<PromotionGiftProduct>();
            var allProducts = ProductBusiness.Instance.GetPosCanSaleProduct() ?? new List<ProductExt>();
            products = giftProductDataSource.Select(x =>
            {
                // A gift whose product is not among the sellable products keeps only its own name,
                // barcode and Price.
                var product = allProducts.Find(p => p.Id == x.ProductId);
                // Name and barcode prefer the gift's own values, while the price prefers the
                // catalog SalePrice and falls back to the gift's Price.
                return new GiftProductExtend()
                {
                    ProductId = x.ProductId,
                    ProductName = x.ProductName ?? product?.Name,
                    Barcode = x.Barcode ?? product?.BarCode,
                    Quantity = x.Quantity,
                    SalePrice = product?.SalePrice ?? x.Price,
                };
            }).ToList();
        }

        /// <summary>
        /// Names match by substring and barcodes only exactly; blank or whitespace text shows every
        /// row.
        /// </summary>
        private List<GiftProductExtend> Matched => string.IsNullOrWhiteSpace(searchText) ? products
            : products.FindAll(x => (x.ProductName ?? "").Contains(searchText) || x.Barcode == searchText);

        private void Toggle(GiftProductExtend product)
        {
            var gift = giftProductDataSource.Find(x => x.ProductId == product.ProductId);
            // Remove returns false when the gift was not chosen, so one call both selects and
            // deselects.
            if (!selectGiftProduct.Remove(gift))
            {
                selectGiftProduct.Add(gift);
            }
        }

        /// <summary>
        /// 确认：选中的赠品
        /// </summary>
        public override async Task Submit()
        {
            // Submitting with nothing chosen shows an error and keeps the dialog open.
            if (selectGiftProduct.Count == 0)
            {
                await AlertDialog.ShowErrorMessage("请选择赠品");
                return;
            }
            // The caller receives the original gift objects, not the display rows.
            await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, selectGiftProduct));
            await Close(DialogResult.Yes);
        }
    }
}
