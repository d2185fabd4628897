/*
 * Options for OverlayCompService.ShowAsync; AutoClose defaults to true, meaning non-modal.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Client.Common;

public class OverlayOptions
{
    public bool AutoClose { get; set; } = true;
}
