/*
 * Renders the layout shell: a MudBlazor theme provider fed by CustomTheme, then popover, snackbar
 * and overlay providers, and finally the routed page body. Each page shown in this layout
 * therefore comes after these providers in the render tree. The sequence numbers 0 to 9 label each
 * frame for Blazor's diffing, so they must stay unique and in order if frames are added or moved.
 */
#pragma warning disable
namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout
{
    public partial class BaseLayout
    {
        protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<global::MudBlazor.MudThemeProvider>(0);
            // CustomTheme is a getter that builds a new MudTheme, so each render passes a fresh
            // theme instance.
            __builder.AddComponentParameter(1, "Theme", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.MudTheme>(CustomTheme));
            __builder.CloseComponent();
            __builder.AddMarkupContent(2, "\r\n");
            __builder.OpenComponent<global::MudBlazor.MudPopoverProvider>(3);
            __builder.CloseComponent();
            __builder.AddMarkupContent(4, "\r\n\r\n");
            __builder.OpenComponent<global::MudBlazor.MudSnackbarProvider>(5);
            __builder.CloseComponent();
            __builder.AddMarkupContent(6, "\r\n");
            __builder.OpenComponent<global::DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.OverlayCompProvider>(7);
            __builder.CloseComponent();
            __builder.AddMarkupContent(8, "\r\n");
            // Body goes last, so page content renders after all four providers.
            __builder.AddContent(9, Body);
        }
    }
}
#pragma warning restore
