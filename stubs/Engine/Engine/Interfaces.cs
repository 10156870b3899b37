// Stand-in for the outside plug-in engine (namespaces ESPEngine*, ESEngineCore*, ESBase*): the interfaces the plug-ins implement.
using ESBase.Enums;
using ESPEngine.Models;

namespace ESPEngine.BaseLibrary
{
    /// <summary>
    /// A plug-in's provider, exported through System.Composition; its EngineProxy property is set by the host.
    /// </summary>
    public interface IESPProvider
    {
        string Code { get; set; }
        string Name { get; set; }
        string AssemblyName { get; set; }
        ESPLog SubscriptionLogger { get; set; }
        ESPLog NoSubscriptionLogger { get; set; }
        IESPProvider FriendProvider { get; set; }
        int PType { get; }
        bool UsePrivateRabbitConnection { get; }
        bool Experimental { get; }
        List<string> SecondariesFN { get; set; }
        List<string> NoMassiveFN { get; set; }
        List<string> PrimariesFN { get; set; }
        ActivationModules GetActivationModules();
        void Start(bool autostart);
        void Stop();
        bool IsRunning();
        IEnumerable<ManagerInfo> GetManagerInfoList();
        IEnumerable<ConnectorInfo> GetConnectorInfoList();
        IEnumerable<TaskInfo> GetTaskInfoList();
        void Direction(string functionName, out string origin, out string destination);
        List<string> GetMassiveFollowers(string functionName);
        int MassiveOrder(string functionName);
    }

    /// <summary>
    /// A manager named by a provider's GetManagerInfoList; ManagersProxy calls reach it by Code.
    /// </summary>
    public interface IESPManager
    {
        string ProviderCode { get; set; }
        string Name { get; set; }
        string Code { get; set; }
        void Start(bool autostart);
        void Stop();
        bool IsRunning();
        (bool, string) Test();
        ERPObject Get(string functionName, List<string> ids);
        ERPObject Get(string functionName, List<string> ids, int page, int pageSize);
        object GetGen(string functionName, List<string> ids);
        object GetGen(string functionName, List<string> ids, int page, int pageSize);
        object CallFunction(string functionName, List<object> parameters);
        void Set(OperationTypeEnum operationType, ref ERPObject eRPObject);
        List<ERPObject> GetMulti(string functionName, List<string> ids, int page, int pageSize);
        ESPEvent Transcode(string payload, string routingKey, IDictionary<string, object> header);
        ESPEvent Transcode(string message, List<object> parameters, out string tag);
        string Serialize(ESPEvent eSPEvent);
        List<ERPObject> GetMassive(string functionName, int page, int pageSize);
        void Configure();
        bool IsSWALive();
        void Dispose();
        string Info();
        List<ESPEvent> GetCacheRelatedEvents(ESPEvent eSPEvent);
        List<string> GetInstances();
        string GetFileFromNamespace(string nspace);
    }

    public interface IESPParameters
    {
        IEnumerable<ParameterInfoObject> GetParameters();
    }

    /// <summary>
    /// A task named by a provider's GetTaskInfoList; the host runs GoTask on DefaultTimeExpression and at boot.
    /// </summary>
    public interface IESPTask
    {
        IESPProvider ParentProvider { get; set; }
        string Name { get; set; }
        string Code { get; set; }
        bool StartRequested { get; set; }
        bool IsBootStarted { get; set; }
        string Instance { get; set; }
        DateTime? Date { get; set; }
        string[] Parameters { get; set; }
        Dictionary<string, string> LaunchParameters { get; set; }
        bool HasInstances { get; set; }
        bool DefaultScheduled { get; }
        bool Schedulable { get; }
        string DefaultTimeExpression { get; }
        bool Hidden { get; }
        bool IsBootStarting { get; }
        bool ResetErrorsOnSuccess { get; }
        int? MinimumDowntimeInMinutes { get; }
        int BootStartingMinutesDelay { get; }
        bool IgnoreOnGentleStop { get; }
        bool DisableForceStartTask { get; }
        bool Secret { get; }
        void GoTask();
        List<string> GetInstances();
        ActivationModules GetActivationModules();
    }
}
