/*
 * Each test asks the fixture for a request for one seeded subscription, posts it to a
 * configuration endpoint and checks the typed answer. Where the endpoint writes, the test also
 * checks the configuration database and the mail captured by the SMTP server. Requests differ only
 * in the subscription suffix, the host name and, for verify, the configuration code presented.
 */
using DorreDor.DorreDor.Dbl;
using DorreDor.Schema;
using K2Data;
using Xunit;

namespace K2ServerRemote.Tests;

/// <summary>
/// api/K2ServerRemote/Configuration/get, /update and /verify of the engine host with the K2ServerRemote plug-in; each
/// test works on its own seeded configuration.
/// </summary>
public class ConfigurationTests : IClassFixture<RemoteHostFixture>
{
    private static readonly DateTime Enabled = new DateTime(2024, 1, 1);
    private readonly RemoteHostFixture m_Host;

    public ConfigurationTests(RemoteHostFixture host)
    {
        m_Host = host;
    }

    [Fact]
    public async Task Get_FillsAKnownConfigurationAndLeavesAnUnknownOneEmpty()
    {
        // H9 was never seeded, yet the answer lists it beside H1, so get adds the requesting host
        // to what it returns.
        K2Configuration known = await m_Host.Post("get", RemoteHostFixture.Request("GET", "H9"));

        Assert.Equal("CFG-GET", known.id);
        Assert.Equal((short)2, known.maxHosts);
        Assert.Null(known.disabled);
        Assert.Equal(new[] { "H1", "H9" }, known.Hosts.Select(h => h.name).OrderBy(n => n));
        Assert.Equal("FRAG1", Assert.Single(known.ModulesFragments).name);
        Assert.Equal("Rossi Srl", known.Infos.Single(i => i.name == "COMPANY").value);

        // An unknown subscription gives an empty id and no maxHosts rather than an error.
        K2Configuration unknown = await m_Host.Post("get", RemoteHostFixture.Request("NONE", "H1"));

        Assert.Equal(string.Empty, unknown.id);
        Assert.Null(unknown.maxHosts);
    }

    [Fact]
    public async Task Update_WritesTheCurrentHostAndChangedInformationsAndMailsTheCustomer()
    {
        K2Configuration request = RemoteHostFixture.Request("UPD", "H2");
        // PHONE is seeded as 111, so sending 222 is a changed value that update must store.
        request.Infos = request.Infos.Append(new K2Info { name = "PHONE", value = "222" }).ToList();

        K2Configuration answer = await m_Host.Post("update", request);

        Assert.Equal("CFG-UPD", answer.id);
        Assert.Null(answer.disabled);
        using (DorreDorDbContext db = m_Host.Db())
        {
            // H2 is stored with the request's IP and a fresh ping date, and its generated GUID is
            // the one the answer reports.
            DorreDorHosts h2 = db.DorreDorHosts.Single(h => h.ConfigurationGUID == "CFG-UPD" && h.HostName == "H2");
            Assert.Equal("10.0.0.9", h2.IPAddress);
            Assert.True(h2.PingDate > DateTime.Now.AddMinutes(-5));
            Assert.Equal(h2.HostGUID, answer.Hosts.Single(h => h.name == "H2").id);
            // H1 is not the current host, so its ping date stays at the fixed value asserted here.
            Assert.Equal(new DateTime(1799, 12, 31), db.DorreDorHosts.Single(h => h.ConfigurationGUID == "CFG-UPD" && h.HostName == "H1").PingDate);
            // Ordered by enable date: the old PHONE row now has a disable date, and the new row is
            // still open.
            List<DorreDorInformations> phone = db.DorreDorInformations.Where(i => i.ConfigurationGUID == "CFG-UPD" && i.Name == "PHONE").OrderBy(i => i.EnableDate).ToList();
            Assert.Equal(new[] { "111", "222" }, phone.Select(i => i.Value));
            Assert.NotEqual(new DateTime(1799, 12, 31), phone[0].DisableDate);
            Assert.Equal(new DateTime(1799, 12, 31), phone[1].DisableDate);
        }
        (string headers, _) = m_Host.Mail("CFG-UPD");
        Assert.Contains("To: mario@rossi.example", headers);
    }

    [Fact]
    public async Task MailTexts_AreTakenInTheCustomerLanguageElseWithoutLanguage()
    {
        // Get returns the required privacy statement text in oldvalue.
        K2Configuration get = await m_Host.Post("get", RemoteHostFixture.Request("TXT", "H1"));
        Assert.Equal("I accept the required terms", get.Infos.Single(i => i.name == "PRIVACYREQUIREDSTATEMENT").oldvalue);

        await m_Host.Post("update", RemoteHostFixture.Request("TXT", "H1"));

        (string headers, string body) = m_Host.Mail("CFG-TXT");
        // The subject and greeting use the Italian rows seeded for the customer's language; the
        // other lines have only blank-language rows and come out in English.
        Assert.Contains("Subject: web add-ons: configurazione CFG-TXT attivata", headers);
        Assert.StartsWith("Gentile Mario Rossi,", body);
        Assert.Contains("your web add-ons are active.", body);
        Assert.Contains("1. 'I accept the required terms'", body);
        Assert.Contains("Statement 1 accepted.", body);
        Assert.Contains("Statement 2 refused.", body);
    }

    [Fact]
    public async Task Verify_VerifiesAGoodConfigurationWithItsExpiry()
    {
        DateTime before = DateTime.Now.AddSeconds(-1);

        // The request presents the seeded code CFG-VER for host H1.
        K2Configuration answer = await m_Host.Post("verify", RemoteHostFixture.Request("VER", "H1", "CFG-VER"));

        Assert.True(answer.verified);
        // The expiry lies within the seeded validity of 150 to 350 hours from the time of the
        // call.
        Assert.InRange(answer.expiry!.Value, before.AddHours(150), DateTime.Now.AddHours(350));
        Assert.Null(answer.disabled);
        Assert.Equal("CFG-VER-H1", Assert.Single(answer.Hosts).id);
        using DorreDorDbContext db = m_Host.Db();
        Assert.True(db.DorreDorHosts.Single(h => h.ConfigurationGUID == "CFG-VER").PingDate >= before.AddSeconds(-1));
    }

    [Fact]
    public async Task Verify_RefusesADisabledOrOverTheLimitConfigurationAndAHostNotInIt()
    {
        // A disabled configuration comes back unverified, with no expiry and its reason in
        // disabled.
        K2Configuration disabled = await m_Host.Post("verify", RemoteHostFixture.Request("DIS", "H1", "CFG-DIS"));
        Assert.False(disabled.verified);
        Assert.Null(disabled.expiry);
        Assert.Equal("Contract ended", disabled.disabled);

        // LIM allows one host but has two seeded, so it is refused with no reason given.
        K2Configuration overLimit = await m_Host.Post("verify", RemoteHostFixture.Request("LIM", "H1", "CFG-LIM"));
        Assert.False(overLimit.verified);
        Assert.Null(overLimit.disabled);

        // H7 is not part of CFG-VER: verify refuses it, and the query below shows it was not added
        // as a host.
        K2Configuration strange = await m_Host.Post("verify", RemoteHostFixture.Request("VER", "H7", "CFG-VER"));
        Assert.False(strange.verified);
        Assert.Null(strange.expiry);

        using DorreDorDbContext db = m_Host.Db();
        Assert.Equal(new DateTime(1799, 12, 31), db.DorreDorHosts.Single(h => h.ConfigurationGUID == "CFG-DIS").PingDate);
        Assert.False(db.DorreDorHosts.Any(h => h.HostName == "H7"));
    }
}
