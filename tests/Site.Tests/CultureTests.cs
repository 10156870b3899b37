using Xunit;

namespace Site.Tests;

/// <summary>The site started in a culture whose decimal separator is a comma (Mono takes it from LANG).</summary>
public class ItalianSiteHost : SiteHost
{
    public ItalianSiteHost() : base(("LANG", "it_IT.UTF-8")) { }
}

// A number field shows its value in invariant form ("2.5") whatever the culture, and what is typed in it is read the
// same way.
public class CultureTests(ItalianSiteHost site) : IClassFixture<ItalianSiteHost>
{
    [Fact]
    public async Task DecimalField_IsSavedAsTheBoxShowsIt()
    {
        using var b = new Browser(site);
        string u = await DocumentTests.FromSubMenu(b, 2, "lkbNew");
        string number = b.Value("NUMBER$fldText");
        u = await b.Follow(await b.PostBack(u, "btnNext"));
        await DocumentTests.Enter(b, u, "ITEM", "A100");
        await DocumentTests.Enter(b, u, "COUNTED", "2.5");
        await DocumentTests.Enter(b, u, "LOT", "L1");                                        // the row is complete
        const string counted = "SELECT [COUNTED] FROM [UP_IbyQ_SRC_SESS_INV] WHERE [ImportGUID]=(SELECT [ImportGUID] FROM [UP_IbyQ_SRC_SESS_INVH] WHERE [NUMBER]=@n)";
        Assert.Equal("2.5", site.Scalar(counted, ("@n", "§" + number)));
    }
}
