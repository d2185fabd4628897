using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using System.Text.Json.Serialization;

using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Pages;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using SQLite;
using DALLALIN.RENRIRA.AndroidBusiness;
using static SQLite.SQLite3;
using DALLALIN.RENRIRA.AndroidCommon.Helpers;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class ProductCreateNewDialog : BaseDialog<ProductExt>
    {

        string unitId;

        string supplierId;

        string weightWay;

        TreeData category;

        string barCode;

        string productName;

        string productArea;

        string price;

        string purPrice;

        string memberPrice;

        decimal initStock;

        bool stockFlag;

        int validDays;

        EventCallback<TransparentEventArgs> OnAcceptClickEvent;[Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }

         
        [Parameter] public string inputVal { get; set; }

        List<TreeViewItem<TreeData>> productCategory;

        List<SelectedItem> suppliers;

        List<SelectedItem> units;

        List<SelectedItem> weightWays;
         
        protected override bool EnabledShortcutKey => true;

        ProductExt _product;
        string saveAndInsertKey;

        Dictionary<string, string> _productInfoMap;
        Dictionary<string, string> _productDefault;
        bool isDisabled;
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
    }
}
