/*
 * Keeps an ordered list of open pages and overlays so that a back action can target the most
 * recent one. Add, Remove and Clear change the list while holding a mutex. GoBack reads the last
 * entry under the lock and acts on it after releasing it: a page with a navigation bar goes back,
 * and a non-modal overlay closes. GoBack does not remove the entry itself.
 */
using DALLALIN.RENRIRA.SELVITIA.Client.Components;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Common;

public class NavBackManager
{
    private readonly List<BaseComp> _navItems = new();

    private readonly Mutex mutex = new Mutex();

    public async Task Add(BaseComp comp)
    {
        // A null comp is only logged. It still reaches the lock, but it fails the type test, so
        // nothing is added.
        if (comp == null)
        {
            LogUtil.ConsoleLog("这是一个空的导航对象");
        }
        await InvokeInLock(() =>
        {
            // Only pages and overlays are tracked; other BaseComp kinds are ignored. Adding the
            // same instance twice stores it twice.
            if (comp is BasePage || comp is BaseOverlayComp)
            {
                _navItems.Add(comp);
            }
            return Task.CompletedTask;
        });
    }

    public async Task Clear()
    {
        await InvokeInLock(() =>
        {
            _navItems.Clear();
            return Task.CompletedTask;    
        });
    }

    public async Task GoBack()
    {
        var baseComp = await InvokeInLock(()=> Task.FromResult(_navItems.LastOrDefault()));
        if (baseComp != null)
        {
            if (baseComp is BasePage)
            {
                var basePage = (baseComp as BasePage);
                // A page without a RefNavBarComp is left as it is, so a back action does nothing
                // for it.
                if (basePage.RefNavBarComp != null)
                {
                    await basePage.GoBack();
                }
            }
            else if (baseComp is BaseOverlayComp)
            {
                var overlayComp = (baseComp as BaseOverlayComp);
                // A back action never closes a modal overlay.
                if (!overlayComp.IsModal)
                {
                    await overlayComp.Close();
                }
            }
        }
    }

    public async Task Remove(BaseComp baseComp)
    {
        await InvokeInLock(() =>
        {
            if (_navItems.Contains(baseComp))
                _navItems.Remove(baseComp);
            return Task.CompletedTask;    
        });
    }

    private Task InvokeInLock(Func<Task> action)
    {
        mutex.WaitOne(); // waiting on lock
        try
        {
            return action();
        }
        finally
        {
            mutex.ReleaseMutex(); // exits lock to allow others to lock
        }
    }

    private Task<T> InvokeInLock<T>(Func<Task<T>> func)
    {
        mutex.WaitOne(); // waiting on lock
        try
        {
            return func();
        }
        finally
        {
            mutex.ReleaseMutex(); // exits lock to allow others to lock
        }
    }
}
