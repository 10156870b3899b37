using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Timers;
using System.Xml;
using System.Xml.Linq;
using System.Globalization;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using K2Data;

namespace K2ConfigHandlerAPI
{
    /// <summary>
    /// Resource Kit Configuration Handler service
    /// </summary>
    public class K2ConfigHandler : ServiceBase
    {
        /// <summary>
        /// Values of the current status of the service.
        /// </summary>
        public enum ServiceState : int
        {
            /// <summary>
            /// These values match the Win32 current-state codes, because they go straight to
            /// SetServiceStatus inside ServiceStatus; renumbering them would report wrong states to
            /// the service control manager.
            /// </summary>
            SERVICE_STOPPED = 1,
            SERVICE_START_PENDING = 2,
            SERVICE_STOP_PENDING = 3,
            SERVICE_RUNNING = 4,
            SERVICE_CONTINUE_PENDING = 5,
            SERVICE_PAUSE_PENDING = 6,
            SERVICE_PAUSED = 7,
        }

        /// <summary>
        /// Represents the current status of the service.
        /// </summary>
        public struct ServiceStatus
        {
            /// <summary>
            /// The field order and 32-bit sizes mirror the native status record passed by ref to
            /// SetServiceStatus and QueryServiceStatus, so fields must not be reordered, added or
            /// widened. The handlers in this class fill only dwCurrentState and dwWaitHint and
            /// leave the rest at zero.
            /// </summary>
            public int dwServiceType;
            public K2ConfigHandler.ServiceState dwCurrentState;
            public int dwControlsAccepted;
            public int dwWin32ExitCode;
            public int dwServiceSpecificExitCode;
            public int dwCheckPoint;
            public int dwWaitHint;
        }

        /// <summary>
        /// K2 settings object
        /// </summary>
        protected K2Data.K2SettingsAPI m_K2Settings;

        /// <summary>
        /// Token to be used in consulting connections to remote servers
        /// </summary>
        private string m_Token = string.Empty;

        /// <summary>
        /// Service timer
        /// </summary>
        private K2Data.K2ServiceAction m_ServiceAction;

        /// <summary>
        /// Local config timer
        /// </summary>
        private K2Data.K2ServiceAction m_LocalConfigAction;

        /// <summary>
        /// Log
        /// </summary>
        protected K2Data.K2ServiceLog m_ServiceLog;

        /// <summary>
        /// The log source
        /// </summary>
        protected readonly string m_LogSource;

        /// <summary>
        /// The culture
        /// </summary>
        protected readonly string m_Culture;

        /// <summary>
        /// An explicit K2 server folder
        /// </summary>
        protected readonly string m_K2ServerFolder;

        /// <summary>
        /// Start-up log flag
        /// </summary>
        protected readonly bool m_LogVerbose;

        /// <summary>
        /// M4 GO flag
        /// </summary>
        protected readonly bool m_M4GO;

        /// <summary>
        /// Company or user information to be included in custom folder path
        /// </summary>
        private string m_CustomFolder = string.Empty;

        /// <summary>
        /// App_Data folder path
        /// </summary>
        private string m_AppDataFolder = string.Empty;

        /// <summary>
        /// Recovering flag
        /// </summary>
        private bool m_Recovering;

        /// <summary>
        /// LocalConfig saved time
        /// </summary>
        private DateTime? m_LocalConfigTime = null;

        /// <summary>
        /// Service status
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        protected static extern bool SetServiceStatus(IntPtr handle, ref ServiceStatus serviceStatus);

        /// <summary>
        /// Query service status
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        protected static extern bool QueryServiceStatus(IntPtr handle, out ServiceStatus serviceStatus);

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Resource Kit Configuration Handler service constructor
        /// </summary>
        /// <param name="Name">Service name</param>
        /// <param name="LogSource">Log source</param>
        /// <param name="LogVerbose">Start-up log flag</param>
        /// <param name="Culture">The culture</param>
        /// <param name="K2ServerFolder">An explicit K2 server folder</param>
        /// <param name="M4GO">M4 GO flag</param>
        public K2ConfigHandler(string Name, string LogSource, bool LogVerbose, string Culture, string K2ServerFolder, bool M4GO)
        {
            // InitializeComponent sets a fixed ServiceName first. The assignment below overrides
            // it with the Name argument, and that name is then used for the event sources, the
            // custom command log entry and the ServiceController lookups in both tick handlers.
            InitializeComponent();

            //Service name
            this.ServiceName = Name;

            //Log source
            this.m_LogSource = LogSource;

            //Log verbose
            this.m_LogVerbose = LogVerbose;

            //Culture
            this.m_Culture = Culture;

            //K2 server folder
            this.m_K2ServerFolder = K2ServerFolder;

            //M4 GO flag
            this.m_M4GO = M4GO;

            //Service capabilities
            this.CanPauseAndContinue = true;
            // With these two flags set, the service control manager routes pause, continue and
            // stop requests to OnPause, OnContinue and OnStop. CanShutdown and the power and
            // session flags are not set here, and OnStart only logs their values.
            this.CanStop = true;
            //
            //Log
            if (EventLog.SourceExists("K2ConfigHandler_interop")) EventLog.DeleteEventSource("K2ConfigHandler_interop");
            // An event source named after the service is removed when it is registered to the
            // shared services log, so entries go through the "_interop" source created next.
            // Checking, creating and deleting event sources touches machine-wide registration and
            // can fail without administrative rights, which makes the constructor throw.
            if (EventLog.SourceExists(this.ServiceName) && EventLog.LogNameFromSourceName(this.ServiceName, ".") == "Resource Kit services") EventLog.DeleteEventSource(this.ServiceName);
            // Name + "_interop" is created in the shared log only once. OnCustomCommand writes to
            // exactly this source and log name, so the two must stay in step.
            if (!EventLog.SourceExists(this.ServiceName + "_interop")) EventLog.CreateEventSource(this.ServiceName + "_interop", "Resource Kit services");
        }

        /// <summary>
        /// A Windows path fragment with this system's directory separator
        /// </summary>
        private static string P(string WindowsPath) { return WindowsPath.Replace('\\', Path.DirectorySeparatorChar); }

        /// <summary>
        /// Starts a timer
        /// </summary>
        private void StartTimers()
        {
            // Each timer is started only if Initialize has built it. Start(true) is used here for
            // service start and resume, while the tick handlers restart their own action with
            // Start(false).
            if (this.m_ServiceAction != null) this.m_ServiceAction.Start(true);
            if (this.m_LocalConfigAction != null) this.m_LocalConfigAction.Start(true);
        }

        /// <summary>
        /// Stops a timer
        /// </summary>
        private void StopTimers(bool bWaitNotWorking)
        {
            // Both timers are stopped first. When bWaitNotWorking is true, the loop that follows
            // polls OnTick once a second until neither handler is inside a tick. Each tick handler
            // clears OnTick as its last step, so OnStop waits for a running check to finish, while
            // OnPause passes false and returns at once.
            if (this.m_ServiceAction != null) this.m_ServiceAction.Stop(false);
            if (this.m_LocalConfigAction != null) this.m_LocalConfigAction.Stop(false);
            while (bWaitNotWorking && (this.m_ServiceAction != null && this.m_ServiceAction.OnTick || this.m_LocalConfigAction != null && this.m_LocalConfigAction.OnTick)) Thread.Sleep(1000);
        }

        /// <summary>
        /// Start service handler
        /// </summary>
        /// <param name="args">Arguments</param>
        protected override void OnStart(string[] args)
        {
            //Initialize
            Initialize(true);
            //
            //Start a log
            ServiceStatus oState = new ServiceStatus();
            // Start pending is reported with a 120000 ms (two minute) wait hint before logging and
            // starting the timers. The same struct is reused below for the running report.
            oState.dwCurrentState = ServiceState.SERVICE_START_PENDING;
            oState.dwWaitHint = 120000;
            SetServiceStatus(this.ServiceHandle, ref oState);
            // ServiceBase.OnStart runs before the timers start. The verbose log line records
            // CanShutdown, CanHandlePowerEvent and CanHandleSessionChangeEvent as they currently
            // stand.
            base.OnStart(args);
            if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "OnStart", K2Translate.svcStarting(this.ServiceName, this.CanShutdown, this.CanHandlePowerEvent, this.CanHandleSessionChangeEvent));
            //
            //Start timers
            StartTimers();
            //            
            //Run a log
            oState.dwCurrentState = ServiceState.SERVICE_RUNNING;
            // Reported only after both timers are started; the struct still carries its 120000
            // wait hint.
            SetServiceStatus(this.ServiceHandle, ref oState);
        }

