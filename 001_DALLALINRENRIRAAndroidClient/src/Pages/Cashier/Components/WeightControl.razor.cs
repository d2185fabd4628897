using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

using BootstrapBlazor.Components;
using Color = BootstrapBlazor.Components.Color;
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier.Components;

public partial class WeightControl:BaseComponent,IDisposable
{
    private Color color;
    private string statusName;
    private string price;
    private string amount;
    private string weightNumUnit;
    private string weightNum;
    private string productName;
    private string weightStatusColor;
    private WeightStatusEnum WeightStatus;
    private decimal Weight;

    /// <summary>
    /// Starts false, unlike ProductCategoryControl and ShopingCartList, where it starts true.
    /// </summary>
    private bool shouldRender;

    public void Dispose()
    {
    }
}
