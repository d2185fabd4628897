/*
 * Shows the products an AI scale reports. On init it indexes the sellable products by Id and
 * subscribes to the recognition message. Each message replaces the result list with the matching
 * products, and Dispose removes the subscription.
 */
using DALLALIN.RENRIRA.AndroidBusiness;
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

    /// <summary>
    /// 接收AI秤的识别结果（商品编号）
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Grouping by Id keeps the first product for a repeated Id, so ToDictionary cannot throw
        // on a duplicate key.
        allProductsMap = (ProductBusiness.Instance.GetPosCanSaleProduct() ?? new List<ProductExt>())
            .GroupBy(x => x.Id).ToDictionary(x => x.Key, x => x.First());
        EventsManager.MsgEvent.Receive("AISteelyard_RecognizeResult", OnRecognizeResult, this);
    }

    private Task OnRecognizeResult(object sender, EventsManager.MsgEventArgs args)
    {
        var productIds = args.Data as List<string> ?? new List<string>();
        // Ids missing from the index are dropped, and the rest keep the order they had in the
        // message.
        AIProductResult = productIds.Where(x => allProductsMap.ContainsKey(x)).Select(x => allProductsMap[x]).ToList();
        // InvokeAsync runs the re-render on the component's dispatcher, since the message may
        // arrive on another thread.
        return InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        EventsManager.MsgEvent.RemoveListener("AISteelyard_RecognizeResult", OnRecognizeResult, this);
    }
}
