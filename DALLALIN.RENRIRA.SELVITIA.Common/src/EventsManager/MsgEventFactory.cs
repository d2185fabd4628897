/*
 * Lazily creates a single MsgEventsContainer on the first read of EventsContainer and returns that
 * same instance on every later read.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Common.EventsManager;

public class MsgEventFactory
{
    private static MsgEventsContainer _msgEventsContainer;

    /// <summary>
    /// 事件容器
    /// </summary>
    public static MsgEventsContainer EventsContainer
    {
        get
        {
            if (_msgEventsContainer == null)
            {
                _msgEventsContainer = new MsgEventsContainer();
            }

            return _msgEventsContainer;
        }
    }
}
