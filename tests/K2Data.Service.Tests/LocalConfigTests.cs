using K2Data;
using Xunit;

namespace K2Data.Service.Tests
{
    public class LocalConfigTests
    {
        [Fact]
        public void LocalConfigTick_SeesANewerUserInfo_AndSetsTheRecheck()
        {
            // The tick works Monday to Friday, 9-12 and 14-17 local time: the service runs in a zone
            // where it is so now; there is none for most of the weekend, and then the tick does nothing.
            bool working = ServiceRun.WorkingHoursZone() != null;
            using ServiceRun run = new ServiceRun("{ \"settings\": { \"appdatapath\": \"{root}\", \"K2_Server\": { \"baseurl\": \"http://127.0.0.1:" + K2DataServiceRulesTests.FreePort() + "/\" } } }");
            string userInfo = Path.Combine(run.Root, "UserInfo.config");
            File.WriteAllText(userInfo, "<UserInfo />");
            run.WaitLog(K2Translate.localConfigTick(), 90);
            Thread.Sleep(2000);
            Assert.DoesNotContain(K2Translate.userInfoChanged(), run.Log());
            File.WriteAllText(userInfo, "<UserInfo Changed=\"1\" />");
            if (working)
                run.WaitLog(K2Translate.userInfoChanged(), 90);
            else
            {
                Thread.Sleep(65000);
                Assert.True(run.Log().Split(K2Translate.localConfigTick()).Length > 2, "no second tick:\n" + run.Log());
                Assert.DoesNotContain(K2Translate.userInfoChanged(), run.Log());
            }
        }
    }
}
