using System.Diagnostics;
using System.Net.Http;
using Microsoft.Extensions.Logging;

namespace K2Data
{
    /// <summary>
    /// Service log: each entry goes to the service's event log when it has one and to the ILogger
    /// when one is given; either may be null.
    /// </summary>
    public class K2ServiceLog
    {
        private readonly EventLog? m_EventLog;

        /// <summary>
        /// Opens the event log LogName with the source Source, registering the source when it is
        /// missing. Where no event log can be had (no rights, no Windows event log) the entries
        /// go to the ILogger only.
        /// </summary>
        public K2ServiceLog(string LogName, string Source)
        {
            try
            {
                if (!EventLog.SourceExists(Source)) EventLog.CreateEventSource(Source, LogName);
                m_EventLog = new EventLog(LogName, ".", Source);
            }
            catch (Exception)
            {
                m_EventLog = null;
            }
        }

        private static void Write(K2ServiceLog? Log, ILogger? Logger, LogLevel Level, EventLogEntryType Type, string ClassName, string MethodName, string Message, Exception? Exception, object[]? Args)
        {
            // Args fill the {0}.. placeholders of Message, as string.Format does.
            if (Args != null && Args.Length > 0) Message = string.Format(Message, Args);
            string strEntry = ClassName + "." + MethodName + ": " + Message;
            if (Exception != null) strEntry += "\r\n" + Exception.ToString();
            if (Log != null && Log.m_EventLog != null)
            {
                try { Log.m_EventLog.WriteEntry(strEntry, Type); }
                catch (Exception) { }
            }
            if (Logger != null) Logger.Log(Level, Exception, "{Class}.{Method}: {Message}", ClassName, MethodName, Message);
        }

        public static void LogInformation(K2ServiceLog? Log, ILogger? Logger, string ClassName, string MethodName, string Message, params object[] Args)
        {
            Write(Log, Logger, LogLevel.Information, EventLogEntryType.Information, ClassName, MethodName, Message, null, Args);
        }

        public static void LogWarning(K2ServiceLog? Log, ILogger? Logger, string ClassName, string MethodName, string Message, params object[] Args)
        {
            Write(Log, Logger, LogLevel.Warning, EventLogEntryType.Warning, ClassName, MethodName, Message, null, Args);
        }

        public static void LogError(K2ServiceLog? Log, ILogger? Logger, string ClassName, string MethodName, string Message, params object[] Args)
        {
            Write(Log, Logger, LogLevel.Error, EventLogEntryType.Error, ClassName, MethodName, Message, null, Args);
        }

        public static void LogException(K2ServiceLog? Log, ILogger? Logger, string ClassName, string MethodName, Exception Exception)
        {
            Write(Log, Logger, LogLevel.Error, EventLogEntryType.Error, ClassName, MethodName, Exception.Message, Exception, null);
        }

        /// <summary>
        /// A call answered with a non-success status: logs the URL and the status.
        /// </summary>
        public static void LogAPINotCompleted(K2ServiceLog? Log, ILogger? Logger, string ClassName, string MethodName, HttpResponseMessage Response, string URL)
        {
            Write(Log, Logger, LogLevel.Error, EventLogEntryType.Error, ClassName, MethodName, K2Translate.apiNotCompleted(URL, Response != null ? Response.StatusCode.ToString() : string.Empty), null, null);
        }
    }
}
