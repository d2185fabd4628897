/*
 * Pairs a stop callback with a task holding a boolean result.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;

public class CountDownReference
{
    public Func<Task> Stop { get; set; }

    public Task<bool> Result { get; set; }
}
