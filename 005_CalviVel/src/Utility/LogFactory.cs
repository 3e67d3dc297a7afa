/*
 * Provides one shared log4net logger, named "CalviVel", for the program.
 */
using log4net;
using log4net.Layout;

namespace CalviVel.Utility
{
    public class LogFactory
    {
        public static ILog Log { get; } = LogManager.GetLogger("CalviVel");
    }
}
