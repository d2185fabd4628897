/*
 * Holds request parameters as plain settable properties with no validation.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;

public class BaseDataRequest
{
    /// <summary>
    /// Not initialized, so it stays null unless the caller assigns it.
    /// </summary>
    public List<long> ids { get; set; }

    public long id { get; set; }
    public string no { get; set; }

    public string keyword { get; set; }
}
