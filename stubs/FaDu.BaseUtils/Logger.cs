// Stand-in for the maker's FaDu.BaseUtils library, which no registry serves: only the members the
// plug-in calls, handing the work on to log4net.
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace FaDu.BaseUtils
{
    public static class Logger
    {
        static Logger()
        {
            BasicConfigurator.Configure(new ConsoleAppender { Layout = new PatternLayout("%date %level %logger - %message%newline") });
        }

        public static ILog GetCustomLogger(string name)
        {
            return LogManager.GetLogger(name);
        }

        public static void Error(string message)
        {
            LogManager.GetLogger(typeof(Logger)).Error(message);
        }
    }
}
