/*
 * Base for business services: each instance takes the shared DataCache from the running app's
 * service container when it is built, and helper methods turn a condition into a thrown message
 * exception.
 */
using Microsoft.Extensions.DependencyInjection;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services;

public abstract class BaseService
{
    private readonly DataCache _dataCache = IPlatformApplication.Current!.Services.GetRequiredService<DataCache>();
    protected DataCache DataCache => _dataCache;

    protected void ThrowMsgEx(string msg)
    {
        throw MessageException.GetException(msg);
    }

    protected void ThrowMsgExIF(bool isThrow, string msg)
    {
        if (isThrow)
            ThrowMsgEx(msg);
    }
}
