/*
 * Drives the document pages through Browser the way a user would, then checks both the rendered
 * HTML and, through SiteHost.Scalar, the rows the site wrote. Each test starts a fresh Browser,
 * and FromSubMenu logs in and moves it from a document's sub-menu to the page under test. Enter,
 * PostBack and Follow then carry it from page to page, each post sending the current page's form
 * back. The private helpers read the last response by regular expression: the focused field, label
 * text, validator stars, grid rows and the number column. All tests share one running site through
 * the collection fixture, so rows written by one test stay in the database for the others.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests;

// The document jobs over HTTP, as a browser drives them: fill a new document section by section, save it with its
// confirmation, saved-document and draft lists, clone, barcodes, refused empty field.
[Collection("site")]
public class DocumentTests
{
    /// <summary>
    /// One site for the whole collection, supplied by the fixture; its database persists between
    /// tests.
    /// </summary>
    readonly SiteHost site;
    public DocumentTests(SiteHost site) { this.site = site; }

    // Opens the sub-menu of document doc and clicks button; returns the url of the page it leads to.
    internal static async Task<string> FromSubMenu(Browser b, int doc, string button)
    {
        // Logs in on every call, so each test's Browser gets its own session cookie before it
        // reaches the menu.
        await b.LogIn("mario", "mario2026");
        await b.Get("SubMenu.aspx?Doc=" + doc);
        // The button is a postback that answers with a redirect; Follow loads the target and
        // returns its url without the leading slash, ready for later posts.
        return await b.Follow(await b.PostBack("SubMenu.aspx?Doc=" + doc, button));
    }

    // Types value in field and presses Enter (the form's default button).
    internal static Task<HttpResponseMessage> Enter(Browser b, string url, string field, string value) =>
        b.Post(url, ("ctrlFocus", field), (field + "$fldText", value), ("btnEnter", "Invio"));

    /// <summary>
    /// The ctrlFocus value as FormValues reads it, which is the field the page moves to next; null
    /// if FormValues finds no such field.
    /// </summary>
    static string Focus(Browser b) => b.Value("ctrlFocus");
    /// <summary>
    /// Text up to the first '&lt;' after the element with this id, HTML-decoded: for &lt;span
    /// id="x"&gt;A&amp;amp;B&lt;/span&gt; it gives "A&amp;B", and it gives an empty string when no
    /// element has the id.
    /// </summary>
    static string Text(Browser b, string id) => WebUtility.HtmlDecode(Regex.Match(b.Html, "id=\"" + id + "\"[^>]*>([^<]*)").Groups[1].Value);
    /// <summary>
    /// True when one of the field's validator spans, named with suffix _cstValue1, _cmpValue1 or
    /// _reqValue1, renders a '*' as its text, which is how a refused value shows.
    /// </summary>
    static bool Refused(Browser b, string field) => Regex.IsMatch(b.Html, "id=\"" + field + "_(cstValue1|cmpValue1|reqValue1)\"[^>]*>\\*");

    // The __doPostBack target of control (e.g. "ctl00", "rdrDelete") in the grid row showing text.
    static string RowTarget(Browser b, string text, string control)
    {
        // Scans rows in order and takes the first whose cells hold the text exactly between tags;
        // from that row's first __doPostBack call it keeps the row prefix, so a row posting
        // 'radarGrid$ctl05$...' with control rdrDelete yields 'radarGrid$ctl05$rdrDelete'.
        foreach (Match row in Regex.Matches(b.Html, "<tr[^>]*>(.*?)</tr>"))
            if (row.Value.Contains(">" + text + "<"))
                return Regex.Match(row.Value, "__doPostBack\\(&#39;(radarGrid\\$ctl\\d+)\\$").Groups[1].Value + "$" + control;
        // Failing here names the missing text instead of posting an empty target.
        throw new Xunit.Sdk.XunitException("no grid row shows " + text);
    }

    /// <summary>
    /// Cell col of every row that has more than col cells, with inner tags stripped, kept only if
    /// it reads digits/digits: &lt;td&gt;&lt;a&gt;1234/56&lt;/a&gt;&lt;/td&gt; gives "1234/56",
    /// while a cell such as "C003" is dropped.
    /// </summary>
    static List<string> Column(Browser b, int col) =>
        Regex.Matches(b.Html, "<tr[^>]*>(.*?)</tr>").Select(r => Regex.Matches(r.Value, "<td[^>]*>(.*?)</td>"))
            .Where(c => c.Count > col).Select(c => Regex.Replace(c[col].Groups[1].Value, "<[^>]+>", "")).Where(t => Regex.IsMatch(t, "^\\d{4}/\\d+$")).ToList();

    /// <summary>
    /// Walks the header section, then the lines section, and finally reads the session tables
    /// directly, where the draft is keyed by the number prefixed with '§'.
    /// </summary>
    [Fact]
    public async Task NewDocument_FilledThroughAllSections_IsAutosavedToTheSessionTables()
    {
        using var b = new Browser(site);
        string u = await FromSubMenu(b, 1, "lkbNew");
        // The auto-number assigned on opening; every later query uses it to find this draft.
        string number = b.Value("NUMBER$fldText");
        Assert.StartsWith(DateTime.Now.Year + "/", number);                                    // counter ORD of K2_Counters
        Assert.Equal(DateTime.Today.ToString("MM/dd/yyyy"), b.Value("DOCDATE$fldText"));       // default {NOW}
        Assert.Equal("DOCDATE", Focus(b));                                                     // the auto-number is passed

        await Enter(b, u, "DOCDATE", "12/20/2026");
        Assert.Equal("CUSTOMER", Focus(b));
        // Added before opening the lookup so the grid holds a name with markup characters; nothing
        // removes it, so the customer stays for later tests.
        site.Scalar("INSERT INTO [UP_Customers] ([Code], [Name], [City]) VALUES (@c, @n, @t)", ("@c", "C004"), ("@n", "Neri&<Figli>"), ("@t", "Bari"));
        string radar = await b.Follow(await b.PostBack(u, "CUSTOMER$srcCode"));              // lookup in Radar
        Assert.Contains(">Clienti(1/1)<", b.Html);
        Assert.Contains(">Neri&amp;&lt;Figli&gt;<", b.Html);                                  // stored text shows as text
        // Picks C002 rather than the new customer; the row click redirects back to the section
        // with the code filled and decoded.
        u = await b.Follow(await b.PostBack(radar, RowTarget(b, "C002", "ctl00")));
        Assert.Equal("C002", b.Value("CUSTOMER$fldText"));
        Assert.Equal("Bianchi Spa", Text(b, "CUSTOMER_fldDecode"));
        await b.PostBack(u, "URGENT$lkbCheck");                                                // check
        Assert.Equal("¤", Text(b, "URGENT_lkbCheck"));
        // A drop-down is posted through its ddlText value rather than through the fldText field
        // that Enter sets.
        await b.Post(u, ("ctrlFocus", "PAYMENT"), ("PAYMENT$ddlText", "RB"), ("btnEnter", "Invio"));   // choice
        await Enter(b, u, "NOTES", "consegna al mattino");

        u = await b.Follow(await b.PostBack(u, "btnNext"));                                  // lines: may be left empty
        Assert.Equal("DocSection.aspx?Doc=1&Sec={2%23}", u);
        // Any trailing non-breaking spaces are trimmed before comparing; the label reads current
        // row over stored rows, so 1/0 means row 1 of none.
        Assert.Equal("Record 1/0", Text(b, "lblRecord").TrimEnd('\u00a0'));
        // Three rows of three fields; Enter on PIECES, the last field, stores the row and moves to
        // a new one, so after nine posts the cursor sits on row 4 of 3.
        foreach (var (f, v) in new[] { ("ITEM", "A100"), ("QUANTITY", "2.5"), ("PIECES", "3"), ("ITEM", "A200"), ("QUANTITY", "4"),
                                       ("PIECES", "1"), ("ITEM", "B300"), ("QUANTITY", "1.25"), ("PIECES", "2") })
            await Enter(b, u, f, v);
        Assert.Equal("Record 4/3", Text(b, "lblRecord").TrimEnd('\u00a0'));                   // Enter on the last field adds a row
        await b.PostBack(u, "firstRec");
        Assert.Equal(("A100", "2.5"), (b.Value("ITEM$fldText"), b.Value("QUANTITY$fldText")));
        await b.PostBack(u, "nextRec");
        Assert.Equal("A200", b.Value("ITEM$fldText"));

        // With row 2 current, delRec redirects to a confirmation page and only its OK removes the
        // row; the rest are renumbered, so B300 becomes row 2 and the cursor returns to 1 of 2.
        string m = await b.Follow(await b.PostBack(u, "delRec"));                            // delete row 2, confirmed
        Assert.Contains("Confermi la cancellazione della riga n.2?", b.Html);
        u = await b.Follow(await b.PostBack(m, "btnOK"));
        Assert.Equal("Record 1/2", Text(b, "lblRecord").TrimEnd('\u00a0'));
        // gridRec lists the stored rows in a lookup grid; clicking one moves the cursor to it.
        string rows = await b.Follow(await b.PostBack(u, "gridRec"));                       // the rows in Radar
        Assert.Contains(">Righe ordine(1/1)<", b.Html);
        u = await b.Follow(await b.PostBack(rows, RowTarget(b, "B300", "ctl00")));
        Assert.Equal("Record 2/2", Text(b, "lblRecord").TrimEnd('\u00a0'));
        Assert.Equal("B300", b.Value("ITEM$fldText"));
        // Entering the last field of row 2 moves on to a new row 3; skipDo on ITEM then stores
        // that row with ITEM_SKIP set, leaving the cursor on 4 of 3.
        await Enter(b, u, "PIECES", "2");
        await b.PostBack(u, "ITEM$skipDo");                                                  // skip value: the line is left empty
        Assert.Equal("Record 4/3", Text(b, "lblRecord").TrimEnd('\u00a0'));

        // The session header keys the draft by '§' plus the number, so every lookup here adds the
        // prefix.
        const string head = "SELECT [{0}] FROM [UP_IbyQ_SRC_SESS_ORDH] WHERE [NUMBER]=@n";
        Assert.Equal("C002", site.Scalar(string.Format(head, "CUSTOMER"), ("@n", "§" + number)));
        Assert.Equal("1", site.Scalar(string.Format(head, "URGENT"), ("@n", "§" + number)));
        Assert.Equal("RB", site.Scalar(string.Format(head, "PAYMENT"), ("@n", "§" + number)));
        // Lines are tied to their header by ImportGUID and numbered by RecordNumber after the
        // delete: 1 is A100, 2 is B300, 3 is the skipped row.
        const string lines = "SELECT {0} FROM [UP_IbyQ_SRC_SESS_ORDR] WHERE [ImportGUID]=(SELECT [ImportGUID] FROM [UP_IbyQ_SRC_SESS_ORDH] WHERE [NUMBER]=@n) AND [RecordNumber]=@r";
        Assert.Equal("A100", site.Scalar(string.Format(lines, "[ITEM]"), ("@n", "§" + number), ("@r", 1)));
        Assert.Equal("B300|1.25|2", site.Scalar(string.Format(lines, "[ITEM]+'|'+[QUANTITY]+'|'+[PIECES]"), ("@n", "§" + number), ("@r", 2)));
        Assert.Equal("NESSUNO", site.Scalar(string.Format(lines, "[ITEM_SKIP]"), ("@n", "§" + number), ("@r", 3)));
    }

    /// <summary>
    /// Fills a minimal document, backs out of the save confirmation once, then saves and checks the
    /// permanent tables, the job request and the removal of the draft.
    /// </summary>
    [Fact]
    public async Task Save_ConfirmedInMessage_WritesThePermanentTablesAndTheJobRequest()
    {
        using var b = new Browser(site);
        string u = await FromSubMenu(b, 1, "lkbNew");
        string number = b.Value("NUMBER$fldText");
        await Enter(b, u, "CUSTOMER", "C001");
        // A quote in the text checks that it reaches the table unchanged.
        await Enter(b, u, "NOTES", "O'Hara");
        u = await b.Follow(await b.PostBack(u, "btnNext"));
        await Enter(b, u, "ITEM", "A100");
        await Enter(b, u, "QUANTITY", "3");

        // btnNext on the last section redirects to the save confirmation instead of another
        // section.
        string m = await b.Follow(await b.PostBack(u, "btnNext"));                           // past the last section
        Assert.Contains("Confermi il salvataggio del documento?", b.Html);
        // The run-job checkbox comes checked, so the OK posted later sends it as 'on'.
        Assert.Equal("on", b.Value("chkRunJob"));                                              // the menu's job ORDERS
        // Cancel leaves the document as it was, so the same section can be advanced again to reach
        // the confirmation.
        await b.Follow(await b.PostBack(m, "btnCancel"));                                    // back to the document
        Assert.Equal("A100", b.Value("ITEM$fldText"));
        m = await b.Follow(await b.PostBack(u, "btnNext"));
        // OK answers with a redirect to the sub-menu; the location is compared without following
        // it.
        Assert.Equal("/SubMenu.aspx?Doc=1", Browser.Location(await b.PostBack(m, "btnOK")));

        // Saved headers are keyed by the plain number in ImportGUID, without the '§' of the draft.
        Assert.Equal("C001|O'Hara", site.Scalar("SELECT [CUSTOMER]+'|'+[NOTES] FROM [UP_IbyQ_SRC_ORDH] WHERE [ImportGUID]=@n", ("@n", number)));
        Assert.Equal(3.0, site.Scalar("SELECT [QUANTITY] FROM [UP_IbyQ_SRC_ORDR] WHERE [ImportGUID]=@n AND [ITEM]='A100'", ("@n", number)));
        Assert.Equal(0, site.Scalar("SELECT [PIECES] FROM [UP_IbyQ_SRC_ORDR] WHERE [ImportGUID]=@n", ("@n", number)));   // '' stored as 0
        Assert.Equal("ORDERS|WOXS run job 'ORDERS' from document '1', code '" + number + "'",
            site.Scalar("SELECT [Job]+'|'+[Description] FROM [UP_OnLine_Requests] WHERE [Flt_FromUniqueID]=@u", ("@u", "WX_1_" + number)));
        // Saving removes the draft from the session table.
        Assert.Equal(0L, Convert.ToInt64(site.Scalar("SELECT COUNT(*) FROM [UP_IbyQ_SRC_SESS_ORDH] WHERE [NUMBER]=@n", ("@n", "§" + number))));
    }

    /// <summary>
    /// Uses the saved-document list: paging, sorting on the number column, a customer filter,
    /// cursor moves, and confirmations on open and delete.
    /// </summary>
    [Fact]
    public async Task SavedDocuments_ListFiltersSortsPagesOpensAndDeletesWithConfirmation()
    {
        using var b = new Browser(site);
        string u = await FromSubMenu(b, 1, "lkbList");
        List<string> page1 = Column(b, 1);
        Assert.Equal(10, page1.Count);
        Assert.Contains(">Ordine cliente(1/..)<", b.Html);
        await b.PostBack(u, "nextPage");
        List<string> page2 = Column(b, 1);
        Assert.NotEmpty(page2);
        // Every number on page 2 sorts after the last one on page 1, so the list starts in
        // ascending order.
        Assert.All(page2, n => Assert.True(string.CompareOrdinal(n, page1[^1]) > 0));

        // The header link of the number column; the first click sorts ascending, the second
        // descending.
        await b.PostBack(u, "radarGrid$ctl01$ctl00");                                        // sort by number, then descending
        Assert.Equal("2025/00001", Column(b, 1)[0]);
        await b.PostBack(u, "radarGrid$ctl01$ctl00");
        var desc = Column(b, 1);
        Assert.Equal(desc.OrderByDescending(n => n, StringComparer.Ordinal), desc);

        // Finds the grid prefix of the row holding rdrSearch; its ctl02 input takes the customer
        // code.
        string search = Regex.Match(b.Html, "(radarGrid\\$ctl\\d+)\\$rdrSearch").Groups[1].Value;
        await b.PostBack(u, search + "$rdrSearch", (search + "$ctl02", "C003"));            // customer filter
        // The filter keeps the descending sort and leaves five documents of customer C003.
        Assert.Equal(new[] { "2025/00014", "2025/00011", "2025/00008", "2025/00005", "2025/00002" }, Column(b, 1));

        // From the first filtered row 2025/00014, two moves forward reach 2025/00008 and one back
        // reaches 2025/00011, which OK then asks to open.
        await b.PostBack(u, "nextRec"); await b.PostBack(u, "nextRec"); await b.PostBack(u, "prevRec");   // `>` `>` `<`, then OK
        string m = await b.Follow(await b.Post(u, ("btnSel", "OK")));                         // open asks first
        Assert.Contains("Confermi l'apertura del documento '2025/00011'?", b.Html);
        Assert.Equal("/SubMenu.aspx?Doc=1", Browser.Location(await b.PostBack(m, "btnCancel")));

        // Reloads the list before paging to the row to delete.
        await b.Get(u);
        await b.PostBack(u, "nextPage");
        m = await b.Follow(await b.PostBack(u, RowTarget(b, "2025/00013", "rdrDelete")));
        Assert.Contains("Confermi l'eliminazione del documento '2025/00013'?", b.Html);
        // Delete removes the header and lines of that document only; another document of the same
        // customer stays.
        await b.PostBack(m, "btnOK");
        Assert.Equal(0L, Convert.ToInt64(site.Scalar("SELECT COUNT(*) FROM [UP_IbyQ_SRC_ORDH] WHERE [ImportGUID]='2025/00013'")));
        Assert.Equal(0L, Convert.ToInt64(site.Scalar("SELECT COUNT(*) FROM [UP_IbyQ_SRC_ORDR] WHERE [ImportGUID]='2025/00013'")));
        Assert.Equal(1L, Convert.ToInt64(site.Scalar("SELECT COUNT(*) FROM [UP_IbyQ_SRC_ORDH] WHERE [ImportGUID]='2025/00011'")));
    }

    /// <summary>
    /// Uses the draft list: deleting one draft, then loading another into the editor, after which
    /// it exists only under the new session.
    /// </summary>
    [Fact]
    public async Task Drafts_OpenIntoTheEditorAndDeleteWithConfirmation()
    {
        using var b = new Browser(site);
        string u = await FromSubMenu(b, 1, "lkbSession");
        Assert.Contains(">§Ordine cliente§(1/", b.Html);
        // The confirmation names a login and a timestamp for the draft.
        string m = await b.Follow(await b.PostBack(u, RowTarget(b, "2026/00051", "rdrDelete")));
        Assert.Contains("eliminare la sessione della login 'mario' del 2026-01-06T11:30:00?", b.Html);
        await b.PostBack(m, "btnOK");
        Assert.Equal(0L, Convert.ToInt64(site.Scalar("SELECT COUNT(*) FROM [UP_IbyQ_SRC_SESS_ORDH] WHERE [NUMBER]='2026/00051'")));

        // Back through the sub-menu so the list is rebuilt without the deleted draft.
        u = await FromSubMenu(b, 1, "lkbSession");
        m = await b.Follow(await b.PostBack(u, RowTarget(b, "2026/00050", "ctl00")));
        Assert.Contains("caricare la sessione della login 'mario' del 2026-01-05T10:00:00?", b.Html);
        // OK loads the draft and opens its first section with the header values filled; btnNext
        // then shows its lines.
        u = await b.Follow(await b.PostBack(m, "btnOK"));
        Assert.Equal("DocSection.aspx?Doc=1&Sec=1", u);
        Assert.Equal(("2026/00050", "C003", "bozza"), (b.Value("NUMBER$fldText"), b.Value("CUSTOMER$fldText"), b.Value("NOTES$fldText")));
        u = await b.Follow(await b.PostBack(u, "btnNext"));
        Assert.Equal(("A200", "7.5"), (b.Value("ITEM$fldText"), b.Value("QUANTITY$fldText")));
        // the draft now lives under the new session's code only
        Assert.Equal(1L, Convert.ToInt64(site.Scalar("SELECT COUNT(*) FROM [UP_IbyQ_SRC_SESS_ORDH] WHERE [NUMBER]='2026/00050'")));
        // The old session's key no longer holds a header row.
        Assert.Equal(0L, Convert.ToInt64(site.Scalar("SELECT COUNT(*) FROM [UP_IbyQ_SRC_SESS_ORDH] WHERE [ImportGUID]='WXS_mario_2026-01-05T10:00:00'")));
    }

    /// <summary>
    /// Opening a saved document copies its header and lines into a new draft under the same number.
    /// </summary>
    [Fact]
    public async Task Clone_OfASavedDocument_LoadsItIntoANewDraft()
    {
        using var b = new Browser(site);
        string u = await FromSubMenu(b, 1, "lkbList");
        string m = await b.Follow(await b.PostBack(u, RowTarget(b, "2025/00004", "ctl00")));
        u = await b.Follow(await b.PostBack(m, "btnOK"));
        Assert.Equal(("2025/00004", "C002", "RB", "¤"), (b.Value("NUMBER$fldText"), b.Value("CUSTOMER$fldText"), b.Value("PAYMENT$ddlText"), Text(b, "URGENT_lkbCheck")));
        Assert.Equal("C002", site.Scalar("SELECT [CUSTOMER] FROM [UP_IbyQ_SRC_SESS_ORDH] WHERE [NUMBER]='2025/00004'"));
        // The lines are copied too, found through the new draft's header ImportGUID.
        Assert.Equal("4", site.Scalar("SELECT [QUANTITY] FROM [UP_IbyQ_SRC_SESS_ORDR] WHERE [ImportGUID]=(SELECT [ImportGUID] FROM [UP_IbyQ_SRC_SESS_ORDH] WHERE [NUMBER]='2025/00004')"));
    }

    /// <summary>
    /// Scans into the lines of document 2: each code is parsed on its own page and, on close,
    /// copied into the current row; saving then stores the rows under the header's number.
    /// </summary>
    [Fact]
    public async Task BarCode_ParsesGs1128AndQrScansIntoTheRowFields_SavedUnderTheHeaderNumber()
    {
        using var b = new Browser(site);
        string u = await FromSubMenu(b, 2, "lkbNew"), number = b.Value("NUMBER$fldText");
        u = await b.Follow(await b.PostBack(u, "btnNext"));                                  // the header holds the number
        // The barcode page is opened with the focused field, which comes back in its url with the
        // document and section.
        string bc = await b.Follow(await b.PostBack(u, "btnBarCode", ("ctrlFocus", "ITEM")));
        Assert.Equal("BarCode.aspx?Doc=2&Sec={2}&Field=\"ITEM\"&TempDec=\"0\"", WebUtility.UrlDecode(bc));
        await b.Post(bc, ("txtBarCode", "]C10108012345678901" + "10LOT42Ï" + "3712"), ("btnParse", "Leggi"));   // GTIN, lot, count
        Assert.Contains(">LOT42<", b.Html);
        // Closing copies the parsed values into the row's fields.
        await b.Follow(await b.PostBack(bc, "btnClose"));
        Assert.Equal(("12", "LOT42"), (b.Value("COUNTED$fldText"), b.Value("LOT$fldText")));

        await Enter(b, u, "ITEM", "A100");
        await Enter(b, u, "LOT", "LOT42");                                                   // row 2
        bc = await b.Follow(await b.PostBack(u, "btnBarCode", ("ctrlFocus", "ITEM")));
        // This scan fills the current row 2 rather than adding one; ITEM's decode then shows the
        // item's name.
        await b.Post(bc, ("txtBarCode", "]Q1A200|5"), ("btnParse", "Leggi"));                 // item, count
        await b.Follow(await b.PostBack(bc, "btnClose"));
        Assert.Equal("Record 2/2", Text(b, "lblRecord").TrimEnd('\u00a0'));
        Assert.Equal(("A200", "5", "Dado M6"), (b.Value("ITEM$fldText"), b.Value("COUNTED$fldText"), Text(b, "ITEM_fldDecode")));

        // These scans only check what the parse page shows; leaving with btnCancel keeps them out
        // of the row.
        bc = await b.Follow(await b.PostBack(u, "btnBarCode", ("ctrlFocus", "ITEM")));      // AI 22: no data; date format 4 with its hour
        await b.Post(bc, ("txtBarCode", "]C122Ï10LOTZ"), ("btnParse", "Leggi"));
        Assert.Contains(">LOTZ<", b.Html);
        await b.Post(bc, ("txtBarCode", "]C1224261231149X"), ("btnParse", "Leggi"));
        Assert.Contains(">12/31/2026 14:00:00<", b.Html);

        await b.Follow(await b.PostBack(bc, "btnCancel"));                                   // save: the lines under the number
        // btnNext past the last section leads to the save confirmation, whose OK saves and
        // redirects to the sub-menu.
        Assert.Equal("/SubMenu.aspx?Doc=2", Browser.Location(await b.PostBack(await b.Follow(await b.PostBack(u, "btnNext")), "btnOK")));
        const string inv = "SELECT {0} FROM [UP_IbyQ_SRC_INV] WHERE [ImportGUID]=(SELECT [ImportGUID] FROM [UP_IbyQ_SRC_INVH] WHERE [NUMBER]=@n)";
        // The two rows counted 12 and 5, so the sum is 17.
        Assert.Equal(17.0, site.Scalar(string.Format(inv, "SUM([COUNTED])"), ("@n", number)));
        Assert.Equal("A100|LOT42", site.Scalar(string.Format(inv, "[ITEM]+'|'+[LOT]") + " AND [RecordNumber]=1", ("@n", number)));
    }

    /// <summary>
    /// Points the NUMBER field of document 2 at a counter name starting with '@' and checks the
    /// first number drawn and the counter row that holds it.
    /// </summary>
    [Fact]
    public async Task NewDocument_CounterNamedWithAnAtSign_IsMadeOnFirstUse()
    {
        const string counter = "UPDATE [UP_WOXSFields] SET [AutoNum]=@a WHERE [DocNumber]=2 AND [FieldName]='NUMBER'";
        site.Scalar(counter, ("@a", "@INV"));
        // The finally block restores the counter name, so the shared site's later tests see the
        // field as before.
        try
        {
            using var b = new Browser(site);
            await FromSubMenu(b, 2, "lkbNew");
            // The number is the two-digit year followed by the count padded to six digits.
            Assert.Equal(DateTime.Now.ToString("yy") + "000001", b.Value("NUMBER$fldText"));
            Assert.Equal(1L, Convert.ToInt64(site.Scalar("SELECT [LastNumber] FROM [K2_Counters] WHERE [CounterSubType]=@c", ("@c", "@INV"))));
        }
        finally { site.Scalar(counter, ("@a", "INV")); }
    }

    /// <summary>
    /// Checks that a section request without login redirects away, then that an empty or unknown
    /// customer keeps the focus, shows a validator star and hides the next-section link.
    /// </summary>
    [Fact]
    public async Task RequiredField_LeftEmptyOrUnknown_IsRefused()
    {
        using var b = new Browser(site);
        // A fresh Browser has no session cookie, so the section page redirects to the start page.
        Assert.Equal("/Default.aspx", Browser.Location(await b.Get("DocSection.aspx?Doc=1&Sec=1")));   // not logged in
        string u = await FromSubMenu(b, 1, "lkbNew");
        foreach (var value in new[] { "", "C999" })
        {
            await Enter(b, u, "CUSTOMER", value);
            Assert.Equal("CUSTOMER", Focus(b));
            Assert.True(Refused(b, "CUSTOMER"));
            // The next-section postback is absent from the page while the value is refused.
            Assert.DoesNotContain("__doPostBack(&#39;btnNext&#39;", b.Html);
        }
        // A known code is accepted and the focus moves on to the next field.
        await Enter(b, u, "CUSTOMER", "C001");
        Assert.Equal("URGENT", Focus(b));
        Assert.False(Refused(b, "CUSTOMER"));
    }
}
