/*
 * Keeps one process-wide IApplicationSession. The first GetInstance call creates an
 * ApplicationSessionMain, stores it and reloads the persisted settings before returning it.
 */
using System.Windows;
using DALTEDOR.ApplicationLevel.Properties;

namespace DALTEDOR.ApplicationLevel
{
    public class ApplicationSession
    {
        private static IApplicationSession _applicationSession;

        public static IApplicationSession GetInstance()
        {
            if (_applicationSession == null)
            {
                SetApplicationSession(new ApplicationSessionMain());
            }
            return _applicationSession;
        }

        private static void SetApplicationSession(IApplicationSession applicationSession)
        {
            _applicationSession = applicationSession;
            // Reload drops any in-memory setting changes and rereads the stored values, so every
            // call to SetApplicationSession resets the settings.
            Settings.Default.Reload();
        }

        public static bool ApplyForAllJobs { get; set; }
    }
}
