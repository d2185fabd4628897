// Stand-in for Mono.Android's Java.Lang.Thread: the process-wide handler of uncaught exceptions.
// The handler set here is called for exceptions no .NET code caught.
namespace Java.Lang
{
    /// <summary>
    /// The first non-null handler set subscribes to AppDomain.UnhandledException, which calls
    /// whatever handler is current and wraps non-Throwable exceptions in a Throwable.
    /// </summary>
    public class Thread : Object
    {
        private static IUncaughtExceptionHandler _defaultUncaughtExceptionHandler;

        public static Thread CurrentThread() => new Thread();

        public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler
        {
            get => _defaultUncaughtExceptionHandler;
            set
            {
                if (_defaultUncaughtExceptionHandler == null && value != null)
                {
                    AppDomain.CurrentDomain.UnhandledException += (s, e) =>
                    {
                        var ex = e.ExceptionObject as System.Exception;
                        _defaultUncaughtExceptionHandler?.UncaughtException(CurrentThread(), ex as Throwable ?? new Throwable(ex?.Message, ex));
                    };
                }
                _defaultUncaughtExceptionHandler = value;
            }
        }

        public interface IUncaughtExceptionHandler
        {
            void UncaughtException(Thread t, Throwable e);
        }
    }
}
