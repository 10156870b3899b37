// Stand-in for the outside plug-in engine (namespaces ESPEngine*, ESEngineCore*, ESBase*): the model classes the plug-ins use.
namespace ESPEngine.Models
{
    /// <summary>
    /// Application modules a provider declares; the stand-in host reads none of them.
    /// </summary>
    public class ActivationModules
    {
        public List<ActivationModule> ActMods { get; set; }
    }

    public class ActivationModule
    {
        public string Application { get; set; }
        public List<string> Modules { get; set; }
    }

    /// <summary>
    /// A manager of a provider: the host creates ClassNamespace from AssemblyName and routes calls by Code.
    /// </summary>
    public class ManagerInfo
    {
        public string AssemblyName { get; set; }
        public string ClassNamespace { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A task of a provider: the host creates ClassNamespace from AssemblyName and runs it on its cron expression.
    /// </summary>
    public class TaskInfo
    {
        public string AssemblyName { get; set; }
        public string ProviderCode { get; set; }
        public string ClassNamespace { get; set; }
        public string TaskCode { get; set; }
        public string TaskName { get; set; }
    }

    public class ConnectorInfo
    {
    }

    public class ParameterInfoObject
    {
    }

    public class ESPEvent
    {
    }

    public class ESPLog
    {
    }

    public enum ESPProviderTypes
    {
        ActiveProvider = 0
    }
}
