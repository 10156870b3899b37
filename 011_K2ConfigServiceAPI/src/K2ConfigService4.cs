/*
 * Runs one K2ConfigHandler as a Windows service, built from the application's default settings for
 * log verbosity, culture and server folder.
 */
using System.ServiceProcess;
using K2ConfigHandlerAPI;

namespace K2ConfigServiceAPI
{
    static class K2ConfigService4
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new K2ConfigHandler("K2ConfigHandler4",
                                        "Resource Kit configuration handler (M4GO)",
                                        Properties.Settings.Default.LogVerbose,
                                        Properties.Settings.Default.Culture,
                                        Properties.Settings.Default.K2ServerFolder,
                                        true)
            };
            // ServiceBase.Run blocks and dispatches start and stop requests from the service
            // control manager until the service ends.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
