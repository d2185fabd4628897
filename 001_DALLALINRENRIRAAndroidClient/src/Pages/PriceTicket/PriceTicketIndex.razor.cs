using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.Maui.Controls;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Pages.PriceTicket;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System;
using System.Collections.Generic;
using ZXing;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.PriceTicket
{
    [Route("/priceticket-index")]
    public partial class PriceTicketIndex : BasePage, IDisposable
    {
        [Inject]
        NavigationManager navigationManager { get; set; }

        KeyboardComp keyboard;

        string searchText = "";

        List<ProductCategory> subCategorys = new List<ProductCategory>();
        /// <summary>
        /// This has no initializer and no nullable annotation, so it is null until a category is
        /// assigned.
        /// </summary>
        ProductCategory subSelectedCategory;

        ProductCategory mainCategorySelected;

        List<ProductExt> products = new List<ProductExt>();

        List<ProductExt> allProducts = new List<ProductExt>();

        List<ProductExt> selectedProducts = new List<ProductExt>();

        /// <summary>
        /// AddMonths clamps the day to the target month's length, so a start on the 31st can land
        /// on the 30th or earlier.
        /// </summary>
        DateTime specDate = DateTime.Today.AddMonths(6);
      
        /// <summary>
        /// This is separate from searchText, so the two can differ once the input changes.
        /// </summary>
        String lastSearchText = "";

        public void Dispose()
        {
        }
    }
}
