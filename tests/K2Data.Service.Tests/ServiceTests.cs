/*
 * Starts the built service through ServiceRun and drives it with Unix signals: USR1 pauses it,
 * USR2 resumes it and TERM stops it. Each step must appear in the event log, and the process must
 * exit within 30 s.
 */
using Xunit;

namespace K2Data.Service.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void Service_StartsPausesContinuesAndStops_OnItsSignals()
        {
            using ServiceRun run = new ServiceRun("{ \"settings\": { \"K2_Server\": { \"baseurl\": \"http://127.0.0.1:" + K2DataServiceRulesTests.FreePort() + "/\" } } }");
            run.WaitLog("Service K2ConfigHandler4 starting");
            // mono-service takes its signals once OnStart has returned.
            Thread.Sleep(2000);
            run.Signal("USR1");
            run.WaitLog("Service K2ConfigHandler4 pausing");
            run.Signal("USR2");
            run.WaitLog("Service K2ConfigHandler4 resuming");
            run.Signal("TERM");
            run.WaitLog("Service K2ConfigHandler4 stopping");
            Assert.True(run.Process.WaitForExit(30000));
        }
    }
}
