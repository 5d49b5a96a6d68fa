using NLog;

namespace CLUBAPP.Helpers
{
    /// <summary>
    /// The app's NLog logger.
    /// </summary>
    public static class NLogHelper
    {
        public static readonly Logger log = LogManager.GetLogger("CLUBAPP");
    }
}
