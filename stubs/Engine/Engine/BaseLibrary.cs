// Stand-in for the outside plug-in engine (namespaces ESPEngine*, ESEngineCore*, ESBase*): the objects and helpers the plug-ins use.
using System.Globalization;
using ESEngineCore;
using ESPEngine.BaseLibrary.ESPEngine.BaseLibrary;
using ESPEngine.Managers;

namespace ESPEngine.BaseLibrary
{
    /// <summary>
    /// The object a Set carries to a manager and back (by ref).
    /// </summary>
    public class ERPObject
    {
        public string FunctionName { get; set; }
        public object Object { get; set; }
        public object OtherObj { get; set; }

        public static ERPObject GetEmptyERPObject()
        {
            return new ERPObject();
        }

        public override string ToString()
        {
            return $"{nameof(FunctionName)}: {FunctionName}, {nameof(Object)}: {Object}, {nameof(OtherObj)}: {OtherObj}";
        }
    }

    /// <summary>
    /// The ids list of a GetGen.
    /// </summary>
    public static class ESPObject
    {
        public static List<string> CreateIds(params string[] ids)
        {
            return new List<string>(ids);
        }

        public static string FlatIds(List<string> ids)
        {
            return ids == null ? string.Empty : string.Join("|", ids);
        }
    }

    public static class ESPUtils
    {
        /// <summary>
        /// Invariant ISO text of a date, with the time when withTime is set.
        /// </summary>
        public static string FormatDateToString(DateTime date, bool withTime)
        {
            return date.ToString(withTime ? "yyyy-MM-ddTHH:mm:ss" : "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Ignore() is the answer of a plug-in that does not handle a call: the host then asks the next one.
    /// </summary>
    public static class EngineBehaviour
    {
        private static readonly object m_Ignore = new object();

        public static object Ignore()
        {
            return m_Ignore;
        }

        public static bool IsIgnore(object result)
        {
            return ReferenceEquals(result, m_Ignore);
        }
    }

    /// <summary>
    /// What the host gives each plug-in: set into every writable property of this type.
    /// </summary>
    public class EngineProxy
    {
        public ProviderProxy ProviderProxy { get; set; }
        public ManagersProxy ManagersProxy { get; set; }
        public ESExceptionProxy ESExceptionProxy { get; set; }
        public DBProxy DBProxy { get; set; }
        public bool ESPIsRunning { get; set; }
        public string Subscription { get; set; }
    }
}
