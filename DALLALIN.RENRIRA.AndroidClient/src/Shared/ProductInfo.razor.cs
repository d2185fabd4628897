/*
 * Code-behind for a product grid. It takes a list of products, a price type, an optional member
 * and a click callback that receives a product together with an OrderItemJoinType. It also keeps
 * display settings such as column and row counts, font, alignment, sort order and picture style.
 * Products are held as rows of ProductExtDetailData, and each entry pairs a product with its click
 * action.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
namespace DALLALIN.RENRIRA.AndroidClient.Shared
{
    public partial class ProductInfo : ComponentBase
    {
        private const int USE_VIRTUAL_LIST_COUNT = 100;
        private bool hidePrice;
        private bool showBarcode;
        private bool showUsejin;
        private bool showUnit;
        private int newProductDay;
        private string showPriceType;
        private bool showPicture;
        private bool mallFlag;
        private string plusPriceText;
        private string priceText;
        private int colCount;
        private int rowCount;
        private int fontSize;
        private ProductOrderByType sortType;
        private ImageType showPictureType;
        private Alignment alignment;
        private SystemFont systemFont;
        /// <summary>
        /// Each inner list is one row of cells; virtualizeComponent is typed so that it renders one
        /// whole inner list per item.
        /// </summary>
        private List<List<ProductExtDetailData>> productList = new List<List<ProductExtDetailData>>();//产品明细
        private string newProductDayStr;
        private string productParameter;
        private string showProductImageStyle;
        private bool enableProductStyle;
        private Virtualize<List<ProductExtDetailData >>? virtualizeComponent;

        [Parameter]
        public PriceTypeEnum priceType { get; set; }
        [Parameter]
        public List<ProductExt> Products { get; set; }
        [Parameter]
        public Member member { get; set; } = null;
        [Parameter]
        public EventCallback<Tuple<ProductExt, OrderItemJoinType>> OnClick { get; set; }
        /// <summary>
        /// Pairs one product with the Action that is run for its cell.
        /// </summary>
        public class ProductExtDetailData
        {
            public ProductExt Product { get; set; }
            public Action ClickAction {get;set;}
        }
        bool shouldRender = true;
        int lastProductHashCode;

        [Inject]
        private IJSRuntime JSRuntime { get; set; }
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
        /// <summary>
        /// The template argument packs a row and its display settings into nested value tuples; the
        /// eighth type argument of the inner tuple is its TRest slot, which holds seven more
        /// values, starting with an int and the SystemFont.
        /// </summary>
        private RenderFragment< ValueTuple<List<ProductExtDetailData>,ValueTuple<PriceTypeEnum, bool, bool, string, bool, bool, string, ValueTuple<int, SystemFont, bool, Member,int,int,int>>>> ProductDisplay;

    }
}
