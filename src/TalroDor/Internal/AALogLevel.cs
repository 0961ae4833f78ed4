/*
 * Log level given to AALog.SetLogLevel.
 */
namespace TalroDor.Internal
{
    public enum AALogLevel
    {
    }
}
