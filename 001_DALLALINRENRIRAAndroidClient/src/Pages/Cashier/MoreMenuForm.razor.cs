using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness;


namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    /// <summary>
    /// 更多菜单
    /// </summary>
    public partial class MoreMenuForm : BaseDialog<DialogResult>
    {

        List<Module> DataSource;
        EventCallback<TransparentEventArgs> OnAcceptClickEvent; [Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }
    }
}
