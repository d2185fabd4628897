/*
 * Declares the Secondary component's IsSecondary parameter, which a parent supplies, and a private
 * boolean field.
 */
using Microsoft.AspNetCore.Components;

namespace DALLALIN.RENRIRA.AndroidClient;

public partial class Secondary : ComponentBase
{
    private bool hasNewProductDialog;

    /// <summary>
    /// 是否为次屏
    /// </summary>
    [Parameter]
    public bool IsSecondary { get; set; }
}
