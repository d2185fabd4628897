/*
 * Passes each exception reported by a Blazor error boundary to the shared error log, tagged
 * "ErrorBoundary".
 */
using Microsoft.AspNetCore.Components.Web;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Common;

public class ErrorBoundaryLogger : IErrorBoundaryLogger
{
    public ValueTask LogErrorAsync(Exception exception)
    {
        RENRIRA.SELVITIA.Common.LogUtil.Error(exception,"ErrorBoundary");
    
        return ValueTask.CompletedTask;
    }
}
