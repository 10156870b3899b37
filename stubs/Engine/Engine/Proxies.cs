// Stand-in for the outside plug-in engine (namespaces ESPEngine*, ESEngineCore*, ESBase*): the proxies the plug-ins call; the host implements them.
using ESBase.Enums;
using ESPEngine.BaseLibrary;
using ESPEngine.Services;
using Microsoft.AspNetCore.Mvc;

namespace ESPEngine.BaseLibrary.ESPEngine.BaseLibrary
{
    /// <summary>
    /// Starts and stops the managers (and connectors) of the provider it was given to.
    /// </summary>
    public abstract class ProviderProxy
    {
        public abstract void StartMyManagers(bool autostart);
        public abstract void StopMyManagers();
        public abstract bool MyManagersAreRunning();
        public abstract void StartMyConnectors(string managerCode, bool autostart);
        public abstract void StopMyConnectors(string managerCode);
        public abstract bool MyConnectorsAreRunning();
    }
}

namespace ESPEngine.Managers
{
    /// <summary>
    /// Routes calls to the manager whose code is given.
    /// </summary>
    public abstract class ManagersProxy
    {
        public abstract bool Set(OperationTypeEnum operationType, ref ERPObject eRPObject, string managerCode);
        public abstract object GetGen(string functionName, List<string> ids, string managerCode);

        public object GetGen(string functionName, string managerCode)
        {
            return GetGen(functionName, null, managerCode);
        }
    }
}

namespace ESEngineCore
{
    /// <summary>
    /// Databases of the plug-ins.
    /// </summary>
    public abstract class DBProxy
    {
        public abstract T CreateCustomDB<T>() where T : class;
    }

    /// <summary>
    /// Logs a failure; ApiException also answers the request with it.
    /// </summary>
    public class ESExceptionProxy
    {
        public IActionResult ApiException(Exception ex, string request, string message)
        {
            ManageException(ex, request, message);
            return new ObjectResult(new { message, error = ex.Message }) { StatusCode = 500 };
        }

        public void ManageException(Exception ex, string info, string message = null)
        {
            LogService.Error(ex, $"{message} {info}".Trim());
        }
    }
}
