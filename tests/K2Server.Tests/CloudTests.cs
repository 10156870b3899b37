/*
 * Checks, on the cloud fixture, that the boot run of task K2CheckConfiguration reads and rewrites
 * the configuration rows of TB_CustomTBFS in the host's SQLite file. When no weekday working hour
 * exists anywhere, the seeded rows must stay as they are. Otherwise the old XML definition must
 * become a JSON row, and the company row must be re-signed and verified.
 */
using DorreDor.Framework.TbOleDb.Dbl;
using DorreDor.Schema;
using K2Data;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace K2Server.Tests;

public class CloudTests : IClassFixture<CloudHostFixture>
{
    private readonly CloudHostFixture m_Host;

    public CloudTests(CloudHostFixture host)
    {
        m_Host = host;
    }

    [Fact]
    public void Task_InCloudReadsAndWritesTheConfigurationRows()
    {
        // The host's captured output serves as the failure message, here and below.
        Assert.True(m_Host.WaitFor("Task 'K2CheckConfiguration' running at boot", 120), m_Host.Output);
        string company = Path.Combine(K2ServerHostFixture.CloudPath, "Configuration2C_Service.json");
        using DorreDorDbContext db = new DorreDorDbContext(new DbContextOptionsBuilder<DorreDorDbContext>()
            .UseSqlite($"Data Source={Path.Combine(m_Host.Backend, "data", "DorreDorDbContext.db")};Pooling=False").Options, "", default);
        if (!m_Host.WorkingTime)
        {
            // no weekday working hour anywhere now: the boot run leaves the rows as seeded
            Thread.Sleep(3000);
            Assert.All(db.TB_CustomTBFS.ToList(), f => Assert.Equal(new DateTime(2024, 1, 1), f.LastWriteTime));
            Assert.Contains(db.TB_CustomTBFS.ToList(), f => f.FileName == "ConfigurationAll.xml");
            return;
        }
        Assert.True(m_Host.WaitFor($"Configuration '{company}' written", 60), m_Host.Output);

        // the old definition took the default server's name, became a JSON row named as the rows are, and went
        Assert.Equal(new[] { "ConfigurationAll2C_Service.json", "Configuration2C_Service.json" }.Select(f => Path.Combine(K2ServerHostFixture.CloudPath, f)).OrderBy(f => f),
            db.TB_CustomTBFS.Select(f => f.CompleteFileName).ToList().OrderBy(f => f));
        // The converted row keeps FRAG1's MaxUsers of 5 as maxusers.
        Assert.Equal((short)5, JsonConvert.DeserializeObject<K2Configuration>(db.TB_CustomTBFS.Single(f => f.FileName == "ConfigurationAll2C_Service.json").FileTextContent)
            .ModulesFragments.Single(m => m.name == "FRAG1").maxusers);

        JObject file = JsonConvert.DeserializeObject<JObject>(db.TB_CustomTBFS.Single(f => f.CompleteFileName == company).FileTextContent,
            new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
        string hash = (string)file["hash"];
        file.Remove("hash");
        // With hash removed, the compact JSON must sign to the stored hash, as the fixture's
        // Signed computes it.
        Assert.Equal(K2ServerHostFixture.Signature(file.ToString(Formatting.None)), hash);
        Assert.True(file.ToObject<K2Configuration>().verified, m_Host.Output);
        // The company row now carries exactly one fragment, FRAG1, which its seeded configuration
        // did not have.
        Assert.Equal("FRAG1", Assert.Single(file.ToObject<K2Configuration>().ModulesFragments).name);
    }
}
