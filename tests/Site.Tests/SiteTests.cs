/*
 * Drives the site over HTTP through a Browser against the SiteHost shared by the "site"
 * collection, so every test starts by logging in (or failing to) in a fresh Browser. Logging in is
 * checked by the redirect it answers with, by the document links on the menu per user, and by what
 * a later page request redirects to. The other tests then post back sub-menu links and check where
 * each one leads, which links the page renders as postbacks, and that logging out empties the GUID
 * stored for the worker in the database.
 */
using System.Net;
using Xunit;

namespace Site.Tests;

// The site's jobs over HTTP, as a browser drives them: log in, document menu, sub-menu.
[Collection("site")]
public class SiteTests
{
    readonly SiteHost site;
    public SiteTests(SiteHost site) { this.site = site; }

    [Fact]
    public async Task LogIn_OpensTheDocumentMenuOfTheUser()
    {
        using var b = new Browser(site);
        var r = await b.LogIn("mario", "mario2026");
        // A successful login answers 302 to the menu rather than rendering a page.
        Assert.Equal(HttpStatusCode.Found, r.StatusCode);
        Assert.Equal("/Default.aspx", Browser.Location(r));

        await b.Get("Default.aspx");
        Assert.Contains(">Ordine cliente<", b.Html);          // for every user
        Assert.Contains(">Inventario<", b.Html);              // for mario
        Assert.DoesNotContain(">Resi<", b.Html);              // for luigi only
        Assert.Contains("href=\"SubMenu.aspx?Doc=1\"", b.Html);
    }

    /// <summary>
    /// A refused login answers 200 and shows the reason on the login page itself.
    /// </summary>
    [Theory]
    [InlineData("mario", "wrong", "Credenziali non valide")]
    [InlineData("", "mario2026", "La login non può essere vuota")]
    [InlineData("mario", "", "La password non può essere vuota")]
    [InlineData("anna", "anna2026", "Password scaduta")]
    [InlineData("luigi", "luigi2026", "Indirizzo IP non corretto")]
    public async Task LogIn_Refused_StaysOnLoginWithTheReason(string login, string password, string reason)
    {
        using var b = new Browser(site);
        var r = await b.LogIn(login, password);
        Assert.Equal(HttpStatusCode.OK, r.StatusCode);
        Assert.Contains(reason, b.Html);
        // With no session, the sub-menu sends back to Default.aspx, which in turn sends to
        // Login.aspx.
        Assert.Equal("/Default.aspx", Browser.Location(await b.Get("SubMenu.aspx?Doc=1")));
        Assert.Equal("/Login.aspx", Browser.Location(await b.Get("Default.aspx")));
    }

    [Theory]
    [InlineData("lkbNew", "/DocSection.aspx?Doc=1&Sec=1")]
    [InlineData("lkbList", "/Radar.aspx?Doc=1&TempBool=\"1\"&TempStr=\"False\"")]
    [InlineData("lkbPrev", "/Default.aspx")]
    public async Task SubMenu_ButtonOpensItsPage(string button, string location)
    {
        using var b = new Browser(site);
        await b.LogIn("mario", "mario2026");
        await b.Get("SubMenu.aspx?Doc=1");
        Assert.Contains(">Ordine cliente</div>", b.Html);
        var r = await b.PostBack("SubMenu.aspx?Doc=1", button);
        Assert.Equal(HttpStatusCode.Found, r.StatusCode);
        // Location is URL-decoded before comparing, since the Radar address carries quotes in its
        // query.
        Assert.Equal(location, WebUtility.UrlDecode(Browser.Location(r)));
    }

    [Fact]
    public async Task SubMenu_LinksPostBackOnlyWhenTheMenuAllowsThem()
    {
        using var b = new Browser(site);
        await b.LogIn("mario", "mario2026");
        await b.Get("SubMenu.aspx?Doc=2");
        Assert.Contains("//<![CDATA[\nvar theForm;", b.Html);      // the minified page still defines theForm
        Assert.Contains("href=\"javascript:__doPostBack(&#39;lkbNew&#39;", b.Html);
        Assert.DoesNotContain("__doPostBack(&#39;lkbList&#39;", b.Html);

        // Without a Doc parameter the page still loads, but neither New nor List is a postback
        // link.
        Assert.Equal(HttpStatusCode.OK, (await b.Get("SubMenu.aspx")).StatusCode);   // no document: both links off
        Assert.DoesNotContain("__doPostBack(&#39;lkbNew&#39;", b.Html);
    }

    [Fact]
    public async Task LogOut_ClearsTheStoredGuidAndTheSession()
    {
        using var b = new Browser(site);
        await b.LogIn("mario", "mario2026");
        const string guid = "SELECT [UP_WOXSLastGUID] FROM [RM_Workers] WHERE [UP_WOXSLogin]=@l";
        // Logging in leaves a non-empty GUID on the worker's row, which logout is expected to
        // clear.
        Assert.NotEqual("", site.Scalar(guid, ("@l", "mario")));

        await b.Get("SubMenu.aspx?Doc=1");
        var r = await b.PostBack("SubMenu.aspx?Doc=1", "lkbLogout");
        Assert.Equal("/Default.aspx", Browser.Location(r));
        Assert.Equal("", site.Scalar(guid, ("@l", "mario")));
        Assert.Equal("/Login.aspx", Browser.Location(await b.Get("Default.aspx")));
    }
}
