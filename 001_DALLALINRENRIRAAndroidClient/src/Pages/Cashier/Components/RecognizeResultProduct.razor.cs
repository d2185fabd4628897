using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidModel;

using BootstrapBlazor.Components;
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier.Components;
using Member = DALLALIN.RENRIRA.AndroidModel.Member;

public partial class RecognizeResultProduct:IDisposable
{
    private int fontSize;
    /// <summary>
    /// Starts empty; allProductsMap starts null.
    /// </summary>
    private List<ProductExt> AIProductResult = new List<ProductExt>();
    private SystemFont systemFont;
    private Alignment alignment;
    
    private bool showPicture;
    private bool hidePrice;
    private bool showBarcode;
    private bool showUsejin;
    private bool showUnit;
    private int newProductDay;
    private string productParameter;
    private Dictionary<string, ProductExt> allProductsMap;

    [Parameter]
    public Member member { get; set; }

    /// <summary>
    /// Sends a ProductExt and an OrderItemJoinType together in one Tuple.
    /// </summary>
    [Parameter]
    public EventCallback<Tuple<ProductExt, OrderItemJoinType>> OnClick { get; set; }

    public void Dispose()
    {
    }
}
