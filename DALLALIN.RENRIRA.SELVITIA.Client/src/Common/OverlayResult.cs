namespace DALLALIN.RENRIRA.SELVITIA.Client.Common;

/// <summary>
/// Represents the result of a dialog or panel.
/// </summary>
public class OverlayResult
{
    /// <summary>
    /// Gets the data that was returned from the dialog or panel.
    /// </summary>
    public object? Data { get; }

    /// <summary>
    /// Gets the type of the data (the type of the data that was returned from the dialog or panel).
    /// </summary>
    public Type DataType { get; }

    /// <summary>
    /// Gets a boolean telling whether the result is canceled or not.
    /// </summary>
    public bool Canceled { get; }

    /// <summary>
    /// DataType comes from the caller and may be null when created through Ok without a type.
    /// </summary>
    protected internal OverlayResult(object? data, Type resultType, bool canceled)
    {
        this.Data = data;
        this.DataType = resultType;
        this.Canceled = canceled;
    }

    /// <summary>
    /// Creates a result indicating the action was done.
    /// </summary>
    public static OverlayResult Ok<T>(T result)
    {
        return Ok<T>(result, null);
    }

    public static OverlayResult Ok<T>(T result, Type? dialogType)
    {
        return new OverlayResult(result, dialogType, false);
    }

    /// <summary>
    /// Creates a result indicating the action was canceled.
    /// </summary>
    public static OverlayResult Cancel()
    {
        // A cancel result carries no data and reports object as its type.
        return new OverlayResult(null, typeof(object), true);
    }
}
