// Stand-in for Debug.unityLogger: a switch for the console output.
namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public partial class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static partial class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();
    }
}