        /// <summary>
        /// Stop service handler
        /// </summary>
        protected override void OnStop()
        {
            //Initialize
            Initialize(false);
            //
            //Close a log
            ServiceStatus oState = new ServiceStatus();
            // Initialize(false) above only builds missing objects, so stop keeps the existing log
            // and timers instead of replacing the very actions whose ticks it is about to wait on.
            oState.dwCurrentState = ServiceState.SERVICE_STOP_PENDING;
            // The 300000 ms (five minute) hint is longer than the start hint because
            // StopTimers(true) can block through a full configuration check, which includes remote
            // calls with their own timeouts.
            oState.dwWaitHint = 300000;
            SetServiceStatus(this.ServiceHandle, ref oState);
            if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "OnStop", K2Translate.svcStopping(this.ServiceName));
            //
            //Stop timers
            StopTimers(true);
            //
            // Call the OnStop handler - Execute your own Stop code here
            base.OnStop();
            //
            //Stop a log
            oState.dwCurrentState = ServiceState.SERVICE_STOPPED;
            SetServiceStatus(this.ServiceHandle, ref oState);
        }

        /// <summary>
        /// Pause service handler
        /// </summary>
        protected override void OnPause()
        {
            //Initialize
            Initialize(false);
            //
            //Start a log
            ServiceStatus oState = new ServiceStatus();
            // Pause reports pending, stops the timers without waiting, then reports paused. A tick
            // that is already running finishes on its own and does not restart its action, because
            // the controller status it reads is no longer Running.
            oState.dwCurrentState = ServiceState.SERVICE_PAUSE_PENDING;
            oState.dwWaitHint = 120000;
            SetServiceStatus(this.ServiceHandle, ref oState);
            if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "OnPause", K2Translate.svcPausing(this.ServiceName));
            //
            //Stop timers
            StopTimers(false);
            //
            //Call the OnPause handler - Execute your own Pause code here
            base.OnPause();
            //
            //Stop a log
            oState.dwCurrentState = ServiceState.SERVICE_PAUSED;
            // Reported right after base.OnPause, even when a tick may still be running.
            SetServiceStatus(this.ServiceHandle, ref oState);
        }

        /// <summary>
        /// Continue after pause handler
        /// </summary>
        protected override void OnContinue()
        {
            //Initialize
            Initialize(false);
            //
            //Start a log
            ServiceStatus oState = new ServiceStatus();
            // Continue mirrors OnStart but does not force Initialize, so the settings and timer
            // objects built earlier are kept and simply restarted.
            oState.dwCurrentState = ServiceState.SERVICE_CONTINUE_PENDING;
            oState.dwWaitHint = 120000;
            SetServiceStatus(this.ServiceHandle, ref oState);
            // base.OnContinue runs before StartTimers. Once the timers are started, the state goes
            // to running with the same 120000 hint.
            base.OnContinue();
            if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "OnContinue", K2Translate.svcResuming(this.ServiceName));
            //
            //Start timers
            StartTimers();
            //
            //Continue a log
            oState.dwCurrentState = ServiceState.SERVICE_RUNNING;
            SetServiceStatus(this.ServiceHandle, ref oState);
        }

        /// <summary>
        /// Custom command handler
        /// </summary>
        /// <param name="command">Command</param>
        protected override void OnCustomCommand(int command)
        {
            //Initialize
            Initialize(false);
            // Code 128 is the first value of the 128–255 range that Windows reserves for
            // user-defined service commands. It writes a status report to the event log, while
            // every other code gets only the verbose log line.
            if (command == 128)
            {
                // The report has at most one line per timer: either that it is inside a tick, or
                // when its next run is due. A timer that is idle and whose NextRun is already past
                // adds nothing, so the message can be empty.
                StringBuilder oMessage = new StringBuilder(200);
                //
                if(this.m_ServiceAction != null)
                {
                    if (this.m_ServiceAction.OnTick)
                    {
                        oMessage.AppendLine(K2Translate.onServiceTick());
                    }
                    else if (this.m_ServiceAction.NextRun >= DateTime.Now)
                    {
                        oMessage.AppendLine(K2Translate.nextServiceTick(this.m_ServiceAction.NextRun));
                    }
                }
                //
                if (this.m_LocalConfigAction != null)
                {
                    if (this.m_LocalConfigAction.OnTick)
                    {
                        oMessage.AppendLine(K2Translate.onLocalConfigTick());
                    }
                    else if (this.m_LocalConfigAction.NextRun >= DateTime.Now)
                    {
                        oMessage.AppendLine(K2Translate.nextLocalConfigTick(this.m_LocalConfigAction.NextRun));
                    }
                }
                //
                EventLog oLog = new EventLog();
                // The entry goes through the "_interop" source created in the constructor, into
                // the same log name. Entries carry event id 8 with entry type SuccessAudit.
                oLog.Source = this.ServiceName + "_interop";
                oLog.Log = "Resource Kit services";
                if (oLog != null) oLog.WriteEntry(oMessage.ToString(), EventLogEntryType.SuccessAudit, 8);
            }
            else if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "OnCustomCommand", "Custom command: " + command.ToString());
            // Every command, whether 128 or not, is passed on to ServiceBase.OnCustomCommand after
            // handling.
            base.OnCustomCommand(command);
        }

        /// <summary>
        /// Power evension handler
        /// </summary>
        /// <param name="powerStatus">Power event</param>
        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            //Initialize
            Initialize(false);
            // Initialize(false) makes sure the log exists before it is used. The event is only
            // logged when verbose, and the base result is returned unchanged.
            if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "OnPowerEvent", "Power event: " + powerStatus.ToString());
            return base.OnPowerEvent(powerStatus);
        }

        /// <summary>
        /// Shutdoen handler
        /// </summary>
        protected override void OnShutdown()
        {
            //Initialize
            Initialize(false);
            // Shutdown only logs and calls the base handler; unlike OnStop, it does not stop the
            // timers or change the reported status.
            if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "OnShutdown", "Shutdown");
            base.OnShutdown();
        }

        /// <summary>
        /// Session change handler
        /// </summary>
        /// <param name="changeDescription">Change description</param>
        protected override void OnSessionChange(SessionChangeDescription changeDescription)
        {
            //Initialize
            Initialize(false);
            // Only the session id and reason are logged; no other state changes.
            if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "OnSessionChange", "Session " + changeDescription.SessionId.ToString() + " change: " + changeDescription.Reason.ToString());
            base.OnSessionChange(changeDescription);
        }

        /// <summary>
        /// Initializers
        /// </summary>
        /// <param name="bForce">Force flag</param>
        private void Initialize(bool bForce)
        {
            //Check a log object
            if (bForce || this.m_ServiceLog == null) this.m_ServiceLog = new K2Data.K2ServiceLog("Resource Kit services", this.m_LogSource);
            //
            //Cultures
            if (!string.IsNullOrWhiteSpace(this.m_Culture))
            {
                // The culture is applied only when the configured name differs from either the
                // current culture or the current UI culture. new CultureInfo(name, false) ignores
                // user overrides from the regional settings and throws CultureNotFoundException
                // for an unknown name, which would stop Initialize before the settings are loaded.
                if (this.m_Culture != CultureInfo.CurrentCulture.Name || this.m_Culture != CultureInfo.CurrentUICulture.Name)
                {
                    CultureInfo oCulture = new CultureInfo(this.m_Culture, false);
                    // Each of the two is replaced only if it differs, so a culture that is already
                    // in effect keeps its existing CultureInfo object.
                    if (this.m_Culture != CultureInfo.CurrentCulture.Name) CultureInfo.CurrentCulture = oCulture;
                    if (this.m_Culture != CultureInfo.CurrentUICulture.Name) CultureInfo.CurrentUICulture = oCulture;
                }
            }
            //
            //Default culture
            if (CultureInfo.DefaultThreadCurrentCulture != CultureInfo.CurrentCulture) CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture;
            // The defaults are copied so that threads created later without their own culture,
            // such as those that may run the tick handlers, format dates and translated messages
            // the same way as this thread.
            if (CultureInfo.DefaultThreadCurrentUICulture != CultureInfo.CurrentUICulture) CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture;
            //
            //Default thread culture
            if (Thread.CurrentThread.CurrentCulture != CultureInfo.CurrentCulture) Thread.CurrentThread.CurrentCulture = CultureInfo.CurrentCulture;
            if (Thread.CurrentThread.CurrentUICulture != CultureInfo.CurrentUICulture) Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentUICulture;
            //
            //Check a settings object
            if (bForce || this.m_K2Settings == null)
            {
                // The custom path always starts as an appsettings.json path and is renamed below
                // to customsettings.json or to an alternate file name. As a result,
                // K2SettingsAPI.Load always receives two different files together with the
                // installation flag.
                string strK2AppSettingsAPIFilePath, strK2AppCustomSettingsAPIFilePath;
                bool bHasK2AppInstallation;
                //
                if (!string.IsNullOrWhiteSpace(this.m_K2ServerFolder))
                {
                    // With an explicit folder, both paths start from the same appsettings.json in
                    // that folder. The M4GO flag, not a file check, decides whether a full
                    // installation is assumed.
                    string strK2SetPath = Path.Combine(this.m_K2ServerFolder, "appsettings.json");
                    //
                    strK2AppSettingsAPIFilePath = strK2SetPath;
                    bHasK2AppInstallation = this.m_M4GO;
                    strK2AppCustomSettingsAPIFilePath = strK2SetPath;
                }
                else
                {
                    //Manage AppService
                    string strK2AppSettingsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "appsettings.json");
                    //
                    strK2AppSettingsAPIFilePath = strK2AppSettingsPath.Replace(P("\\ResKit2C\\K2_Server\\Files\\Others\\appsettings.json"), P("\\ResKit2C\\K2_Server\\K2_ServerAPI\\appsettings.json")); // \Applications
                    bHasK2AppInstallation = File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory.Replace(P("\\Applications\\ResKit2C\\K2_Server\\Files\\Others"), ""), "Installation.ver"));
                    if (bHasK2AppInstallation)
                    {
                        // With the same base directory this yields
                        // C:\R\Custom\Companies\AllCompanies\Applications\ResKit2C\K2_Server\Files\Others\AllUsers\appsettings.json.
                        // The rename below turns it into ...\AllUsers\customsettings.json.
                        strK2AppCustomSettingsAPIFilePath = strK2AppSettingsPath.Replace(P("\\Standard\\"), P("\\Custom\\Companies\\AllCompanies\\")).Replace(P("\\Files\\Others\\appsettings.json"), P("\\Files\\Others\\AllUsers\\appsettings.json")); // \Custom AllCompanies AllUsers
                    }
                    else
                    {
                        // Without an installation, the custom path starts as the local
                        // appsettings.json and only its file name changes below.
                        strK2AppCustomSettingsAPIFilePath = strK2AppSettingsPath; // No custom settings file
                    }
                }
                //
                //customsettings.json
                if (bHasK2AppInstallation)
                {
                    // Replacing "\appsettings.json" swaps only the file name and keeps the folder
                    // chosen above.
                    strK2AppCustomSettingsAPIFilePath = strK2AppCustomSettingsAPIFilePath.Replace(P("\\appsettings.json"), P("\\customsettings.json"));
                }
                else
                {
                    // Without an installation, a differently named custom file in the same folder
                    // is used.
                    strK2AppCustomSettingsAPIFilePath = strK2AppCustomSettingsAPIFilePath.Replace(P("\\appsettings.json"), P("\\customsettings_MagoWebCustom.json"));
                }
                //
                //K2AppSettingsAPI
                this.m_K2Settings = K2Data.K2SettingsAPI.Load(strK2AppSettingsAPIFilePath, strK2AppCustomSettingsAPIFilePath, bHasK2AppInstallation, this.m_ServiceLog, null);
            }
            //
            //Check a service action
            if (bForce || this.m_ServiceAction == null)
            {
                //Random minimum 30 and maximum 90 minutes
                double dInterval = (new Random()).Next(30, 91) * 60000;
                //Service default interval: 30 seconds
                double dErrorInterval = 30000;
                //
                this.m_ServiceAction = new K2Data.K2ServiceAction(new ElapsedEventHandler(this.ServiceTimer_Tick), dInterval, dErrorInterval);
                // Random.Next excludes its upper bound, so 91 gives whole minutes from 30 to 90. A
                // draw of 45, for example, makes 2,700,000 ms, and the log then shows 45 minutes
                // together with 30 seconds for the 30000 ms error interval. A new interval is
                // drawn whenever Initialize rebuilds the action, which includes every OnStart.
                K2Data.K2ServiceLog.LogWarning(this.m_ServiceLog, null, GetType().Name, "Initialize", K2Data.K2Translate.timerMinutesSeconds((int)(dInterval / 60000), (int)(dErrorInterval / 1000)));
            }
            //
            //Check a local config action
            if (bForce || this.m_LocalConfigAction == null)
            {
                //Local config default interval: 60 seconds
                double dInterval = 60000;
                //
                this.m_LocalConfigAction = new K2Data.K2ServiceAction(new ElapsedEventHandler(this.LocalConfigTimer_Tick), dInterval);
                // The local config action has a single 60000 ms interval, so the message receives
                // 60 for both of its second values.
                K2Data.K2ServiceLog.LogWarning(this.m_ServiceLog, null, GetType().Name, "Initialize", K2Data.K2Translate.localConfigTimerSeconds((int)(dInterval / 1000), (int)(dInterval / 1000)));
            }
        }

        /// <summary>
        /// Gets the configurations
        /// </summary>
        /// <param name="bAlsoNotExpired">Also not expired flag</param>
        /// <param name="ConfigurationKeys">Configuration keys to be found in server settings</param>
        /// <param name="ServerNames">Configuration server names related to configurations</param>
        /// <returns>Additional configuration name related to ServerNames</returns>
        public string[] GetConfigurations(bool bAlsoNotExpired, out string[] ConfigurationKeys, out string[] ServerNames)
        {
            //Configurations
            ConfigurationKeys = new string[0];
            // The three outputs grow in step, one slot per accepted file, so returned file i pairs
            // with ConfigurationKeys[i] and ServerNames[i]; ServiceTimer_Tick relies on this
            // pairing. They start empty, so a run that accepts nothing returns zero-length arrays,
            // not null.
            ServerNames = new string[0];
            // Before the search, m_CustomFolder is taken from the settings value custpathM4GO. If
            // that is blank, it is derived from the base directory, so
            // C:\R\Standard\Applications\ResKit2C\K2_Server\Files\Others\ becomes C:\R\Custom\.
            // Once set, the folder is kept for later calls.
            string[] ConfigurationFiles = new string[0];
            //
            //Server keys
            NameValueCollection oServerKeys = new NameValueCollection();
            //
            //Check the custom folder
            if (string.IsNullOrWhiteSpace(this.m_CustomFolder)) this.m_CustomFolder = this.m_K2Settings.custpathM4GO; //null if M4GO HAS NOT BEEN installed
            //
            if (string.IsNullOrWhiteSpace(this.m_CustomFolder)) this.m_CustomFolder = AppDomain.CurrentDomain.BaseDirectory.Replace(P("\\Standard\\Applications\\ResKit2C\\K2_Server\\Files\\Others\\"), P("\\Custom\\"));
            //
            //
            string[] oFiles = Directory.GetFiles(this.m_CustomFolder, "Configuration*.xml", SearchOption.AllDirectories);
            // The search covers every subfolder of the custom folder for names that start with
            // Configuration and end in .xml. A missing custom folder makes Directory.GetFiles
            // throw out of this method, and ServiceTimer_Tick logs the error. An empty result is
            // only logged when verbose, and the empty arrays are returned.
            if (oFiles == null || oFiles.Length < 1)
            {
                if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "GetConfigurations", K2Translate.noCfgFileFound(this.m_CustomFolder));
            }
            else
            {
                //Server keys
                for (int i = 0; i < oFiles.Length; i++)
                {
                    // The first pass collects a configuration key per server name from files in
                    // the AllCompanies AllUsers settings folder. On the way, it renames a plain
                    // Configuration.xml found anywhere so that the file name carries the default
                    // server name.
                    string strServerName = string.Empty;
                    string strConfigurationFileName = oFiles[i];
                    //Replace Configuration.xml to Configuration[<referring to default AppServer name>].xml
                    if (Path.GetFileNameWithoutExtension(strConfigurationFileName) == "Configuration")
                    {
                        strServerName = K2Data.K2AppServer.defaultName;
                        // Spaces in the default name become underscores in the file name, and are
                        // turned back into spaces when names are read. A default name "App
                        // Server", for example, turns ...\Configuration.xml into
                        // ...\ConfigurationApp_Server.xml.
                        string newFileName = strConfigurationFileName.Replace(P("\\Configuration."), P("\\Configuration") + strServerName.Replace(" ", "_") + ".");
                        try
                        {
                            if (File.Exists(newFileName))
                            {
                                // When the renamed file already exists, that file is deleted and the
                                // plain file is skipped in this pass; the next pass renames it.
                                File.Delete(newFileName);
                                continue;
                            }
                            // File.Move throws when the target already exists, which is why that
                            // case is handled first above.
                            File.Move(strConfigurationFileName, newFileName);
                        }
                        catch (Exception exc)
                        {
                            // A failed delete or move is logged, and that file is skipped for this
                            // pass instead of stopping the whole scan.
                            K2Data.K2ServiceLog.LogException(this.m_ServiceLog, null, GetType().Name, "GetConfigurations", exc);
                            continue;
                        }
                        // From here on, the renamed path is used for the path test and the XML
                        // load in this pass.
                        strConfigurationFileName = newFileName;
                    }
                    else
                    {
                        // Any other match takes its server name from the text after the
                        // "Configuration" prefix, with underscores turned into spaces, so
                        // ConfigurationMain_API.xml gives "Main API".
                        strServerName = Path.GetFileNameWithoutExtension(strConfigurationFileName).Substring("Configuration".Length).Replace("_", " ");
                    }
                    //
                    //Only files useful to get the config key
                    if (strConfigurationFileName.IndexOf(P("\\Custom\\Companies\\AllCompanies\\Applications\\ResKit2C\\K2_Server\\Settings\\AllUsers\\")) > 0)
                    {
                        // Only key files in the AllCompanies AllUsers settings folder are read. A
                        // malformed XML file throws from Load and ends the whole method, unlike
                        // the rename errors above.
                        XmlDocument oConfigurationXmlDoc = new XmlDocument();
                        oConfigurationXmlDoc.Load(strConfigurationFileName);
                        // A file without a Configuration/Key element is logged as invalid and adds
                        // no key.
                        XmlNode oConfigurationKeyXmlNode = oConfigurationXmlDoc.SelectSingleNode("Configuration/Key");
                        if (oConfigurationKeyXmlNode != null)
                        {
                            string strConfigurationCode = string.Empty;
                            // This integrity check is shared by both passes here and by
                            // DoCheckConfiguration. It walks the root's direct children backwards,
                            // so a removal does not shift the children still to visit. It takes
                            // the last non-blank CDATA section in document order as the stored
                            // code. It also drops every text and CDATA child, so the hash below
                            // covers only the elements and attributes.
                            for (int j = oConfigurationXmlDoc.DocumentElement.ChildNodes.Count - 1; j >= 0; j--)
                            {
                                XmlNode oConfigurationExistingNode = oConfigurationXmlDoc.DocumentElement.ChildNodes[j];
                                if (oConfigurationExistingNode.NodeType == XmlNodeType.CDATA && string.IsNullOrWhiteSpace(strConfigurationCode)) strConfigurationCode = oConfigurationExistingNode.Value;
                                if (oConfigurationExistingNode.NodeType == XmlNodeType.Text || oConfigurationExistingNode.NodeType == XmlNodeType.CDATA) oConfigurationXmlDoc.DocumentElement.RemoveChild(oConfigurationExistingNode);
                            }
                            //
                            if (!string.IsNullOrWhiteSpace(strConfigurationCode))
                            {
                                SHA512Managed oSHA = new SHA512Managed();
                                // The hash is SHA-512 of the root's OuterXml as ASCII bytes, with
                                // every non-ASCII character turned into '?' first. Any attribute
                                // or element change alters the result, and DoCheckConfiguration
                                // must hash in exactly the same way when it writes a file back.
                                byte[] baConfigurationCodeHash = oSHA.ComputeHash(Encoding.ASCII.GetBytes(oConfigurationXmlDoc.DocumentElement.OuterXml));
                                string strConfigurationCodeHash = string.Empty;
                                // The 64 hash bytes become 128 uppercase hex digits, two per byte,
                                // so bytes 0x0A and 0xFF give "0AFF". The stored code must equal
                                // K2Crypt.EncryptConfigValue applied to that string.
                                for (int j = 0; j < baConfigurationCodeHash.Length; j++) strConfigurationCodeHash += string.Format("{0:X2}", baConfigurationCodeHash[j]);
                                if (strConfigurationCode == K2Crypt.EncryptConfigValue(strConfigurationCodeHash, this.m_ServiceLog))
                                {
                                    // A valid key file adds its Key Value attribute under the
                                    // server name, or an empty string when the attribute is
                                    // missing. NameValueCollection keeps repeated names and its
                                    // indexer returns their values joined by commas, so two valid
                                    // key files for one server yield "k1,k2".
                                    if (oConfigurationKeyXmlNode.Attributes["Value"] != null && !string.IsNullOrWhiteSpace(oConfigurationKeyXmlNode.Attributes["Value"].Value))
                                        oServerKeys.Add(strServerName, oConfigurationKeyXmlNode.Attributes["Value"].Value);
                                    else
                                        oServerKeys.Add(strServerName, string.Empty);
                                }
                                else if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "GetConfigurations", K2Translate.invalidHashCfgFile(strConfigurationFileName));
                            }
                            else if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "GetConfigurations", K2Translate.noHashCfgFile(strConfigurationFileName));
                        }
                        else if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "GetConfigurations", K2Translate.invalidCfgFile(strConfigurationFileName));
                    }
                }
                //
                //Server configuration files
                foreach (string strConfigurationFileName in oFiles)
                {
                    //Only files useful to check the config
                    if (strConfigurationFileName.IndexOf(P("\\Custom\\Companies\\AllCompanies\\Applications\\ResKit2C\\K2_Server\\Settings\\AllUsers\\")) == -1 && strConfigurationFileName.IndexOf(P("\\Applications\\ResKit2C\\K2_Server\\Settings\\AllUsers\\")) > 0)
                    {
                        // The second pass reads server configuration files in any other
                        // Applications\ResKit2C\K2_Server\Settings\AllUsers folder, that is,
                        // outside AllCompanies. Each server name comes from the file name, as in
                        // the first pass.
                        string strServerName = Path.GetFileNameWithoutExtension(strConfigurationFileName).Substring("Configuration".Length).Replace("_", " ");
                        XmlDocument oConfigurationXmlDoc = new XmlDocument();
                        oConfigurationXmlDoc.Load(strConfigurationFileName);
                        // dtConfigurationExpiry is filled only by the TryParse in the filter
                        // below. A file is checked when it has no Expiry, or a parseable Expiry
                        // that is already past, or bAlsoNotExpired is set, or Verified is missing
                        // or exactly "False". For example, Expiry tomorrow with Verified="True" is
                        // skipped unless recovering, while the same file with Expiry yesterday is
                        // checked. An Expiry that cannot be parsed counts as not expired.
                        DateTime dtConfigurationExpiry = DateTime.MinValue; 
                        XmlNode oConfigurationCodeXmlNode = oConfigurationXmlDoc.SelectSingleNode("Configuration/Code");
                        XmlNode oConfigurationHostXmlNode = oConfigurationXmlDoc.SelectSingleNode("Configuration/Host");
                        XmlNode oConfigurationCompanyXmlNode = oConfigurationXmlDoc.SelectSingleNode("Configuration/Company");
                        // The Code, Host and Company elements must all exist;
                        // GetConfigurationToBeChecked tests the same three before it builds a
                        // request.
                        if (oConfigurationCodeXmlNode != null && oConfigurationHostXmlNode != null && oConfigurationCompanyXmlNode != null)
                        {
                            //Those not expired, those not checked and those once to be checked
                            if ((oConfigurationCodeXmlNode.Attributes["Expiry"] == null || DateTime.TryParse(oConfigurationCodeXmlNode.Attributes["Expiry"].Value, out dtConfigurationExpiry) && dtConfigurationExpiry < DateTime.Now) || bAlsoNotExpired || oConfigurationCodeXmlNode.Attributes["Verified"] == null || oConfigurationCodeXmlNode.Attributes["Verified"].Value == bool.FalseString)
                            {
                                // This is the same strip-and-hash check as in the first pass. A
                                // file that fails it is logged and is not returned.
                                string strConfigurationCode = string.Empty;
                                for (int j = oConfigurationXmlDoc.DocumentElement.ChildNodes.Count - 1; j >= 0; j--)
                                {
                                    XmlNode oConfigurationExistingNode = oConfigurationXmlDoc.DocumentElement.ChildNodes[j];
                                    if (oConfigurationExistingNode.NodeType == XmlNodeType.CDATA && string.IsNullOrWhiteSpace(strConfigurationCode)) strConfigurationCode = oConfigurationExistingNode.Value;
                                    if (oConfigurationExistingNode.NodeType == XmlNodeType.Text || oConfigurationExistingNode.NodeType == XmlNodeType.CDATA) oConfigurationXmlDoc.DocumentElement.RemoveChild(oConfigurationExistingNode);
                                }
                                //
                                if (!string.IsNullOrWhiteSpace(strConfigurationCode))
                                {
                                    SHA512Managed oSHA = new SHA512Managed();
                                    byte[] baConfigurationCodeHash = oSHA.ComputeHash(Encoding.ASCII.GetBytes(oConfigurationXmlDoc.DocumentElement.OuterXml));
                                    string strConfigurationCodeHash = string.Empty;
                                    for (int j = 0; j < baConfigurationCodeHash.Length; j++) strConfigurationCodeHash += string.Format("{0:X2}", baConfigurationCodeHash[j]);
                                    if (strConfigurationCode == K2Crypt.EncryptConfigValue(strConfigurationCodeHash, this.m_ServiceLog))
                                    {
                                        // Array.Resize copies into a new array each time, and the
                                        // three resizes together keep the lengths equal.
                                        Array.Resize(ref ConfigurationFiles, ConfigurationFiles.Length + 1);
                                        ConfigurationFiles[ConfigurationFiles.Length - 1] = strConfigurationFileName;
                                        Array.Resize(ref ConfigurationKeys, ConfigurationKeys.Length + 1);
                                        // A server with no key entry from the first pass gets "?"
                                        // as its key, which GetConfigurationToBeChecked then sends
                                        // as the CONFIGURATIONKEY value.
                                        if (oServerKeys[strServerName] != null)
                                            ConfigurationKeys[ConfigurationKeys.Length - 1] = oServerKeys[strServerName];
                                        else
                                            ConfigurationKeys[ConfigurationKeys.Length - 1] = "?";
                                        Array.Resize(ref ServerNames, ServerNames.Length + 1);
                                        ServerNames[ServerNames.Length - 1] = strServerName;
                                        if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "GetConfigurations", K2Data.K2Translate.foundCfgFile(ConfigurationFiles.Length, ConfigurationFiles[ConfigurationFiles.Length - 1], ConfigurationKeys.Length, ConfigurationKeys[ConfigurationKeys.Length - 1], ServerNames.Length, ServerNames[ServerNames.Length - 1]));
                                    }
                                    else if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "GetConfigurations", K2Translate.invalidHashCfgFile(strConfigurationFileName));
                                }
                                else if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "GetConfigurations", K2Translate.noHashCfgFile(strConfigurationFileName));
                            }
                            else if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "GetConfigurations", K2Translate.notToBeCheckedCfgFile(strConfigurationFileName));
                        }
                        else if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "GetConfigurations", K2Translate.invalidCfgFile(strConfigurationFileName));
                    }
                    else if (strConfigurationFileName.IndexOf(P("\\Custom\\Companies\\AllCompanies\\Applications\\ResKit2C\\K2_Server\\Settings\\AllUsers\\")) == -1 && this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "GetConfigurations", K2Translate.badCfgFilePath(strConfigurationFileName));
                }
            }
            // Only files that passed every test above are returned, in the order
            // Directory.GetFiles listed them.
            return ConfigurationFiles;
        }

        /// <summary>
        /// Gets the user
        /// </summary>
        /// <param name="Token">Token</param>
        /// <returns>Value</returns>
        public IEnumerable<K2Data.K2Info> GetUser(string Token)
        {
            // The result starts as an empty sequence, so a missing server, a failed request or a
            // caught exception yields no infos rather than null.
            IEnumerable<K2Data.K2Info> oInfos = Enumerable.Empty<K2Data.K2Info>();
            //
            //Check the server
            if (this.m_K2Settings.K2_Server != null)
            {
                // A new client is made on each call. It points at the configured K2_Server, uses
                // the timeout its settings compute from Timeout(5), and asks for JSON.
                HttpClient httpClient = new HttpClient();
                //
                httpClient.BaseAddress = this.m_K2Settings.K2_Server.Url();
                httpClient.Timeout = this.m_K2Settings.K2_Server.Timeout(5);
                //
                //Clear and add headers
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                //
                //httpClient try
                try
                {
                    // The request is blocked on with Wait. A transport failure or timeout surfaces
                    // here as an exception, which the catch below logs.
                    Task<HttpResponseMessage> oTaskGetResponse = httpClient.GetAsync("api/LocalConfig/user");
                    oTaskGetResponse.ConfigureAwait(false);
                    oTaskGetResponse.Wait();
                    //
                    if (oTaskGetResponse.Result.IsSuccessStatusCode)
                    {
                        //Read as string
                        Task<string> oTaskReadResponse = oTaskGetResponse.Result.Content.ReadAsStringAsync();
                        // The body is parsed as a JSON array of K2Info objects, and each one is
                        // decrypted in place with the Token argument. GetConfigurationToBeChecked
                        // passes in m_Token, as refreshed by ServiceTimer_Tick.
                        oTaskReadResponse.ConfigureAwait(false);
                        oTaskReadResponse.Wait();
                        //
                        if (!string.IsNullOrWhiteSpace(oTaskReadResponse.Result))
                            oInfos = JsonConvert.DeserializeObject<IEnumerable<K2Data.K2Info>>(oTaskReadResponse.Result);
                        //
                        //Decrypt from Base64 AES value
                        foreach (K2Data.K2Info k2Info in oInfos) K2Data.K2Info.Decrypt(k2Info, Token, this.m_ServiceLog);
                    }
                    else
                    {
                        //No response
                        K2Data.K2ServiceLog.LogAPINotCompleted(this.m_ServiceLog, null, GetType().Name, "GetUser", oTaskGetResponse.Result, httpClient.BaseAddress.ToString() + "api/LocalConfig/user");
                    }
                }
                catch (Exception exc)
                {
                    //Exception
                    K2Data.K2ServiceLog.LogException(this.m_ServiceLog, null, GetType().Name, "GetUser", exc);
                }
            }
            //
            return oInfos;
        }

        /// <summary>
        /// Gets a configuration to be checked
        /// </summary>
        /// <param name="ConfigurationFile">Server configuration file</param>
        /// <param name="ConfigurationKey">Server configuration key</param>
        /// <param name="ServerName">Configured server name</param>
        /// <param name="APIServer">API server</param>
        /// <returns>Xml document to perform a check</returns>
        public XmlDocument GetConfigurationToBeChecked(string ConfigurationFile, string ConfigurationKey, string ServerName, out K2AppServer APIServer)
        {
            //No server
            APIServer = null;
            //
            if (!string.IsNullOrWhiteSpace(ServerName))
            {
                //Get the API connection
                APIServer = K2Data.K2Token.GetRemoteAPIServer(this.m_K2Settings.K2_Server, ServerName, this.m_Token, this.m_ServiceLog);
                // The remote API server is looked up by server name with the current m_Token.
                // Without one, the method logs and returns null, and the caller skips the file. A
                // blank ServerName logs the same message.
                if (APIServer != null)
                {
                    // The request is built by loading the file again and turning its root into the
                    // request document, so the root element keeps its name.
                    XmlDocument oConfiguration = new XmlDocument();
                    //
                    //Current configuration file
                    oConfiguration.Load(ConfigurationFile);
                    DateTime dtConfigurationExpiry = DateTime.MinValue;
                    XmlNode oConfigurationCodeXmlNode = oConfiguration.SelectSingleNode("Configuration/Code");
                    XmlNode oConfigurationHostXmlNode = oConfiguration.SelectSingleNode("Configuration/Host");
                    XmlNode oConfigurationCompanyXmlNode = oConfiguration.SelectSingleNode("Configuration/Company");
                    if (oConfigurationCodeXmlNode != null && oConfigurationHostXmlNode != null && oConfigurationCompanyXmlNode != null)
                    {
                        // Text and CDATA children, including the stored hash, are removed first.
                        // This method does not re-check the hash and relies on GetConfigurations
                        // having done so.
                        for (int i = oConfiguration.DocumentElement.ChildNodes.Count - 1; i >= 0; i--)
                        {
                            XmlNode oConfigurationExistingNode = oConfiguration.DocumentElement.ChildNodes[i];
                            if (oConfigurationExistingNode.NodeType == XmlNodeType.Text || oConfigurationExistingNode.NodeType == XmlNodeType.CDATA) oConfiguration.DocumentElement.RemoveChild(oConfigurationExistingNode);
                        }
                        //
                        //BE ---> Local config check results go to Service
                        if (oConfigurationCodeXmlNode.Attributes["Value"] != null && !string.IsNullOrWhiteSpace(oConfigurationCodeXmlNode.Attributes["Value"].Value) && 
                            oConfigurationHostXmlNode.Attributes["Value"] != null && !string.IsNullOrWhiteSpace(oConfigurationHostXmlNode.Attributes["Value"].Value) && 
                            oConfigurationCompanyXmlNode.Attributes["Value"] != null && !string.IsNullOrWhiteSpace(oConfigurationCompanyXmlNode.Attributes["Value"].Value))
                        {
                            //Data to be send
                            DateTime dtExpiry = dtConfigurationExpiry;
                            // All values are read into locals before RemoveAll below, since
                            // RemoveAll deletes the Code, Host and Company elements they come
                            // from. Code, Host and Company each need a non-blank Value; Version,
                            // the M4GO host and instance, and the company details default to empty
                            // strings.
                            string strCode = oConfigurationCodeXmlNode.Attributes["Value"].Value;
                            string strCodeVersion = string.Empty;
                            if (oConfigurationCodeXmlNode.Attributes["Version"] != null) strCodeVersion = oConfigurationCodeXmlNode.Attributes["Version"].Value;
                            string strHost = oConfigurationHostXmlNode.Attributes["Value"].Value;
                            string strM4instance = string.Empty;
                            string strM4host = string.Empty;
                            if (oConfigurationHostXmlNode.Attributes["M4GOhost"] != null) strM4host = oConfigurationHostXmlNode.Attributes["M4GOhost"].Value;
                            if (oConfigurationHostXmlNode.Attributes["M4GOinstance"] != null) strM4instance = oConfigurationHostXmlNode.Attributes["M4GOinstance"].Value;
                            string strCompany = oConfigurationCompanyXmlNode.Attributes["Value"].Value;
                            string strCompanyDB = string.Empty;
                            string strCompanyId = string.Empty;
                            string strCompanyDBName = string.Empty;
                            string strCompanyName = string.Empty;
                            string strCompanyTaxIdNumber = string.Empty;
                            string strCompanyFiscalCode = string.Empty;
                            if (oConfigurationCompanyXmlNode.Attributes["DBServer"] != null) strCompanyDB = oConfigurationCompanyXmlNode.Attributes["DBServer"].Value;
                            if (oConfigurationCompanyXmlNode.Attributes["Company"] != null) strCompanyId = oConfigurationCompanyXmlNode.Attributes["Company"].Value;
                            if (oConfigurationCompanyXmlNode.Attributes["DBName"] != null) strCompanyDBName = oConfigurationCompanyXmlNode.Attributes["DBName"].Value;
                            if (oConfigurationCompanyXmlNode.Attributes["CompanyName"] != null) strCompanyName = oConfigurationCompanyXmlNode.Attributes["CompanyName"].Value;
                            if (oConfigurationCompanyXmlNode.Attributes["TaxIdNumber"] != null) strCompanyTaxIdNumber = oConfigurationCompanyXmlNode.Attributes["TaxIdNumber"].Value;
                            if (oConfigurationCompanyXmlNode.Attributes["FiscalCode"] != null) strCompanyFiscalCode = oConfigurationCompanyXmlNode.Attributes["FiscalCode"].Value;
                            // RemoveAll clears both the root's attributes and its children. The
                            // empty root is then rebuilt with ID, version and expiry attributes,
                            // followed by User, Modules, Hosts and Companies elements in that
                            // order.
                            oConfiguration.DocumentElement.RemoveAll();
                            //
                            XmlAttribute oConfigurationIdNode = oConfiguration.CreateAttribute("ID");
                            oConfiguration.DocumentElement.Attributes.Append(oConfigurationIdNode);
                            oConfigurationIdNode.Value = strCode;
                            //
                            XmlAttribute oConfigurationVersionNode = oConfiguration.CreateAttribute("version");
                            oConfiguration.DocumentElement.Attributes.Append(oConfigurationVersionNode);
                            oConfigurationVersionNode.Value = strCodeVersion;
                            //
                            XmlAttribute oConfigurationExpiryNode = oConfiguration.CreateAttribute("expiry");
                            oConfiguration.DocumentElement.Attributes.Append(oConfigurationExpiryNode);
                            // The "s" format writes invariant sortable text in the form
                            // yyyy-MM-ddTHH:mm:ss, the same form that DoCheckConfiguration stores
                            // in Expiry.
                            oConfigurationExpiryNode.Value = dtExpiry.ToString("s", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            //
                            XmlElement oConfigurationUserXmlNode = oConfiguration.CreateElement("User");
                            oConfiguration.DocumentElement.AppendChild(oConfigurationUserXmlNode);
                            //
                            XmlElement oInfoXmlElement = oConfiguration.CreateElement("Info");
                            oConfigurationUserXmlNode.AppendChild(oInfoXmlElement);
                            //
                            XmlAttribute oConfigurationUserInfoNameNode = oConfiguration.CreateAttribute("name");
                            oInfoXmlElement.Attributes.Append(oConfigurationUserInfoNameNode);
                            oConfigurationUserInfoNameNode.Value = "CONFIGURATIONKEY";
                            XmlAttribute oConfigurationUserInfoValueNode = oConfiguration.CreateAttribute("value");
                            oInfoXmlElement.Attributes.Append(oConfigurationUserInfoValueNode);
                            // The first Info entry always carries the key from GetConfigurations,
                            // which may be "?" or a comma-joined list; server-supplied infos
                            // follow it.
                            oConfigurationUserInfoValueNode.Value = ConfigurationKey;
                            //
                            //Other json infos populate them only in last request
                            XmlDocument oUser = new XmlDocument();
                            oUser.AppendChild(oUser.CreateElement("User"));
                            //
                            //Call the service to get mounted modules
                            foreach (K2Data.K2Info k2Info in GetUser(this.m_Token))
                            {
                                // Each K2Info from GetUser adds an Info element with its name and
                                // value in upper case. A failed lookup adds none, and the request
                                // still goes out with only the key.
                                XmlElement oNewInfoXmlElement = oConfiguration.CreateElement("Info");
                                oConfigurationUserXmlNode.AppendChild(oNewInfoXmlElement);
                                //
                                XmlAttribute oConfigurationNewUserInfoNameNode = oConfiguration.CreateAttribute("name");
                                oNewInfoXmlElement.Attributes.Append(oConfigurationNewUserInfoNameNode);
                                oConfigurationNewUserInfoNameNode.Value = k2Info.name.ToUpper();
                                XmlAttribute oNewConfigurationUserInfoValueNode = oConfiguration.CreateAttribute("value");
                                oNewInfoXmlElement.Attributes.Append(oNewConfigurationUserInfoValueNode);
                                oNewConfigurationUserInfoValueNode.Value = k2Info.value.ToUpper();
                            }
                            //
                            //
                            XmlElement oModulesXmlNode = oConfiguration.CreateElement("Modules");
                            // Modules lists one Module for each .csm file in each application's
                            // Solutions\Modules folder, under the Standard tree that sits beside
                            // the Custom tree holding the file.
                            oConfiguration.DocumentElement.AppendChild(oModulesXmlNode);
                            //
                            //Solutions folder
                            string strConfigurationFilePath = ConfigurationFile.Substring(0, ConfigurationFile.IndexOf(P("\\Custom\\"))) + P("\\Standard\\Applications\\");
                            //
                            foreach (string strAppModule in APIServer.GetAppList())
                            {
                                string strSolutionsModulesFolder = strConfigurationFilePath + strAppModule + P("\\Solutions\\Modules");
                                // An application counts only when its Application.config file
                                // exists and its modules folder is present. Module names are the
                                // file names without .csm, in upper case, each tagged with its app
                                // name.
                                if (File.Exists(strConfigurationFilePath + strAppModule + P("\\Application.config")) && Directory.Exists(strSolutionsModulesFolder))
                                { 
                                    foreach (string strFile in Directory.EnumerateFiles(strSolutionsModulesFolder, "*.csm"))
                                    {
                                        XmlNode oModuleXmlNode = oConfiguration.CreateElement("Module");
                                        oModulesXmlNode.AppendChild(oModuleXmlNode);
                                        XmlAttribute oModuleNameNode = oConfiguration.CreateAttribute("name");
                                        oModuleNameNode.Value = Path.GetFileNameWithoutExtension(strFile).ToUpper();
                                        if (oModuleXmlNode.Attributes != null) oModuleXmlNode.Attributes.Append(oModuleNameNode);
                                        XmlAttribute oAppNode = oConfiguration.CreateAttribute("app");
                                        oAppNode.Value = strAppModule;
                                        if (oModuleXmlNode.Attributes != null) oModuleXmlNode.Attributes.Append(oAppNode);
                                    }
                                }
                            }
                            //
                            XmlElement oHostsXmlNode = oConfiguration.CreateElement("Hosts");
                            oConfiguration.DocumentElement.AppendChild(oHostsXmlNode);
                            // Hosts gets one Address per IPv4 unicast address on each interface
                            // that is up and not loopback. IPv6 addresses are ignored, and an
                            // interface with two IPv4 addresses yields two entries.
                            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                            {
                                if (networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback && networkInterface.OperationalStatus == OperationalStatus.Up)
                                {
                                    IPInterfaceProperties oProperties = networkInterface.GetIPProperties();
                                    foreach (UnicastIPAddressInformation unicastIPAddressInformation in oProperties.UnicastAddresses)
                                    {
                                        if (unicastIPAddressInformation.Address.AddressFamily == AddressFamily.InterNetwork)
                                        {
                                            XmlElement oAddressXmlNode = oConfiguration.CreateElement("Address");
                                            oHostsXmlNode.AppendChild(oAddressXmlNode);
                                            XmlAttribute oAddressIDNode = oConfiguration.CreateAttribute("ID");
                                            oAddressXmlNode.Attributes.Append(oAddressIDNode);
                                            // Every Address repeats the Host value from the file,
                                            // the machine name and the M4GO host and instance;
                                            // only MAC, IP and DNS suffix vary.
                                            // PhysicalAddress.ToString gives bare hex digits such
                                            // as 001122334455.
                                            oAddressIDNode.Value = strHost;
                                            XmlAttribute oAddressNameNode = oConfiguration.CreateAttribute("name");
                                            oAddressXmlNode.Attributes.Append(oAddressNameNode);
                                            oAddressNameNode.Value = Dns.GetHostName().ToUpper();
                                            XmlAttribute oAddressMacNode = oConfiguration.CreateAttribute("MAC");
                                            oAddressXmlNode.Attributes.Append(oAddressMacNode);
                                            oAddressMacNode.Value = networkInterface.GetPhysicalAddress().ToString().ToUpper();
                                            XmlAttribute oAddressCurrentNode = oConfiguration.CreateAttribute("current");
                                            oAddressXmlNode.Attributes.Append(oAddressCurrentNode);
                                            oAddressCurrentNode.Value = bool.TrueString;
                                            XmlAttribute oAddressM4hostNode = oConfiguration.CreateAttribute("M4host");
                                            oAddressXmlNode.Attributes.Append(oAddressM4hostNode);
                                            oAddressM4hostNode.Value = strM4host;
                                            XmlAttribute oAddressM4instanceNode = oConfiguration.CreateAttribute("M4instance");
                                            oAddressXmlNode.Attributes.Append(oAddressM4instanceNode);
                                            oAddressM4instanceNode.Value = strM4instance;
                                            XmlAttribute oAddressIPNode = oConfiguration.CreateAttribute("IP");
                                            oAddressXmlNode.Attributes.Append(oAddressIPNode);
                                            oAddressIPNode.Value = unicastIPAddressInformation.Address.ToString().ToUpper();
                                            XmlAttribute oAddressDNSsuffixNode = oConfiguration.CreateAttribute("DNSsuffix");
                                            oAddressXmlNode.Attributes.Append(oAddressDNSsuffixNode);
                                            oAddressDNSsuffixNode.Value = oProperties.DnsSuffix.ToUpper();
                                        }
                                    }
                                }
                            }
                            // Companies holds a single Database entry, built from the Company
                            // element's attributes and marked current.
                            XmlElement oCompaniesXmlNode = oConfiguration.CreateElement("Companies");
                            oConfiguration.DocumentElement.AppendChild(oCompaniesXmlNode);
                            XmlElement oDatabaseXmlNode = oConfiguration.CreateElement("Database");
                            oCompaniesXmlNode.AppendChild(oDatabaseXmlNode);
                            XmlAttribute oDatabaseIDNode = oConfiguration.CreateAttribute("ID");
                            oDatabaseXmlNode.Attributes.Append(oDatabaseIDNode);
                            oDatabaseIDNode.Value = strCompany;
                            XmlAttribute oDatabaseServerNode = oConfiguration.CreateAttribute("server");
                            oDatabaseXmlNode.Attributes.Append(oDatabaseServerNode);
                            oDatabaseServerNode.Value = strCompanyDB;
                            XmlAttribute oDatabaseCompanyNode = oConfiguration.CreateAttribute("company");
                            oDatabaseXmlNode.Attributes.Append(oDatabaseCompanyNode);
                            oDatabaseCompanyNode.Value = strCompanyId;
                            XmlAttribute oDatabaseCurrentNode = oConfiguration.CreateAttribute("current");
                            oDatabaseXmlNode.Attributes.Append(oDatabaseCurrentNode);
                            oDatabaseCurrentNode.Value = bool.TrueString;
                            XmlAttribute oDatabaseNameNode = oConfiguration.CreateAttribute("name");
                            oDatabaseXmlNode.Attributes.Append(oDatabaseNameNode);
                            oDatabaseNameNode.Value = strCompanyDBName;
                            XmlAttribute oDatabaseCompanyNameNode = oConfiguration.CreateAttribute("companyname");
                            oDatabaseXmlNode.Attributes.Append(oDatabaseCompanyNameNode);
                            oDatabaseCompanyNameNode.Value = strCompanyName;
                            XmlAttribute oDatabaseTaxIdNumberNode = oConfiguration.CreateAttribute("taxidnumber");
                            oDatabaseXmlNode.Attributes.Append(oDatabaseTaxIdNumberNode);
                            oDatabaseTaxIdNumberNode.Value = strCompanyTaxIdNumber;
                            XmlAttribute oDatabaseFiscalCodeNode = oConfiguration.CreateAttribute("fiscalcode");
                            oDatabaseXmlNode.Attributes.Append(oDatabaseFiscalCodeNode);
                            oDatabaseFiscalCodeNode.Value = strCompanyFiscalCode;
                            //
                            return oConfiguration;
                        }
                        else if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "GetConfigurationToBeChecked", K2Translate.noIDsCfgFile(ConfigurationFile));
                    }
                    else if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "GetConfigurationToBeChecked", K2Translate.invalidCfgFile(ConfigurationFile));
                }
                else if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "GetConfigurationToBeChecked", K2Translate.badAPIserver(ServerName));
            }
            else if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "GetConfigurationToBeChecked", K2Translate.badAPIserver(ServerName));
            //
            return null;
        }

        /// <summary>
        /// Verfies a configuration on remote service
        /// </summary>
        /// <param name="Request">Encrypted request</param>
        /// <param name="RemoteAPI">K2 remote server</param>
        /// <param name="Service">The requesting service name</param>
        /// <returns>Result</returns>
        public XElement VerifyConfiguration(string Request, K2Data.K2WebService RemoteAPI, string Service)
        {
            // The encrypted request is posted to api/RemoteConfig/verifyconfiguration and the
            // reply is returned parsed as XML. The result is null on a non-success status, an
            // empty body, a transport error or a reply that does not parse.
            string strResult = string.Empty;
            //
            HttpClientHandler oClientHandler = new HttpClientHandler() { UseDefaultCredentials = true };
            // UseDefaultCredentials sends the service account's Windows credentials when the
            // server asks for them.
            HttpClient httpClient = new HttpClient(oClientHandler);
            //
            httpClient.BaseAddress = RemoteAPI.Url();
            // The client asks for plain text, because the reply is URL-decoded text rather than
            // JSON.
            httpClient.Timeout = RemoteAPI.Timeout(10); //wait at least 10 seconds
            //
            //Clear and add headers
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/plain"));
            //
            //httpClient try
            try
            {
                // The request is URL-encoded and wrapped in double quotes so the body is a JSON
                // string literal; URL encoding leaves no quotes or backslashes, so no further JSON
                // escaping is needed. The Service name goes URL-encoded into the query string.
                string strEscapedRequest = HttpUtility.UrlEncode(Request);
                Task<HttpResponseMessage> oTaskPostResponse = httpClient.PostAsync("api/RemoteConfig/verifyconfiguration?Service=" + HttpUtility.UrlEncode(Service), new StringContent("\"" + strEscapedRequest + "\"", Encoding.UTF8, "application/json"));
                oTaskPostResponse.ConfigureAwait(false);
                oTaskPostResponse.Wait();
                //
                if (oTaskPostResponse.Result.IsSuccessStatusCode)
                {
                    //Read as string
                    Task<string> oTaskReadResponse = oTaskPostResponse.Result.Content.ReadAsStringAsync();
                    oTaskReadResponse.ConfigureAwait(false);
                    oTaskReadResponse.Wait();
                    // The reply is URL-decoded before parsing, the reverse of the request
                    // encoding.
                    strResult = HttpUtility.UrlDecode(oTaskReadResponse.Result);
                }
                else
                {
                    //No response
                    K2Data.K2ServiceLog.LogAPINotCompleted(this.m_ServiceLog, null, GetType().Name, "VerifyConfiguration", oTaskPostResponse.Result, httpClient.BaseAddress.ToString() + "api/RemoteConfig/verifyconfiguration");
                }
                //
                if(!string.IsNullOrWhiteSpace(strResult)) return XElement.Parse(strResult);
            }
            catch(Exception exc)
            {
                //Exception
                K2Data.K2ServiceLog.LogException(this.m_ServiceLog, null, GetType().Name, "VerifyConfiguration", exc);
            }
            //
            return null;
        }

        /// <summary>
        /// Performs the check on server
        /// </summary>
        /// <param name="xmlRequest">Xml configuration to be checked</param>
        /// <param name="RemoteAPI">K2 remote API server to perform the check</param>
        /// <param name="ConfigurationFile">configuration file to update</param>
        public void DoCheckConfiguration(System.Xml.XmlElement xmlRequest, K2Data.K2WebService RemoteAPI, string ConfigurationFile)
        {
            // bVerified stays false unless the server says otherwise, and it drives the final log
            // line even when no server was reached.
            bool bVerified = false;
            string strToken;
            // If the token refresh fails or returns a blank token, nothing is sent and the file is
            // left untouched; only the not-verified log line is written.
            if (K2Data.K2Token.Refresh(RemoteAPI, out strToken, this.m_ServiceLog))
            {
                string strVerification = string.Empty;
                if (!string.IsNullOrWhiteSpace(strToken))
                {
                    // Hyphens are removed from the token before it is used as the key, so
                    // "a1-b2-c3" becomes "a1b2c3". The same stripped token decrypts the reply.
                    strVerification = K2Data.K2Crypt.EncryptString(xmlRequest.OuterXml, strToken.Replace("-", ""), this.m_ServiceLog);
                    XElement oVerification = null;
                    // The fixed service name "API sv" goes into the query string. A blank
                    // encryption result sends nothing and is then treated as offline.
                    if(!string.IsNullOrWhiteSpace(strVerification)) oVerification = VerifyConfiguration(strVerification, RemoteAPI, "API sv");
                    bool bOffLine = false;
                    DateTime dtExpiry = DateTime.MinValue;
                    string strDisabled = string.Empty;
                    if (oVerification != null)
                    {
                        // A reply that decrypts to null leaves Verified false, Expiry unset and
                        // Disabled empty, but is not counted as offline.
                        XElement oResponse = K2Crypt.DecryptElement(oVerification, strToken.Replace("-", ""), this.m_ServiceLog);
                        if (oResponse != null)
                        {
                            //Is verified
                            if (oResponse.Attribute("Verified") != null)
                            {
                                // A Verified value that cannot be parsed leaves false. An Expiry
                                // that cannot be parsed leaves DateTime.MinValue, which removes
                                // Expiry below.
                                bool.TryParse(oResponse.Attribute("Verified").Value, out bVerified);
                            }
                            //Verified or not update Expiry date
                            if(oResponse.Attribute("Expiry") != null)
                            {
                                DateTime.TryParse(oResponse.Attribute("Expiry").Value, out dtExpiry);
                            }
                            //Disable the configuration
                            if (oResponse.Attribute("Disabled") != null)
                            {
                                strDisabled = oResponse.Attribute("Disabled").Value;
                            }
                        }
                    }
                    else
                    {
                        //Unable to get information
                        bOffLine = true;
                    }
                    //
                    XmlDocument oConfigurationXmlDoc = new XmlDocument();
                    // The file is reloaded from disk instead of reusing the request document,
                    // whose content was replaced.
                    oConfigurationXmlDoc.Load(ConfigurationFile);
                    if (oConfigurationXmlDoc != null)
                    {
                        // An offline or disabled answer sets m_Recovering. The next service tick
                        // then passes bAlsoNotExpired=true to GetConfigurations and rechecks every
                        // valid file regardless of expiry and verification.
                        if (bOffLine || !string.IsNullOrWhiteSpace(strDisabled))
                        {
                            //We are recovering
                            this.m_Recovering = true;
                        }
                        //
                        XmlNode oConfigurationCodeXmlNode = oConfigurationXmlDoc.SelectSingleNode("Configuration/Code");
                        if (oConfigurationCodeXmlNode != null)
                        {
                            string strConfigurationCode = string.Empty;
                            // The same backward strip of text and CDATA children recovers the
                            // stored code. The stripped document is both what is hashed now and
                            // what is saved later, with a fresh CDATA appended.
                            for (int i = oConfigurationXmlDoc.DocumentElement.ChildNodes.Count - 1; i >= 0; i--)
                            {
                                XmlNode oConfigurationExistingNode = oConfigurationXmlDoc.DocumentElement.ChildNodes[i];
                                if (oConfigurationExistingNode.NodeType == XmlNodeType.CDATA && string.IsNullOrWhiteSpace(strConfigurationCode)) strConfigurationCode = oConfigurationExistingNode.Value;
                                if (oConfigurationExistingNode.NodeType == XmlNodeType.Text || oConfigurationExistingNode.NodeType == XmlNodeType.CDATA) oConfigurationXmlDoc.DocumentElement.RemoveChild(oConfigurationExistingNode);
                            }
                            //
                            if (!string.IsNullOrWhiteSpace(strConfigurationCode))
                            {
                                SHA512 oSHA = new SHA512Managed();
                                byte[] baConfigurationCodeHash = oSHA.ComputeHash(Encoding.ASCII.GetBytes(oConfigurationXmlDoc.DocumentElement.OuterXml));
                                string strConfigurationCodeHash = string.Empty;
                                for (int i = 0; i < baConfigurationCodeHash.Length; i++) strConfigurationCodeHash += string.Format("{0:X2}", baConfigurationCodeHash[i]);
                                // Attributes are changed only when the file's current hash
                                // matches; a file that does not match is left as it is and not
                                // saved.
                                if (strConfigurationCode == K2Crypt.EncryptConfigValue(strConfigurationCodeHash, this.m_ServiceLog))
                                {
                                    //Acknowledge code verified
                                    if (oConfigurationCodeXmlNode.Attributes["Verified"] == null)
                                        oConfigurationCodeXmlNode.Attributes.Append(oConfigurationXmlDoc.CreateAttribute("Verified"));
                                    // Verified is written as "True" or "False" by bool.ToString,
                                    // the exact text GetConfigurations compares with
                                    // bool.FalseString.
                                    if (oConfigurationCodeXmlNode.Attributes["Verified"] != null)
                                        oConfigurationCodeXmlNode.Attributes["Verified"].Value = bVerified.ToString();
                                    //
                                    //Disable the configuration
                                    if (!string.IsNullOrWhiteSpace(strDisabled))
                                    {
                                        // Disabled keeps the server's text as it is. A reply
                                        // without Disabled removes any earlier Disabled attribute.
                                        if (oConfigurationCodeXmlNode.Attributes["Disabled"] == null)
                                            oConfigurationCodeXmlNode.Attributes.Append(oConfigurationXmlDoc.CreateAttribute("Disabled"));
                                        if (oConfigurationCodeXmlNode.Attributes["Disabled"] != null)
                                            oConfigurationCodeXmlNode.Attributes["Disabled"].Value = strDisabled;
                                    }
                                    else
                                    {
                                        if (oConfigurationCodeXmlNode.Attributes["Disabled"] != null)
                                            oConfigurationCodeXmlNode.Attributes.Remove(oConfigurationCodeXmlNode.Attributes["Disabled"]);
                                    }
                                    //
                                    //Expire the configuration recovering
                                    if (dtExpiry.Year >= 1900)
                                    {
                                        // Year 1900 separates a received date from none. A missing
                                        // or unparsable expiry stays DateTime.MinValue (year 1)
                                        // and removes the attribute, after which GetConfigurations
                                        // treats the file as due. A received date is stored in the
                                        // sortable form that the filter parses back.
                                        if (oConfigurationCodeXmlNode.Attributes["Expiry"] == null)
                                            oConfigurationCodeXmlNode.Attributes.Append(oConfigurationXmlDoc.CreateAttribute("Expiry"));
                                        if (oConfigurationCodeXmlNode.Attributes["Expiry"] != null)
                                            oConfigurationCodeXmlNode.Attributes["Expiry"].Value = dtExpiry.ToString("s", System.Globalization.DateTimeFormatInfo.InvariantInfo); //"s" Sortable date/time pattern (reflects the ISO 8601 standard, producing "yyyy-MM-ddTHH:mm:ss" strings that are based upon the local time) https://learn.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings
                                    }
                                    else
                                    {
                                        if (oConfigurationCodeXmlNode.Attributes["Expiry"] != null)
                                            oConfigurationCodeXmlNode.Attributes.Remove(oConfigurationCodeXmlNode.Attributes["Expiry"]);
                                    }
                                    //
                                    if (bOffLine)
                                    {
                                        //Acknowledge off line failure
                                        if (oConfigurationCodeXmlNode.Attributes["OffLine"] == null)
                                            oConfigurationCodeXmlNode.Attributes.Append(oConfigurationXmlDoc.CreateAttribute("OffLine"));
                                        // OffLine="True" is set only when the server could not be
                                        // reached; any reply removes it.
                                        if (oConfigurationCodeXmlNode.Attributes["OffLine"] != null)
                                            oConfigurationCodeXmlNode.Attributes["OffLine"].Value = bOffLine.ToString();
                                    }
                                    else
                                    {
                                        //Remove off line failure
                                        if (oConfigurationCodeXmlNode.Attributes["OffLine"] != null)
                                            oConfigurationCodeXmlNode.Attributes.Remove(oConfigurationCodeXmlNode.Attributes["OffLine"]);
                                        //
                                        //Verified token information must be removed
                                        if (bVerified)
                                        {
                                            // After a verified online reply, the ClientToken,
                                            // EscapeTo and ServerToken attributes are removed from
                                            // Code.
                                            if (oConfigurationCodeXmlNode.Attributes["ClientToken"] != null)
                                                oConfigurationCodeXmlNode.Attributes.Remove(oConfigurationCodeXmlNode.Attributes["ClientToken"]);
                                            if (oConfigurationCodeXmlNode.Attributes["EscapeTo"] != null)
                                                oConfigurationCodeXmlNode.Attributes.Remove(oConfigurationCodeXmlNode.Attributes["EscapeTo"]);
                                            if (oConfigurationCodeXmlNode.Attributes["ServerToken"] != null)
                                                oConfigurationCodeXmlNode.Attributes.Remove(oConfigurationCodeXmlNode.Attributes["ServerToken"]);
                                        }
                                    }
                                    //
                                    //Eventually save the whole document
                                    baConfigurationCodeHash = oSHA.ComputeHash(Encoding.ASCII.GetBytes(oConfigurationXmlDoc.DocumentElement.OuterXml));
                                    // The hash is recomputed after the edits over the same
                                    // stripped root, and its encrypted form is appended as the new
                                    // last CDATA. Without this step, GetConfigurations would
                                    // reject the saved file for an invalid hash.
                                    strConfigurationCodeHash = string.Empty;
                                    for (int i = 0; i < baConfigurationCodeHash.Length; i++) strConfigurationCodeHash += string.Format("{0:X2}", baConfigurationCodeHash[i]);
                                    //
                                    XmlCDataSection oNewConfigurationCodeHashXmlNode = oConfigurationXmlDoc.CreateCDataSection(K2Crypt.EncryptConfigValue(strConfigurationCodeHash, this.m_ServiceLog));
                                    oConfigurationXmlDoc.DocumentElement.AppendChild(oNewConfigurationCodeHashXmlNode);
                                    // Save overwrites the original file; a write failure throws to
                                    // the caller.
                                    oConfigurationXmlDoc.Save(ConfigurationFile);
                                }
                            }
                        }
                    }
                }
            }
            // This line is logged every time, not only when verbose, and the extra false argument
            // is passed through to LogInformation.
            K2Data.K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "DoCheckConfiguration", bVerified ? K2Data.K2Translate.cfgVerified(ConfigurationFile) : K2Data.K2Translate.cfgNotVerified(ConfigurationFile), new object[] { false });
        }

        /// <summary>
        /// Service timer tick handler
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the event args</param>
        private void ServiceTimer_Tick(object sender, EventArgs e)
        {
            // When Initialize has not built the action, the tick does nothing.
            if (this.m_ServiceAction != null)
            {
                // The action is stopped on entry and restarted only at the end, and only while the
                // service is running.
                this.m_ServiceAction.Stop(true);
                //
                if (this.m_LogVerbose) K2Data.K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "ServiceTimer_Tick", K2Data.K2Translate.serviceTick());
                //
                if (this.m_K2Settings != null && this.m_K2Settings.K2_Server != null && K2Data.K2Token.Refresh(this.m_K2Settings.K2_Server, out this.m_Token, this.m_ServiceLog))
                {
                    //Try ...
                    try
                    {
                        //Get server configurations
                        string[] strConfigurationKeys, strServerNames;
                        // m_Token is refreshed from K2_Server just before this step; if the
                        // settings, the server or the refresh are missing, the tick goes straight
                        // to the restart. The recovering flag is read here and cleared at once, so
                        // a flag set by DoCheckConfiguration during this tick survives to the next
                        // tick.
                        string[] ConfigurationFiles = GetConfigurations(this.m_Recovering, out strConfigurationKeys, out strServerNames);
                        //
                        //Recovering
                        this.m_Recovering = false;
                        // The three arrays from GetConfigurations are indexed together.
                        if (ConfigurationFiles != null)
                        {
                            for (int i = 0; i < ConfigurationFiles.Length; i++)
                            {
                                K2AppServer oAPIServer;                        
                                // A null request means the file was already logged and is skipped.
                                XmlDocument xmlRequest = GetConfigurationToBeChecked(ConfigurationFiles[i], strConfigurationKeys[i], strServerNames[i], out oAPIServer);
                                if (xmlRequest != null)
                                {
                                    if (this.m_LogVerbose) K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "ServiceTimer_Tick", K2Translate.cfgToBeChecked(ConfigurationFiles[i]));
                                    //
                                    K2Data.K2WebService oWS = new K2WebService();
                                    // The check goes to the remote address returned by the lookup,
                                    // with a 10 minute timeout setting, rather than to K2_Server
                                    // itself.
                                    oWS.baseurl = oAPIServer.remote;
                                    oWS.timeoutminutes = 10;
                                    //
                                    DoCheckConfiguration(xmlRequest.DocumentElement, oWS, ConfigurationFiles[i]);
                                }
                            }
                        }
                    }
                    catch(Exception exc)
                    {
                        K2Data.K2ServiceLog.LogException(this.m_ServiceLog, null, GetType().Name, "ServiceTimer_Tick", exc);
                    }
                }
                //
                //Restart our thread only if the service is running
                ServiceController oController = new ServiceController(this.ServiceName);
                // A new ServiceController reads the current state from the control manager. During
                // a pause or stop the state is no longer Running, so the action stays stopped
                // until StartTimers runs. OnTick is cleared last, after this decision, which tells
                // StopTimers(true) that the tick is over.
                if (oController != null && oController.Status == ServiceControllerStatus.Running) this.m_ServiceAction.Start(false);
                //
                //Mark last timer tick is completed
                this.m_ServiceAction.OnTick = false;
            }
        }

        /// <summary>Sets the application data folder</summary>
        private void SetAppDataFolder()
        {
            //Check the app data folder
            if (string.IsNullOrWhiteSpace(this.m_AppDataFolder)) this.m_AppDataFolder = this.m_K2Settings.appdatapath; //null if M4GO HAS NOT Been installed
            //
            if (string.IsNullOrWhiteSpace(this.m_AppDataFolder)) this.m_AppDataFolder = AppDomain.CurrentDomain.BaseDirectory.Replace(P("\\Applications\\ResKit2C\\K2_Server\\Files\\Others\\"), P("\\Taskbuilder\\WebFramework\\LoginManager\\App_Data\\"));
        }

        /// <summary>
        /// Local config timer tick handler
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the event args</param>
        private void LocalConfigTimer_Tick(object sender, EventArgs e)
        {
            // This handler follows the same stop-on-entry and conditional-restart pattern as the
            // service tick, on its own 60 second action.
            if (this.m_LocalConfigAction != null)
            {
                this.m_LocalConfigAction.Stop(true);
                //
                if (this.m_LogVerbose) K2Data.K2ServiceLog.LogInformation(this.m_ServiceLog, null, GetType().Name, "LocalConfigTimer_Tick", K2Data.K2Translate.localConfigTick());
                //
                DateTime oNow = DateTime.Now;
                // The check runs only when no service tick is in progress, Monday to Friday,
                // between 09:00 and 12:00 or between 14:00 and 17:00 local time, with both ends
                // included. For example, Wednesday at 10:30 or 17:00 passes, while 13:00 or any
                // time on Saturday does not. The service action is stopped during the check and
                // restarted only if Stop returned true.
                if (!this.m_ServiceAction.OnTick && oNow.DayOfWeek != DayOfWeek.Sunday && oNow.DayOfWeek != DayOfWeek.Saturday && ((oNow.TimeOfDay >= new TimeSpan(9, 0, 0) && oNow.TimeOfDay <= new TimeSpan(12, 0, 0)) || (oNow.TimeOfDay >= new TimeSpan(14, 0, 0) && oNow.TimeOfDay <= new TimeSpan(17, 0, 0)) ))
                {
                    //Local config
                    bool bSTop = this.m_ServiceAction.Stop(false);
                    //
                    SetAppDataFolder();
                    //
                    //Check UserInfo file has been modified
                    bool bReset = false;
                    try
                    {
                        // SetAppDataFolder fills m_AppDataFolder once, from the settings value
                        // appdatapath or else from the base directory. The last write time of
                        // UserInfo.config there is compared with the time stored on the previous
                        // in-window tick. The first tick only stores the time; a later, newer time
                        // sets m_Recovering so the next service tick rechecks every file. Times
                        // are recorded only inside the windows, so a change made outside them is
                        // noticed on the first tick of the next window.
                        DateTime dtNow = File.GetLastWriteTime(Path.Combine(this.m_AppDataFolder, "UserInfo.config"));
                        //
                        if (this.m_LocalConfigTime != null && dtNow > (DateTime)this.m_LocalConfigTime)
                        {
                            K2Data.K2ServiceLog.LogWarning(this.m_ServiceLog, null, GetType().Name, "LocalConfigTimer_Tick", K2Data.K2Translate.userInfoChanged());
                            bReset = true;
                        }
                        //
                        this.m_LocalConfigTime = dtNow;
                    }
                    catch (Exception exc)
                    {
                        // An error reading the file time is logged and leaves m_LocalConfigTime
                        // unchanged.
                        K2ServiceLog.LogException(this.m_ServiceLog, null, GetType().Name, "LocalConfigTimer_Tick", exc);
                    }
                    //
                    //Reset
                    if (bReset) this.m_Recovering = true;
                    //
                    //Restart our thread
                    if (bSTop) this.m_ServiceAction.Start(false);
                }
                //
                //Restart our thread only if the service is running
                ServiceController oController = new ServiceController(this.ServiceName);
                // The action restarts only while the control manager reports Running, and OnTick
                // is cleared afterwards so that StopTimers(true) can stop waiting.
                if (oController != null && oController.Status == ServiceControllerStatus.Running) this.m_LocalConfigAction.Start(false);
                //
                //Mark last timer tick is completed
                this.m_LocalConfigAction.OnTick = false;
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // K2ConfigHandler
            // 
            this.ServiceName = "K2ConfigHandler";
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when it exists, and the ServiceBase cleanup runs in
            // every case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
