/*
 * Exception whose message is shown to the user. GetException is the factory used by
 * ObjectExtend.ReturnOrThrow and simply calls the one-argument constructor.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 提示消息异常
    /// 消息直接展示给用户
    /// </summary>
    public class MessageException : Exception
    {
        public MessageException(string message) : base(message)
        {
        }

        public MessageException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public static MessageException GetException(string message)
        {
            return new MessageException(message);
        }
    }
}
