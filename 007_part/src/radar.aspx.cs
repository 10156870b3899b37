/*
 * Lists records in a paged, sortable DataGrid and lets the user pick one, in one of three modes:
 * with CurrentField set it picks a code for that field from a decode view (key column CODE); with
 * only CurrentSection set it opens or deletes rows of a document section (KEYROW); otherwise it
 * opens or deletes documents (KEYCODE). Page_Init rebuilds the grid columns on every request, and
 * Page_Load applies the temp parameters on the first request before calling DataControlBind.
 * DataControlBind loads one page of data and sets the title, the selection box and the navigation
 * buttons. Page, sort, last-seen page, section row, session flag and the per-context filters are
 * kept in ViewState. The navigation handlers and ItemCommand either change that state and rebind,
 * or leave the page through Redirect.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Globalization;
using System.Collections.Specialized;
using System.Web.Configuration;
using System.Web.Profile;

/// <summary>
/// Implementing IRequiresSessionState lets the page read and write session state during its
/// requests.
/// </summary>
public class Radar : PageWrapper, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Controls declared in the markup; DataControlBind and the navigation handlers change their
    /// text, Enabled flags and CSS classes.
    /// </summary>
    protected PlaceHolder phViewPort;
    protected LinkButton firstPage;
    protected LinkButton prevPage;
    protected LinkButton prevRec;
    protected HtmlGenericControl lblTitle;
    protected LinkButton nextRec;
    protected LinkButton nextPage;
    protected LinkButton lastPage;
    protected DataGrid radarGrid;
    protected TextBox txtSel;
    protected Button btnSel;
    protected HtmlGenericControl divContent;
    protected HtmlForm frmRadar;

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }
    protected HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }

    /// <summary>
    /// Zero-based index of the section row the page works on, kept in ViewState across postbacks.
    /// It stays null until Page_Load copies it from DecimalTempParameter, and the field-mode code
    /// casts it to Decimal, so field mode relies on that parameter.
    /// </summary>
    private Decimal? SectionRow
    {
        get { return (Decimal?)ViewState["SectionRow"]; }
        set { ViewState["SectionRow"] = value; }
    }
    /// <summary>
    /// A missing ViewState entry reads as false. It is set only in document mode, where it picks
    /// the session variants of the data source and of the open and delete actions, and adds §
    /// markers to the title.
    /// </summary>
    public Boolean OnSession
    {
        get { return (ViewState["OnSession"] != null && (Boolean)ViewState["OnSession"]); }
        private set { ViewState["OnSession"] = value; }
    }
    /// <summary>
    /// Template columns and their templates are not restored from ViewState, so the whole column
    /// set is built here on every request, before postback events and DataKeys need it.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e)
    {
        Decimal CodeLength;
        Boolean CodeUpperCase;

        // Everything depends on WOXSGUID being non-blank. Otherwise the request is redirected to
        // Default.aspx and ended.
        if (!String.IsNullOrWhiteSpace(WOXSGUID)) {
            if (CurrentDocument != null) {
                String KeyField;
                // The key column chosen here is also the grid's DataKeyField, so DataKeys holds
                // the values that DoPrevRec and DoNextRec copy into txtSel. DataControlBind reads
                // the same column names.
                if (!String.IsNullOrWhiteSpace(CurrentField)) KeyField = "CODE";
                else if (CurrentSection != null) KeyField = "KEYROW";
                else KeyField = "KEYCODE";
                radarGrid.DataKeyField = KeyField;
                // Pixels per character, used for column widths. It is nonzero only under theme
                // "CE5": the default is 7, and the "ch2px" app setting can override it. A failed
                // TryParse leaves 0, and then no widths are set.
                Int32 ch2px = 0;
                if (Theme == "CE5") {
                    ch2px = 7;
                    if (!String.IsNullOrWhiteSpace(WebConfigurationManager.AppSettings["ch2px"]))
                        Int32.TryParse(WebConfigurationManager.AppSettings["ch2px"], out ch2px);
                }
                txtSel.Style.Add("padding", "0");
                // In field mode neither branch below runs, so Delete stays off and editing stays
                // on. In section mode the title falls back from SecTitle to Section to "Sez.<n>",
                // and delete is always allowed.
                Boolean CanDelete = false;
                Boolean CanEdit = true;
                if (CurrentSection == null) {
                    DataView Sec = GetMenuView((Decimal)CurrentDocument);
                    if (Sec != null && Sec.Count > 0) {
                        m_Title = Sec[0]["Document"].ToString();
                        CanEdit = Sec[0]["AllowEdit"].ToString() == "1";
                        CanDelete = Sec[0]["AllowDelete"].ToString() == "1";
                    }
                    else {
                        m_Title = "Doc." + ((Decimal)CurrentDocument).ToString();
                        CanEdit = false;
                        CanDelete = false;
                    }
                }
                else if (String.IsNullOrWhiteSpace(CurrentField)) {
                    DataView Sec = GetSectionView((Decimal)CurrentDocument, (Decimal)CurrentSection);
                    if (Sec != null && Sec.Count == 1) {
                        m_Title = Sec[0]["SecTitle"].ToString();
                        if (String.IsNullOrWhiteSpace(m_Title)) m_Title = Sec[0]["Section"].ToString();
                    }
                    if (String.IsNullOrWhiteSpace(m_Title)) m_Title = "Sez." + ((Decimal)CurrentSection).ToString();
                    CanDelete = true;
                }
                // The first column holds command buttons: Close in the header, Delete per row only
                // when CanDelete, and later either Search or New in the footer.
                TemplateColumn OpenBtnColumn = new TemplateColumn();
                OpenBtnColumn.HeaderTemplate = new RadarButtonTemplate(this, RadarButtonTemplate.CommandType.Close, KeyField);
                if (CanDelete) OpenBtnColumn.ItemTemplate = new RadarButtonTemplate(this, RadarButtonTemplate.CommandType.Delete, KeyField);
                radarGrid.Columns.Add(OpenBtnColumn);
                TemplateColumn KeyCodeColumn = null;
                // Section mode only: a right-aligned row-number column bound to KEYROW, 3
                // characters wide (21px at ch2px 7).
                if (CurrentSection != null && String.IsNullOrWhiteSpace(CurrentField)) {
                    KeyCodeColumn = new TemplateColumn();
                    KeyCodeColumn.HeaderText = "Riga";
                    KeyCodeColumn.HeaderStyle.CssClass = "radarHeader";
                    KeyCodeColumn.HeaderStyle.HorizontalAlign = HorizontalAlign.Right;
                    KeyCodeColumn.HeaderStyle.Wrap = false;
                    if (ch2px > 0)
                        KeyCodeColumn.HeaderStyle.Width = (Unit)(ch2px * 3);
                    KeyCodeColumn.ItemTemplate = new RadarItemTemplate(KeyField, CanEdit ? KeyField : null, ch2px * 3);
                    KeyCodeColumn.ItemStyle.HorizontalAlign = KeyCodeColumn.HeaderStyle.HorizontalAlign;
                    KeyCodeColumn.ItemStyle.Wrap = false;
                    KeyCodeColumn.SortExpression = "[" + KeyField + "]";
                    radarGrid.Columns.Add(KeyCodeColumn);
                }
                // Field definitions for the document and section, with section 1 when there is
                // none. In field mode they are replaced by the fields of the decode view.
                DataView vflds = new DataView(GetFieldsTable((decimal)CurrentDocument, CurrentSection == null ? 1 : (decimal)CurrentSection));
                if (vflds != null) {
                    Decimal PageSize = 10;
                    if (!String.IsNullOrWhiteSpace(CurrentField)) {
                        // In field mode the field's first definition row supplies the decode view,
                        // its sort, its parameters, the page size and the title. A DecVWSize of 0
                        // keeps the default of 10. If the field is not found, vflds becomes null
                        // and no data columns are added.
                        DataView table = GetFieldsView((decimal)CurrentDocument, CurrentSection == null ? 1 : (decimal)CurrentSection, CurrentField);
                        if (table != null && table.Count > 0) {
                            m_DecodeView = (string)table[0]["DecodeView"];
                            m_DecodeViewSort = (string)table[0]["DecVWSort"];
                            m_DecodeViewParam = (string)table[0]["DecVWParam"];
                            if ((Decimal)table[0]["DecVWSize"] != 0)
                                PageSize = (Decimal)table[0]["DecVWSize"];
                            if (!String.IsNullOrWhiteSpace((String)table[0]["DecVWTitle"]))
                                m_Title = (String)table[0]["DecVWTitle"];
                            vflds = GetViewFieldsView((decimal)CurrentDocument, m_DecodeView);
                        }
                        else vflds = null;
                    }
                    // A page size of 0 or less turns paging off and hides all six navigation
                    // buttons.
                    if (PageSize > 0)
                    {
                        radarGrid.PageSize = (Int32)PageSize;
                        radarGrid.AllowPaging = true;
                    }
                    else radarGrid.AllowPaging = false;
                    firstPage.Visible = PageSize > 0;
                    prevPage.Visible = PageSize > 0;
                    prevRec.Visible = PageSize > 0;
                    nextRec.Visible = PageSize > 0;
                    nextPage.Visible = PageSize > 0;
                    lastPage.Visible = PageSize > 0;
                    if (vflds != null)
                    {
                        Boolean AnyFiltersCreated = false;
                        // Each field produces one column. The width in characters is ShowLen, or
                        // the type's code length when ShowLen is 0, never less than 5. Example:
                        // ShowLen 0 and CodeLength 3 give 3, raised to 5, so 35px at ch2px 7.
                        foreach (DataRowView fld in vflds)
                        {
                            FieldTypes ft = GetFieldType(fld["FieldType"].ToString(), out CodeLength, out CodeUpperCase);
                            Decimal L = (Decimal)fld["ShowLen"];
                            if (L == 0) L = CodeLength;
                            if (L < 5) L = 5;
                            TemplateColumn ColumnFldName = new TemplateColumn();
                            ColumnFldName.HeaderText = fld["FieldLabel"].ToString();
                            if (String.IsNullOrWhiteSpace(ColumnFldName.HeaderText)) ColumnFldName.HeaderText = fld["FieldName"].ToString();
                            ColumnFldName.HeaderStyle.CssClass = "radarHeader";
                            // Numbers align right, booleans and date/time types center, everything
                            // else aligns left; item cells copy the header alignment.
                            if (ft == FieldTypes.Int || ft == FieldTypes.Real)
                                ColumnFldName.HeaderStyle.HorizontalAlign = HorizontalAlign.Right;
                            else if (ft == FieldTypes.Bool || ft == FieldTypes.Date || ft == FieldTypes.Time || ft == FieldTypes.DateTime)
                                ColumnFldName.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
                            else
                                ColumnFldName.HeaderStyle.HorizontalAlign = HorizontalAlign.Left;
                            if (ch2px > 0)
                                ColumnFldName.HeaderStyle.Width = (Unit)(ch2px * (Int32)L);
                            ColumnFldName.HeaderStyle.Wrap = false;
                            ColumnFldName.ItemTemplate = new RadarItemTemplate(fld["FieldName"].ToString(), CanEdit ? KeyField : null, ch2px * (Int32)L);
                            ColumnFldName.ItemStyle.HorizontalAlign = ColumnFldName.HeaderStyle.HorizontalAlign;
                            ColumnFldName.ItemStyle.Wrap = false;
                            // The bracketed upper-case field name is the sort key; SortCommand
                            // appends " DESC" when the same key is clicked twice.
                            ColumnFldName.SortExpression = "[" + fld["FieldName"].ToString().ToUpper() + "]";
                            // Filter boxes go in the footer for non-boolean fields, either in
                            // document mode (every field) or in field mode where AllowFilter is
                            // "1". Section mode never gets filter boxes.
                            if (ft != FieldTypes.Bool && (CurrentSection == null || (!String.IsNullOrWhiteSpace(CurrentField) && (String)fld["AllowFilter"] == "1")))
                            {
                                AnyFiltersCreated = true;
                                ColumnFldName.FooterTemplate = new RadarFooterTemplate(this, fld["FieldName"].ToString(), L, ch2px * (Int32)L);
                                ColumnFldName.FooterStyle.Wrap = false;
                                ColumnFldName.FooterStyle.VerticalAlign = VerticalAlign.Top;
                            }
                            radarGrid.Columns.Add(ColumnFldName);
                            // Outside field mode, a field with a decode view gets an extra
                            // 15-character column bound to "DESC_" plus the field name. It has no
                            // sort expression and no filter.
                            if (String.IsNullOrWhiteSpace(CurrentField) && fld["DecodeView"].ToString() != "")
                            {
                                TemplateColumn ColumnFldDesc = new TemplateColumn();
                                ColumnFldDesc.HeaderText = "DESC " + ColumnFldName.HeaderText;
                                ColumnFldDesc.HeaderStyle.CssClass = "radarHeader";
                                ColumnFldDesc.HeaderStyle.HorizontalAlign = HorizontalAlign.Left;
                                if (ch2px > 0)
                                    ColumnFldDesc.HeaderStyle.Width = (Unit)(ch2px * 15);
                                ColumnFldDesc.HeaderStyle.Wrap = false;
                                ColumnFldDesc.ItemTemplate = new RadarItemTemplate("DESC_" + fld["FieldName"].ToString(), CanEdit ? KeyField : null, ch2px * 15);
                                ColumnFldDesc.ItemStyle.HorizontalAlign = ColumnFldDesc.HeaderStyle.HorizontalAlign;
                                ColumnFldDesc.ItemStyle.Wrap = false;
                                radarGrid.Columns.Add(ColumnFldDesc);
                            }
                        }
                        // If any filter box exists, the first column's footer gets the Search
                        // button. Otherwise section mode gets a New button there, and any other
                        // case hides the footer row.
                        if (AnyFiltersCreated)
                            OpenBtnColumn.FooterTemplate = new RadarButtonTemplate(this, RadarButtonTemplate.CommandType.Search, KeyField);
                        else if (CurrentSection != null && String.IsNullOrWhiteSpace(CurrentField))
                        {
                            if (OpenBtnColumn.FooterTemplate == null)
                                OpenBtnColumn.FooterTemplate = new RadarButtonTemplate(this, RadarButtonTemplate.CommandType.New, KeyField);
                            else if (KeyCodeColumn != null)
                                KeyCodeColumn.FooterTemplate = new RadarButtonTemplate(this, RadarButtonTemplate.CommandType.New, KeyField);
                        }
                        else
                            radarGrid.ShowFooter = false;
                    }
                }
            }
        } else if (String.IsNullOrWhiteSpace(WOXSGUID)) {
            Response.Redirect("~/Default.aspx", true);
        }
    }

    /// <summary>
    /// Set in Page_Init on every request rather than kept in ViewState. DataControlBind and
    /// DoLastPage read them, so they depend on Init having run in the same request.
    /// </summary>
    private String m_Title = null;
    private String m_DecodeView = null, m_DecodeViewSort = null, m_DecodeViewParam = null;

    /// <summary>
    /// The temp parameters are read only on the first request. The focus script is registered on
    /// every request, postbacks included.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            SetViewPort(phViewPort);
            // A true BooleanTempParameter drops the filters stored for this document/section/field
            // context.
            if (BooleanTempParameter) ClearFilters();
            decimal FocusedItem = 0;
            string FocusedItemKey = null;
            // Field mode always starts sorted by CODE. When CurrentFieldUnfiltered is set,
            // StringTempParameter only selects the row with that CODE. Otherwise it becomes a
            // filter: a leading "§" filters DESCRIPTION on the rest and sorts by it, so "§abc"
            // gives [DESCRIPTION] LIKE '%abc%'. Any other value filters CODE.
            if (!String.IsNullOrWhiteSpace(CurrentField))
            {
                if (DecimalTempParameter != null)
                    SectionRow = DecimalTempParameter;
                CurrentSort = "[CODE]";
                if (CurrentFieldUnfiltered)
                {
                    FocusedItemKey = StringTempParameter;
                }
                else if (!String.IsNullOrWhiteSpace(StringTempParameter))
                {
                    if (StringTempParameter.StartsWith("§"))
                    {
                        SetFilter("DESCRIPTION", StringTempParameter.Substring(1));
                        CurrentSort = "[DESCRIPTION]";
                    }
                    else SetFilter("CODE", StringTempParameter);
                }
            }
            else if (CurrentSection != null)
            {
                // DecimalTempParameter is an absolute zero-based row index, split into a page and
                // an in-page position. Example: row 23 with PageSize 10 gives page 2 (23/10
                // floored) and focused item 3 (23 - 20). Without paging the page is 0 and the row
                // index is used directly.
                if (DecimalTempParameter != null)
                {
                    SectionRow = DecimalTempParameter;
                    if (radarGrid.AllowPaging)
                    {
                        CurrentPage = Math.Floor((Decimal)DecimalTempParameter / radarGrid.PageSize);
                        FocusedItem = ((Decimal)DecimalTempParameter - Math.Floor((Decimal)DecimalTempParameter / radarGrid.PageSize) * radarGrid.PageSize);
                    }
                    else
                    {
                        CurrentPage = 0;
                        FocusedItem = (Decimal)DecimalTempParameter;
                    }
                }
            }
            else if (!String.IsNullOrWhiteSpace(StringTempParameter))
            {
                // Document mode: StringTempParameter is read as a boolean, and any text other than
                // true/false parses to false.
                Boolean r = false;
                Boolean.TryParse(StringTempParameter, out r);
                OnSession = r;
                if (OnSession)
                {
                    divContent.Attributes["class"] += " session";
                    firstPage.CssClass += " session";
                    prevPage.CssClass += " session";
                    prevRec.CssClass += " session";
                    nextRec.CssClass += " session";
                    nextPage.CssClass += " session";
                    lastPage.CssClass += " session";
                }
            }
            DataControlBind(FocusedItem, FocusedItemKey);
        }
        // Startup script that focuses txtSel and selects its text, so a typed key replaces the
        // current selection. The fixed key "WradarF" registers it once per request.
        String FocusJS = "<script language=\"JScript\">\n";
        FocusJS += "ctrlFElem = document.getElementById(\"" + txtSel.ClientID + "\");\n";
        FocusJS += "ctrlFElem.focus();\n";
        FocusJS += "ctrlFElem.select();\n";
        FocusJS += "</script>";
        Page.ClientScript.RegisterStartupScript(GetType(), "WradarF", FocusJS);
    }
    /// <summary>
    /// Loads the current page from the mode's data source, passing PageSize -1 when paging is off.
    /// Field and document mode pass the stored filters and sort; section mode uses GetDataView,
    /// which gets neither. The EOF flag disables first/previous and EOP disables next/last.
    /// FocusedItem is an in-page index; a non-blank FocusedItemKey overrides it with the row whose
    /// CODE matches.
    /// </summary>
    public void DataControlBind(decimal FocusedItem, String FocusedItemKey)
    {
        Boolean EOF, EOP;
        DataView table = null;
        Decimal PageSize = -1;
        if (radarGrid.AllowPaging) PageSize = radarGrid.PageSize;
        if (!String.IsNullOrWhiteSpace(CurrentField))
        {
            table = new DataView(GetDecodeDataSource(
                m_DecodeView, m_DecodeViewSort, ParseDecodeParameters((Decimal)CurrentSection, (Decimal)SectionRow, m_DecodeViewParam, true, true),
                GetFilters(), 0, CurrentPage, PageSize, CurrentSort, -1, true, out EOF, out EOP));
        }
        else
        {
            if (CurrentSection != null) table = GetDataView((decimal)CurrentDocument, (decimal)CurrentSection, CurrentPage, PageSize, out EOF, out EOP);
            else table = new DataView(GetDocSectionDataSource(OnSession, 1, "", GetFilters(), CurrentSort, CurrentPage, PageSize, out EOF, out EOP));
        }
        radarGrid.DataSource = table;
        // Searches the underlying table's rows in table order. If no CODE matches, the passed
        // FocusedItem is kept.
        if (!String.IsNullOrWhiteSpace(FocusedItemKey) && table.Table != null) {
            Boolean fc = false;
            for (int i = 0; i < table.Table.Rows.Count && !fc; i++) {
                if (table.Table.Rows[i]["CODE"].ToString() == FocusedItemKey) {
                    FocusedItem = i;
                    fc = true;
                }
            }
        }
        // The selection box gets the focused row's key in the mode's key column, or stays empty
        // when the index is outside the loaded rows.
        if (table.Table != null && FocusedItem >= 0 && FocusedItem < table.Count)
        {
            if (!String.IsNullOrWhiteSpace(CurrentField)) txtSel.Text = table[(int)FocusedItem]["CODE"].ToString();
            else if (CurrentSection != null) txtSel.Text = table[(int)FocusedItem]["KEYROW"].ToString();
            else txtSel.Text = table[(int)FocusedItem]["KEYCODE"].ToString();
        }
        else txtSel.Text = "";
        radarGrid.SelectedIndex = (int)FocusedItem;
        radarGrid.DataBind();
        // LastPageSeen is recorded only when a bind reaches the last page. Until then the title
        // shows "..", so page index 2 with an unknown end shows "(3/..)". The title text passes
        // through ParseDecodeParameters, with section 1 and row 0 when these are missing.
        if (EOP) LastPageSeen = CurrentPage;
        lblTitle.InnerHtml = (OnSession ? "§" : "") + ParseDecodeParameters(CurrentSection != null ? (Decimal)CurrentSection : 1, SectionRow != null ? (Decimal)SectionRow : 0, m_Title != null ? m_Title : "Ricerca", false, false) + (OnSession ? "§" : "") + "(" + (CurrentPage + 1).ToString(NumberFormatInfo.InvariantInfo) + "/" + (LastPageSeen != null ? ((Decimal)LastPageSeen + 1).ToString(NumberFormatInfo.InvariantInfo) : "..") + ")" + (OnSession ? "§" : "");
        // Each button appends " disabled" to its CSS class when off and removes it when on, which
        // keeps the class in step with Enabled.
        firstPage.Enabled = !EOF;
        if (!firstPage.Enabled) firstPage.CssClass += " disabled";
        else firstPage.CssClass = firstPage.CssClass.Replace(" disabled", "");

        prevPage.Enabled = !EOF;
        if (!prevPage.Enabled) prevPage.CssClass += " disabled";
        else prevPage.CssClass = prevPage.CssClass.Replace(" disabled", "");

        // Both record buttons carry the loaded row count, so DoPrevRec and DoNextRec can find the
        // last row without reloading. They stay enabled while more pages exist in their direction
        // or the focus can move within the page.
        prevRec.CommandArgument = (table.Table != null ? table.Table.Rows.Count.ToString(NumberFormatInfo.InvariantInfo) : "0");
        prevRec.Enabled = !EOF || (FocusedItem > 0);
        if (!prevRec.Enabled) prevRec.CssClass += " disabled";
        else prevRec.CssClass = prevRec.CssClass.Replace(" disabled", "");

        nextRec.CommandArgument = prevRec.CommandArgument;
        nextRec.Enabled = !EOP || (table.Table != null && (FocusedItem < table.Table.Rows.Count - 1));
        if (!nextRec.Enabled) nextRec.CssClass += " disabled";
        else nextRec.CssClass = nextRec.CssClass.Replace(" disabled", "");
        nextPage.Enabled = !EOP;
        if (!nextPage.Enabled) nextPage.CssClass += " disabled";
        else nextPage.CssClass = nextPage.CssClass.Replace(" disabled", "");
        lastPage.Enabled = !EOP;
        if (!lastPage.Enabled) lastPage.CssClass += " disabled";
        else lastPage.CssClass = lastPage.CssClass.Replace(" disabled", "");
    }

    /// <summary>
    /// Zero-based page index in ViewState, 0 when unset.
    /// </summary>
    private Decimal CurrentPage
    {
        get {
            if (ViewState["CurrentPage"] != null)
                return (Decimal)ViewState["CurrentPage"];
            else return 0;
        }
        set { ViewState["CurrentPage"] = value; }
    }
    /// <summary>
    /// Null until a bind reports the last page. Search and ClearFilters reset it because filtering
    /// changes the page count.
    /// </summary>
    private Decimal? LastPageSeen
    {
        get { return (Decimal?)ViewState["LastPageSeen"]; }
        set { ViewState["LastPageSeen"] = value; }
    }

    /// <summary>
    /// Page jumps keep the grid's selected in-page index. Page bounds rely on the button states set
    /// by DataControlBind.
    /// </summary>
    protected void DoFirstPage(Object source, CommandEventArgs e)
    {
        this.CurrentPage = 0;
        DataControlBind(radarGrid.SelectedIndex, null);
    }
    protected void DoPrevPage(Object source, CommandEventArgs e) {
        this.CurrentPage -= 1;
        DataControlBind(radarGrid.SelectedIndex, null);
    }
    /// <summary>
    /// Moving before the first row goes to the last row of the previous page. On the first page it
    /// stays on row 0. Within a page, only the selection (row and selection box, from the grid's
    /// DataKeys) and button states change and no data is reloaded.
    /// </summary>
    protected void DoPrevRec(Object source, CommandEventArgs e) {
        Decimal FocusedItem = radarGrid.SelectedIndex;
        FocusedItem -= 1;
        if (FocusedItem < 0)
        {
            if (this.CurrentPage > 0)
            {
                this.CurrentPage -= 1;
                // Jumping back selects the last slot of the previous page, PageSize - 1; that page
                // is reloaded by DataControlBind.
                FocusedItem = radarGrid.PageSize - 1;
            }
            else
                FocusedItem = 0;
            DataControlBind(FocusedItem, null);
        }
        else
        {
            decimal cnt = 0;
            // cnt is the loaded row count carried in CommandArgument; text that does not parse
            // leaves 0.
            Decimal.TryParse(e.CommandArgument.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out cnt);
            radarGrid.SelectedIndex = (int)FocusedItem;
            txtSel.Text = FocusedItem < radarGrid.DataKeys.Count ? radarGrid.DataKeys[(int)FocusedItem].ToString() : "";
            // prevPage.Enabled still reflects the EOF state from the last bind, so moving back
            // stays possible while earlier pages exist.
            prevRec.Enabled = prevPage.Enabled || FocusedItem > 0;
            if (!prevRec.Enabled) prevRec.CssClass += " disabled";
            else prevRec.CssClass = prevRec.CssClass.Replace(" disabled", "");
            nextRec.Enabled = nextPage.Enabled || FocusedItem < cnt - 1;
            if (!nextRec.Enabled) nextRec.CssClass += " disabled";
            else nextRec.CssClass = nextRec.CssClass.Replace(" disabled", "");
        }
    }
    /// <summary>
    /// Moving past the last slot of a page goes to row 0 of the next page. Example: PageSize 10
    /// with SelectedIndex 9 gives 10, so CurrentPage goes up by one and the focus goes to 0.
    /// Otherwise only the selection, txtSel and the record buttons change.
    /// </summary>
    protected void DoNextRec(Object source, CommandEventArgs e) {
        Decimal FocusedItem = radarGrid.SelectedIndex;
        FocusedItem += 1;
        if (FocusedItem >= radarGrid.PageSize)
        {
            this.CurrentPage += 1;
            FocusedItem = 0;
            DataControlBind(FocusedItem, null);
        }
        else
        {
            decimal cnt = 0;
            Decimal.TryParse(e.CommandArgument.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out cnt);
            radarGrid.SelectedIndex = (int) FocusedItem;
            txtSel.Text = FocusedItem < radarGrid.DataKeys.Count ? radarGrid.DataKeys[(int)FocusedItem].ToString() : "";
            prevRec.Enabled = prevPage.Enabled || FocusedItem > 0;
            if (!prevRec.Enabled) prevRec.CssClass += " disabled";
            else prevRec.CssClass = prevRec.CssClass.Replace(" disabled", "");
            // Example: with 4 rows loaded and the focus on index 3, Next record is disabled unless
            // nextPage shows more pages.
            nextRec.Enabled = nextPage.Enabled || FocusedItem < cnt - 1;
            if (!nextRec.Enabled) nextRec.CssClass += " disabled";
            else nextRec.CssClass = nextRec.CssClass.Replace(" disabled", "");
        }
    }
    protected void DoNextPage(Object source, CommandEventArgs e) {
        this.CurrentPage += 1;
        DataControlBind(radarGrid.SelectedIndex, null);
    }
    /// <summary>
    /// Loads every matching row (page 0, size -1) just to count them; section mode takes the whole
    /// data table. The last page is the integer quotient (count - 1) / PageSize, so 25 rows at 10
    /// per page give 24/10 = 2, the third page. An empty result leaves the page unchanged.
    /// </summary>
    protected void DoLastPage(Object source, CommandEventArgs e) {
        Boolean EOF, EOP;
        DataView table = null;
        if (!String.IsNullOrWhiteSpace(CurrentField))
        {
            table = new DataView(GetDecodeDataSource(
                m_DecodeView, m_DecodeViewSort, ParseDecodeParameters((Decimal)CurrentSection, (Decimal)SectionRow, m_DecodeViewParam, true, true),
                GetFilters(), 0, 0, -1, CurrentSort, -1, true, out EOF, out EOP));
        }
        else
        {
            if (CurrentSection != null) 
                table = new DataView(GetDataTable((decimal)CurrentDocument, (decimal)CurrentSection, false));
            else 
                table = new DataView(GetDocSectionDataSource(OnSession, 1, "", GetFilters(), CurrentSort, 0, -1, out EOF, out EOP));
        }
        if (table != null && table.Count > 0)
            this.CurrentPage = (Decimal) ((table.Count - 1) / radarGrid.PageSize);
        DataControlBind(radarGrid.SelectedIndex, null);
    }

    /// <summary>
    /// Opening a document goes through the Message page with the session or plain open action and
    /// the code. A blank code or a missing document only rebinds.
    /// </summary>
    private void DoOpenDocument(String CodeValue)
    {
        if (CurrentDocument != null
            && !String.IsNullOrWhiteSpace(CodeValue))
        {
            if (OnSession) mpAction = PageWrapper.mpActions.OpenSessionDocument;
            else mpAction = PageWrapper.mpActions.OpenDocument;
            Redirect(PageWrapper.Pages.Message, null, null, null, null, false, CodeValue);
        }
        else DataControlBind(radarGrid.SelectedIndex, null);
    }
    /// <summary>
    /// The text is the one-based KEYROW shown in the grid, and the section page takes a zero-based
    /// index, so "5" opens row 4. Unparseable text rebinds instead.
    /// </summary>
    private void DoOpenRow(String sRow)
    {
        Decimal rowNumber;
        if (Decimal.TryParse(sRow.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out rowNumber))
            Redirect(PageWrapper.Pages.DocSection, null, null, null, rowNumber - 1, true, null);
        else DataControlBind(radarGrid.SelectedIndex, null);
    }
    /// <summary>
    /// Reads the field first only to get its MGet and MEdit flags, then writes the chosen value
    /// with them. It returns to the section row with focus on the field; a "+" prefix is used when
    /// auto-confirm is set, and otherwise the focused control is not opened.
    /// </summary>
    private void DoSetFieldValue(String FieldValue)
    {
        Boolean MGet, MEdit;
        GetDocData((decimal)CurrentDocument, (decimal)CurrentSection, (decimal)SectionRow, CurrentField, out MGet, out MEdit, false);
        SetDocData((decimal)CurrentDocument, (decimal)CurrentSection, (decimal)SectionRow, CurrentField, FieldValue, MGet, MEdit);
        if (CurrentFieldAutoConfirm) ForceFocusControl = "+" + CurrentField;
        else { ForceFocusControl = CurrentField; ForceFocusManageOpen = false; }
        Redirect(PageWrapper.Pages.DocSection, null, null, null, (decimal)SectionRow, false, null);
    }
    /// <summary>
    /// Submitting the selection box acts like picking the row whose key it holds, dispatched by the
    /// same mode rules as Select.
    /// </summary>
    protected void DoFocusSel(object sender, EventArgs e) {
        if (!String.IsNullOrWhiteSpace(CurrentField)) DoSetFieldValue(txtSel.Text);
        else if (CurrentSection != null) DoOpenRow(txtSel.Text);
        else DoOpenDocument(txtSel.Text);
    }

    /// <summary>
    /// CommandArgument is expected as "value§count". Any argument that does not split into exactly
    /// two parts is ignored, and cnt is parsed here for reuse by Delete.
    /// </summary>
    protected void ItemCommand(object source, DataGridCommandEventArgs e)
    {
        String i = e.CommandArgument.ToString();
        String[] arg = i.Split('§');
        if (arg.Length == 2)
        {
            decimal cnt = 0;
            Decimal.TryParse(arg[1], NumberStyles.Number, CultureInfo.InvariantCulture, out cnt);
            if (e.CommandName == "Select")
            {
                if (!String.IsNullOrWhiteSpace(CurrentField)) DoSetFieldValue(arg[0]);
                else if (CurrentSection != null) DoOpenRow(arg[0]);
                else DoOpenDocument(arg[0]);
            }
            else if (e.CommandName == "Search")
            {
                // Search starts again from page 0, row 0, with an unknown last page;
                // DataControlBind reads the current filters through GetFilters.
                LastPageSeen = null;
                this.CurrentPage = 0;
                DataControlBind(0, null);
            }
            else if (e.CommandName == "Close")
            {
                // Close returns field mode to the section row with the field focused but not
                // opened, returns section mode to the section row, and returns document mode to
                // the sub-menu.
                if (!String.IsNullOrWhiteSpace(CurrentField))
                {
                    ForceFocusControl = CurrentField;
                    ForceFocusManageOpen = false;
                    Redirect(PageWrapper.Pages.DocSection, null, null, null, SectionRow, true, null);
                }
                else if (CurrentSection != null)
                    Redirect(PageWrapper.Pages.DocSection, null, null, null, SectionRow, true, null);
                else
                    Redirect(PageWrapper.Pages.SubMenu, null, null, null, null, false, null);
            }
            else if (e.CommandName == "New")
            {
                // New opens the section at index GetDatasCount, one past the last existing
                // zero-based row; with 3 rows that is index 3.
                if (CurrentSection != null && String.IsNullOrWhiteSpace(CurrentField))
                    Redirect(PageWrapper.Pages.DocSection, null, null, null, GetDatasCount((decimal)CurrentDocument, (decimal)CurrentSection), false, null);
                else
                    DataControlBind(radarGrid.SelectedIndex, null);
            }
            else if (e.CommandName == "Delete")
            {
                // A section row is deleted through the Message page using its one-based number
                // minus one. A document is deleted with its key, using the session variant when
                // OnSession is set.
                if (CurrentSection != null && String.IsNullOrWhiteSpace(CurrentField))
                {
                    if (Decimal.TryParse(arg[0], NumberStyles.Number, CultureInfo.InvariantCulture, out cnt))
                    {
                        mpAction = PageWrapper.mpActions.DeleteSessionRow;
                        Redirect(PageWrapper.Pages.Message, null, null, null, cnt - 1, false, null);
                    }
                    else DataControlBind(radarGrid.SelectedIndex, null);
                }
                else if (CurrentSection == null && String.IsNullOrWhiteSpace(CurrentField))
                {
                    if (OnSession) mpAction = PageWrapper.mpActions.DeleteSessionDocument;
                    else mpAction = PageWrapper.mpActions.DeleteDocument;
                    Redirect(PageWrapper.Pages.Message, null, null, null, null, false, arg[0]);
                }
                else
                    DataControlBind(radarGrid.SelectedIndex, null);
            }
        }
    }

    /// <summary>
    /// Empty string when no sort has been chosen.
    /// </summary>
    private String CurrentSort
    {
        get { if (ViewState["CurrentSort"] != null) return (String)ViewState["CurrentSort"]; else return ""; }
        set { ViewState["CurrentSort"] = value; }
    }
    /// <summary>
    /// Clicking the same column twice gives descending order: "[NAME]" becomes "[NAME] DESC". A
    /// third click compares "[NAME] DESC" with "[NAME]", finds them different, and returns to
    /// ascending. Sorting always restarts at page 0, row 0.
    /// </summary>
    protected void SortCommand(object source, DataGridSortCommandEventArgs e)
    {
        if (CurrentSort == e.SortExpression) CurrentSort = e.SortExpression + " DESC";
        else CurrentSort = e.SortExpression;
        CurrentPage = 0;
        DataControlBind(0, null);
    }
    /// <summary>
    /// Filters are stored separately per context: document 12, section 3, field ABC gives
    /// "Filters_12_3_ABC". With no document the key is null, and every filter method does nothing.
    /// </summary>
    private String GetFiltersKey()
    {
        if (CurrentDocument != null)
            return "Filters_" + ((Decimal)CurrentDocument).ToString(NumberFormatInfo.InvariantInfo)
                + (CurrentSection != null ? "_" + ((Decimal)CurrentSection).ToString(NumberFormatInfo.InvariantInfo) : "")
                + (!String.IsNullOrWhiteSpace(CurrentField) ? "_" + CurrentField : "");
        return null;
    }
    public void ClearFilters()
    {
        LastPageSeen = null;
        String FltsKey = GetFiltersKey();
        if (FltsKey != null)
            ViewState.Remove(FltsKey);
    }
    /// <summary>
    /// Joins the stored filters with AND as [field] LIKE '%value%', doubling quotes and turning
    /// spaces into % wildcards. Example: NAME = "o'b x" gives [NAME] LIKE '%o''b%x%'. The result is
    /// empty when no filters are stored.
    /// </summary>
    public String GetFilters()
    {
        String filter = "";
        String FltsKey = GetFiltersKey();
        if (FltsKey != null && ViewState[FltsKey] != null)
        {
            NameValueCollection list = (NameValueCollection)ViewState[FltsKey];
            foreach (String key in list.Keys)
            {
                if (filter != "") filter += " AND ";
                filter += "[" + key + "] LIKE '%" + list[key].Replace("'", "''").Replace(" ", "%") + "%'";
            }
        }
        return filter;
    }
    /// <summary>
    /// Returns "" when the context has no filters or none for this field.
    /// </summary>
    public String GetFilter(String FieldName)
    {
        String FltsKey = GetFiltersKey();
        if (FltsKey != null && ViewState[FltsKey] != null)
        {
            NameValueCollection list = (NameValueCollection)ViewState[FltsKey];
            if (list[FieldName] != null)
                return list[FieldName];
        }
        return "";
    }
    /// <summary>
    /// A blank value removes the field's filter. An existing key is overwritten through the indexer
    /// because NameValueCollection.Add would append a second value. The collection is always
    /// written back to ViewState, which also stores a newly created one.
    /// </summary>
    public void SetFilter(String FieldName, String Value)
    {
        String FltsKey = GetFiltersKey();
        if (FltsKey != null)
        {
            NameValueCollection list = null;
            if (ViewState[FltsKey] != null)
                list = (NameValueCollection)ViewState[FltsKey];
            else
                list = new NameValueCollection();
            if (String.IsNullOrWhiteSpace(Value)) list.Remove(FieldName);
            else if (list[FieldName] == null) list.Add(FieldName, Value);
            else list[FieldName] = Value;
            ViewState[FltsKey] = list;
        }
    }
}
