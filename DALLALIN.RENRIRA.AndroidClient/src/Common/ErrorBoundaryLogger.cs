/*
 * Implements Blazor's error boundary logger by sending each exception to LogUtil.Error with the
 * "ErrorBoundary" tag, finishing synchronously.
 */
using Microsoft.AspNetCore.Components.Web;

namespace DALLALIN.RENRIRA.AndroidClient.Common
{
    public class ErrorBoundaryLogger : IErrorBoundaryLogger
    {
        public ValueTask LogErrorAsync(Exception exception)
        {
            LogUtil.Error(exception, "ErrorBoundary");
            return ValueTask.CompletedTask;
        }
    }
}
