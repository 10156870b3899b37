// Stands in for System.ServiceProcess.ServiceController, whose Status throws NotImplementedException
// under Mono: it asks the Service Control Manager stand-in (scm.c, reached through the advapi32
// dllmap of K2ConfigHandlerAPI.dll.config) for the status the service last reported with
// SetServiceStatus. Compiled into K2ConfigHandlerAPI, whose namespace finds it before the using.
using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace K2ConfigHandlerAPI
{
    public class ServiceController
    {
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool QueryServiceStatus(IntPtr handle, out K2ConfigHandler.ServiceStatus serviceStatus);

        public string ServiceName { get; }

        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public ServiceControllerStatus Status
        {
            get
            {
                K2ConfigHandler.ServiceStatus oStatus;
                if (!QueryServiceStatus(IntPtr.Zero, out oStatus)) throw new InvalidOperationException("Cannot query service " + ServiceName);
                return (ServiceControllerStatus)(int)oStatus.dwCurrentState;
            }
        }
    }
}
