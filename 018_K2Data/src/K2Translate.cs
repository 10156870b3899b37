/*
 * Builds the fixed English texts for the configuration service's log entries and for the
 * configuration API's refusals. Each static method returns a new string with its arguments
 * interpolated, and nothing is stored or looked up. K2ServiceLog.LogAPINotCompleted, for example,
 * logs apiNotCompleted's text as its message.
 */
using System.Globalization;

namespace K2Data
{
    /// <summary>
    /// Log and reply messages of the configuration service and the configuration API, each with
    /// its arguments filled in.
    /// </summary>
    public static class K2Translate
    {
        #region Service
        /// <summary>
        /// Bool arguments are interpolated with bool.ToString, so each flag reads True or False, as
        /// in "Service X starting (shutdown: True, power events: False, session changes: False)".
        /// </summary>
        public static string svcStarting(string Service, bool CanShutdown, bool CanHandlePowerEvent, bool CanHandleSessionChangeEvent) { return $"Service {Service} starting (shutdown: {CanShutdown}, power events: {CanHandlePowerEvent}, session changes: {CanHandleSessionChangeEvent})"; }
        public static string svcStopping(string Service) { return $"Service {Service} stopping"; }
        public static string svcPausing(string Service) { return $"Service {Service} pausing"; }
        public static string svcResuming(string Service) { return $"Service {Service} resuming"; }
        /// <summary>
        /// The two values have different units: Minutes is the regular interval and ErrorSeconds
        /// the short one. For example, 15 and 30 give "Configuration check every 15 minutes, first
        /// or retry after 30 seconds".
        /// </summary>
        public static string timerMinutesSeconds(int Minutes, int ErrorSeconds) { return $"Configuration check every {Minutes} minutes, first or retry after {ErrorSeconds} seconds"; }
        /// <summary>
        /// Unlike timerMinutesSeconds, both values here are seconds.
        /// </summary>
        public static string localConfigTimerSeconds(int Seconds, int ErrorSeconds) { return $"Local configuration check every {Seconds} seconds, first or retry after {ErrorSeconds} seconds"; }
        public static string serviceTick() { return "Configuration check started"; }
        public static string localConfigTick() { return "Local configuration check started"; }
        public static string onServiceTick() { return "Configuration check running"; }
        public static string onLocalConfigTick() { return "Local configuration check running"; }
        /// <summary>
        /// The "s" format with invariant info gives a sortable local time of the form
        /// yyyy-MM-ddTHH:mm:ss, with no offset and no fraction. It is the same whatever culture the
        /// service runs under.
        /// </summary>
        public static string nextServiceTick(DateTime NextRun) { return "Next configuration check at " + NextRun.ToString("s", DateTimeFormatInfo.InvariantInfo); }
        public static string nextLocalConfigTick(DateTime NextRun) { return "Next local configuration check at " + NextRun.ToString("s", DateTimeFormatInfo.InvariantInfo); }
        public static string userInfoChanged() { return "User info changed: every configuration is checked again"; }
        /// <summary>
        /// Status may be empty, because LogAPINotCompleted passes string.Empty when it has no
        /// response; the text then ends with "status: !".
        /// </summary>
        public static string apiNotCompleted(string URL, string Status) { return $"{URL} not completed with status: {Status}!"; }
        #endregion

        #region Configuration files
        public static string noCfgFileFound(string Folder) { return $"No configuration file found in {Folder}"; }
        /// <summary>
        /// Each index is printed next to its value, exactly as the caller gives them; the three
        /// counters are independent.
        /// </summary>
        public static string foundCfgFile(int FileIndex, string File, int KeyIndex, string Key, int ServerIndex, string Server) { return $"Configuration file {FileIndex}: {File}, key {KeyIndex}: {Key}, server {ServerIndex}: {Server}"; }
        public static string invalidCfgFile(string File) { return $"Configuration file {File} is not valid!"; }
        /// <summary>
        /// invalidHashCfgFile reports a hash that is present but wrong, while noHashCfgFile reports
        /// a file with no hash at all.
        /// </summary>
        public static string invalidHashCfgFile(string File) { return $"Configuration file {File} has an invalid hash!"; }
        public static string noHashCfgFile(string File) { return $"Configuration file {File} has no hash!"; }
        public static string notToBeCheckedCfgFile(string File) { return $"Configuration file {File} is not to be checked yet"; }
        public static string badCfgFilePath(string File) { return $"Configuration file {File} is not in a configuration folder!"; }
        public static string noIDsCfgFile(string File) { return $"Configuration file {File} has no code, host or company!"; }
        public static string badAPIserver(string Server) { return $"No API server for {Server}!"; }
        public static string cfgToBeChecked(string File) { return $"Configuration file {File} to be checked"; }
        public static string cfgVerified(string File) { return $"Configuration file {File} verified"; }
        public static string cfgNotVerified(string File) { return $"Configuration file {File} NOT verified!"; }
        #endregion

        #region Configuration API
        public static string cfgInvalid() { return "Invalid configuration!"; }
        public static string cfgDisabled(string Configuration) { return $"Configuration {Configuration} is disabled!"; }
        /// <summary>
        /// The parameter order (Version, then Configuration) matches the order in the text.
        /// </summary>
        public static string badVersion(string Version, string Configuration) { return $"Version {Version} not allowed for configuration {Configuration}!"; }
        public static string badOptions(string Configuration) { return $"Options not allowed for configuration {Configuration}!"; }
        /// <summary>
        /// Here the count comes first among the parameters but after the configuration name in the
        /// text; keep this in mind when swapping arguments.
        /// </summary>
        public static string cfgMaxHost(int MaxHosts, string Configuration) { return $"Configuration {Configuration} allows at most {MaxHosts} hosts!"; }
        /// <summary>
        /// Same parameter order as cfgMaxHost: the count first, then the configuration.
        /// </summary>
        public static string cfgMaxCompany(int MaxCompanies, string Configuration) { return $"Configuration {Configuration} allows at most {MaxCompanies} companies!"; }
        public static string newCfgFailed(string Configuration) { return $"Configuration {Configuration} not created!"; }
        public static string updateCfgFailed(string Configuration) { return $"Configuration {Configuration} not updated!"; }
        public static string pingFagmentsFailed() { return "Fragments not updated!"; }
        public static string pingModulesFailed() { return "Modules not updated!"; }
        public static string pingInfoFailed() { return "User info not updated!"; }
        public static string pingHostFailed() { return "Hosts not updated!"; }
        public static string pingCompanyFailed() { return "Companies not updated!"; }
        public static string noCurrentHost() { return "No current host!"; }
        public static string noCurrentCompany() { return "No current company!"; }
        #endregion
    }
}
