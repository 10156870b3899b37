/*
 * Builds and drives a data-entry page for one section of a document. At Init it reads the
 * section's field rows and lays them out as nested row and column divs, each holding a DocField
 * user control, with the fields linked by ID into a previous/next chain. The current record index
 * and a "row direct" flag live in ViewState so they survive postbacks. At PreRender the page
 * validates, reads the focus target posted in a hidden textbox (a leading "+" or "-" means step
 * forward or back), and walks the field chain, saving, deleting rows or redirecting to
 * neighbouring sections. It then refreshes the navigation buttons, while button handlers mostly
 * save through SessionManager before redirecting or changing record.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;

public partial class DocSection : PageWrapper
{
	#region Page Ctrl

    /// <summary>
    /// Typed shortcut to the request's profile, cast to the default profile type.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; } }

    protected System.Web.HttpApplication ApplicationInstance { get { return this.Context.ApplicationInstance; } }
	#endregion

	#region ** WRAPPER METHODS DEFINITION **

	/// <summary>
	/// Exposes the ViewState-held record index to the PageWrapper base.
	/// </summary>
	public override decimal GetSectionRow()
	{
		return this.CurrentRow;
	}

	#endregion

	#region Current Row

	/// <summary>
	/// Zero-based index of the record being edited in a multi-row section. It reads 0 when
	/// ViewState holds nothing yet, as on the first request; the record label shows CurrentRow + 1.
	/// </summary>
	private decimal CurrentRow
	{
		get
		{
			if (ViewState["CurrentRow"] != null)
				return (decimal)ViewState["CurrentRow"];
			else
				return 0;
		}
		set
		{
			ViewState["CurrentRow"] = value;
		}
	}

	/// <summary>
	/// True when the row was picked directly through record navigation (ChangeRecord passes true).
	/// SetFocus reads it once and then resets it, so it only affects the next focus pass, where it
	/// stops the chain from rolling over into another row.
	/// </summary>
	private bool RowDirect
	{
		get
		{
			return (ViewState["RowDirect"] != null && (bool)ViewState["RowDirect"]);
		}
		set
		{
			ViewState["RowDirect"] = value;
		}
	}

	#endregion

	#region Page Event Handler

	/// <summary>
    /// Creazione del Form da documento
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	protected void Page_Init(object sender, EventArgs e)
	{
		// Client function SetFocus(aCtrl) writes the given value into the hidden ctrlFocus
		// textbox, so the next postback carries the name of the field to focus.
		string script = @"<script language=""JScript"">
			function SetFocus(aCtrl) {";
		script += " ctrl = document.getElementById(\"" + ctrlFocus.ClientID + "\");";
		script += " ctrl.value = aCtrl;";
		script += @"}
			</script>";
		Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "WsetF", script);
		// Hidden only through CSS, so the textbox still renders and its value is still posted
		// back.
		ctrlFocus.Style.Add("display", "none");

		// The field controls are rebuilt on every request, postbacks included, because dynamically
		// added controls must exist again before their posted data and ViewState are loaded.
		if (!String.IsNullOrWhiteSpace(this.WOXSGUID))
		{
			if (this.CurrentDocument != null && this.CurrentSection != null && this.CurrentSection >= 1)
			{
				// fldBefore is the last field added; fldFirst is the one before it, two back, used
				// as the previous link.
				ctrlDocField fldBefore = null;
				ctrlDocField fldFirst = null;
				decimal TableRow = 0;
				decimal TableCol = 0;

				//Aggiungo div principale
				HtmlGenericControl divMain = new HtmlGenericControl("div");
				divMain.ID = "wx_CurrentSection";
				divMain.Attributes.Add("class", "secTable");

				HtmlGenericControl divRow = null;
				HtmlGenericControl divCol = null;
				Control FldControl = null;

				// Fields are expected ordered by TableRow then TableCol; a field whose TableRow or
				// TableCol is not above the running counter stays in the current row or column.
				System.Data.DataTable Fields = this.GetFieldsTable((decimal)this.CurrentDocument, (decimal)this.CurrentSection);

				foreach (System.Data.DataRow curField in Fields.Rows)
				{
					// Adds row divs until the counter reaches the field's TableRow, so gaps yield
					// empty rows. The null test guarantees a row for the first field even at
					// TableRow 0. Example: a first field with TableRow 2 creates two rows and
					// lands in the second. Resetting divCol forces a fresh column in each new row.
					while ((decimal)curField["TableRow"] > TableRow || divRow == null)
					{
						divRow = new HtmlGenericControl("div");
						divRow.Attributes.Add("class", "secRow");
						divMain.Controls.Add(divRow);
						TableRow++;
						TableCol = 0;
						divCol = null;
					}
					// Same for columns. A field with TableCol 3 in a new row creates three column
					// divs and lands in the third; a later field with the same TableCol shares
					// that column div.
					while ((decimal)curField["TableCol"] > TableCol || divCol == null)
					{
						divCol = new HtmlGenericControl("div");
						divCol.Attributes.Add("class", "secCol");
						divRow.Controls.Add(divCol);
						TableCol++;
					}
					FldControl = Page.LoadControl("~/App_Control/DocField.ascx");
					// The ID is the field name, so FindControl in SetFocus and the value posted in
					// ctrlFocus can locate the control. In the flag columns only the string "1"
					// counts as true.
					FldControl.ID = curField["FieldName"].ToString();
					(FldControl as ctrlDocField).SetLabel(curField["FieldLabel"].ToString());
					(FldControl as ctrlDocField).SetField(
						(string)curField["FieldType"],
						(decimal)curField["InputLen"],
						(decimal)curField["ShowLen"],
						curField["FieldName"].ToString(),
						(string)curField["DefaultValue"],
						(string)curField["SkipValue"],
						(decimal)curField["ShowLenDecode"],
						((string)curField["FldReadOnly"] == "1"),
						((string)curField["NoTabStop"] == "1"),
						((string)curField["AllowEmpty"] == "1"),
						curField["AutoNum"].ToString(),
						((string)curField["AutoNumActive"] == "1"),
						((string)curField["AutoNumOnSave"] == "1")
					);
					(FldControl as ctrlDocField).SetDecodeView(curField["DecodeView"].ToString(), curField["DecVWSort"].ToString(), curField["DecVWParam"].ToString(), curField["DecVWBehavior"].ToString(), ((string)curField["DecVWAutoConfirm"] == "1"), (decimal)curField["DecVWSize"], curField["DecVWTitle"].ToString(), ((string)curField["DecVWUnfiltered"] == "1"));

                    // Appends the field name to the cell's CSS class, so styles can target
                    // individual cells.
                    divCol.Attributes["class"] += " " + (string)curField["FieldName"];
					divCol.Controls.Add(FldControl);
					// Links the previous field once its successor is known. For fields A, B, C:
					// adding B gives A (null, B), adding C gives B (A, C), and after the loop C
					// gets (B, null). A single field gets no links.
					if (fldBefore != null)
                        fldBefore.SetFieldLink((fldFirst != null ? fldFirst.ID : null), FldControl.ID);
					fldFirst = fldBefore;
					fldBefore = (FldControl as ctrlDocField);

					// The chain ends are kept for SetFocus, which uses them when no field is named
					// or when it moves to another row.
					if (m_FirstFldCtrl == null)
						m_FirstFldCtrl = FldControl;
					m_LastFldCtrl = FldControl;
				}
				//Chiusura lista come ultimo
				if (FldControl != null && fldFirst != null)
					(FldControl as ctrlDocField).SetFieldLink(fldFirst.ID, null);

				// Returning here skips the redirect below. If the GUID is present but the document
				// or section is missing, the page renders without fields.
				wx_DocSection.Controls.Add(divMain);
				return;
			}
		}
        // The redirect happens only when there is no session GUID.
        if (String.IsNullOrWhiteSpace(this.WOXSGUID))
            Response.Redirect("~/Default.aspx", true);
	}

    /// <summary>
    /// Set only in Page_Init and not kept in ViewState, so they are valid only for the request that
    /// built them.
    /// </summary>
    Control m_FirstFldCtrl;
    Control m_LastFldCtrl;
	/// <summary>
	/// On first loading, set section data
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	protected void Page_Load(object sender, EventArgs e)
	{
		// On the first request, applies the row index and row-direct flag carried in the wrapper's
		// temp parameters; a null leaves the ViewState value unchanged.
		if (!Page.IsPostBack)
		{
			this.SetViewPort(phViewPort);
			
			PageWrapper pw = this as PageWrapper;
			DataControlBind(pw.DecimalTempParameter, pw.BooleanTempParameter);
		}
	}

	/// <summary>
	/// Refresh section data
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	protected void Page_PreRender(object sender, EventArgs e)
	{
        // Trigger validation when the page is rendered
        Page.Validate();

        //Setta il focus da ForceFocusControl
        bool bMngOpen = true;
        // A ForceFocusControl set before a redirect overrides the posted focus target. It is
        // cleared at once so it applies only once. Example: a redirect with "-" reaches here as a
        // bare "-", so SetFocus gets no name with move-back set and focuses m_LastFldCtrl.
        if (!String.IsNullOrWhiteSpace(this.ForceFocusControl))
        {
            ctrlFocus.Text = this.ForceFocusControl;
            bMngOpen = this.ForceFocusManageOpen;
        }

        this.ForceFocusControl = null;
        string CtrlFocus = ctrlFocus.Text;
        bool bMoveForward = false;
        bool bMoveBack = false;
        // Strips the prefix added by DoEnter or DoBack: "+Qty" becomes bMoveForward with field
        // "Qty".
        if (CtrlFocus.StartsWith("-"))
        {
            bMoveBack = true;
            CtrlFocus = CtrlFocus.Substring(1);
        }
        else if (CtrlFocus.StartsWith("+"))
        {
            bMoveForward = true;
            CtrlFocus = CtrlFocus.Substring(1);
        }
		// Runs after Page.Validate, so the validity checks inside the focus walk see the current
		// input.
		SetFocus(CtrlFocus, bMngOpen, bMoveForward, bMoveBack);
	
		//Legge Datakeys per aggiornare la navigazione
		DataKeysBind();

		// When the theme is "CE5", PlaySound gets null instead of the phSound placeholder.
		PageWrapper Pg = (PageWrapper)this;
		if (Pg.Theme == "CE5")
			Pg.PlaySound(null);
		else
			Pg.PlaySound(phSound);
	}

	#endregion

	#region Section Data Bind

	/// <summary>
	/// Lets the base class rebind the section, optionally setting a new focus target first, without
	/// changing the row.
	/// </summary>
	public override void DataSectionBind(string ctrlFocusText)
	{
		if (ctrlFocusText != null)
			ctrlFocus.Text = ctrlFocusText;
		DataControlBind(null, null);
	}

	/// <summary>
	/// A null argument leaves the stored value unchanged. DataBind on the section div cascades to
	/// the field controls inside it.
	/// </summary>
	public void DataControlBind(decimal? SetCurrentRow, bool? SetRowDirect)
	{
		if (SetCurrentRow != null)
			CurrentRow = (decimal)SetCurrentRow;
		if (SetRowDirect != null)
			RowDirect = (bool)SetRowDirect;

		if (CurrentDocument != null && CurrentSection != null)
        {
            HtmlGenericControl wx_CurrentSection = (HtmlGenericControl)wx_DocSection.FindControl("wx_CurrentSection");

            if (wx_CurrentSection != null)
                wx_CurrentSection.DataBind();
		}
	}

	/// <summary>
	/// Sets the section title and the enabled state, CSS classes and command arguments of the
	/// section and record navigation buttons.
	/// </summary>
	public void DataKeysBind()
	{
		//Parametri Navigazione
		decimal nSections = 0;
		string SecTitle = "";
		string StdSection = "";

		if (CurrentDocument != null && CurrentSection != null)
		{
			//Legge numero sezioni
			nSections = this.GetSectionsCount((decimal)this.CurrentDocument);

            //Legge Titolo Sezioni
            DataView dVw = this.GetSectionView((decimal)this.CurrentDocument, (decimal)this.CurrentSection);
            // A title or section name is taken only when exactly one section row matches;
            // otherwise the fallback label is used.
            if (dVw.Count == 1)
            {
                SecTitle = dVw[0]["SecTitle"].ToString();
                StdSection = dVw[0]["Section"].ToString();
            }
            
            // Three label forms, for example with section 3 of 5: a parsed SecTitle plus "(3/5)";
            // else the document with the section name capitalised, such as "ORDERS" becoming
            // "Orders", plus "(3/5)"; else "Sez.3/5".
            if (SecTitle != "")
				lblSection.InnerHtml = this.ParseDecodeParameters((decimal)this.CurrentSection, this.CurrentRow, SecTitle, false, false, null) + "(" + this.CurrentSection.ToString() + "/" + nSections.ToString() + ")";
			else if (StdSection != "")
				lblSection.InnerHtml = this.CurrentDocument + " :: " + StdSection.ToUpper().Substring(0, 1) + StdSection.ToLower().Substring(1, StdSection.Length - 1) + "(" + this.CurrentSection.ToString() + "/" + nSections.ToString() + ")";
			else
				lblSection.InnerHtml = "Sez." + this.CurrentSection.ToString() + "/" + nSections.ToString();

			//Navigazione Sezioni
			bool bEmptyRow = IsEmptyRow((decimal)CurrentDocument, (decimal)CurrentSection, CurrentRow);
			// Leaving is allowed when the page is valid or the row is empty, so a blank row can be
			// abandoned without filling required fields. The disabled look is an appended "
			// disabled" class that Replace removes again.
			btnPrev.Enabled = (this.CurrentSection > 1 && (IsPageValid() || bEmptyRow));
			if (!btnPrev.Enabled)
				btnPrev.CssClass += " disabled";
			else
				btnPrev.CssClass = btnPrev.CssClass.Replace(" disabled", "");
			btnPrev.CommandArgument = (this.CurrentSection - 1).ToString();
			// Going forward on an empty row also needs the section to allow empty rows.
			btnNext.Enabled = (IsPageValid() || (bEmptyRow && CurrentSectionAllowEmpty));
			if (!btnNext.Enabled)
				btnNext.CssClass += " disabled";
			else
				btnNext.CssClass = btnNext.CssClass.Replace(" disabled", "");
			btnNext.CommandArgument = (this.CurrentSection + 1).ToString();
			// On the last section the next button shows a different glyph and gets the " end"
			// class, but its argument is still CurrentSection + 1.
			if (this.CurrentSection==nSections)
			{
				btnNext.Text = "þ";
				btnNext.CssClass += " end";
			}
			else
			{
				btnNext.Text = "Ö";
				btnNext.CssClass = btnNext.CssClass.Replace(" end", "");
			}
			

			// Example: CurrentRow 2 with 5 rows shows "Record 3/5", and the first, prev, next and
			// last arguments are "0", "1", "3" and "4". Moving to the next or last record requires
			// a valid page even on an empty row.
			if (this.CurrentSectionMultiRow)
			{
				DataTable DocSectionValues = this.GetDataTable((decimal)this.CurrentDocument, (decimal)this.CurrentSection, false);

				lblRecord.InnerHtml = "Record " + (CurrentRow + 1).ToString() + (DocSectionValues != null ? "/" + DocSectionValues.Rows.Count.ToString() : "") + "&nbsp;";
				firstRec.Enabled = (CurrentRow > 0 && (IsPageValid() || bEmptyRow));
				if (!firstRec.Enabled)
					firstRec.CssClass += " disabled";
				else
					firstRec.CssClass = firstRec.CssClass.Replace(" disabled", "");
				firstRec.CommandArgument = "0";
				prevRec.Enabled = (CurrentRow > 0 && (IsPageValid() || bEmptyRow));
				if (!prevRec.Enabled)
					prevRec.CssClass += " disabled";
				else
					prevRec.CssClass = prevRec.CssClass.Replace(" disabled", "");
				prevRec.CommandArgument = (CurrentRow - 1).ToString();
				nextRec.Enabled = (CurrentRow < (DocSectionValues.Rows.Count-1) && IsPageValid());
				if (!nextRec.Enabled)
					nextRec.CssClass += " disabled";
				else
					nextRec.CssClass = nextRec.CssClass.Replace(" disabled", "");
				nextRec.CommandArgument = (CurrentRow + 1).ToString();
				lastRec.Enabled = (CurrentRow < (DocSectionValues.Rows.Count-1) && IsPageValid());
				if (!lastRec.Enabled)
					lastRec.CssClass += " disabled";
				else
					lastRec.CssClass = lastRec.CssClass.Replace(" disabled", "");
				lastRec.CommandArgument = (DocSectionValues.Rows.Count - 1).ToString();
				gridRec.Enabled = (DocSectionValues.Rows.Count > 0 && (IsPageValid() || bEmptyRow));
				if (!gridRec.Enabled)
					gridRec.CssClass += " disabled";
				else
					gridRec.CssClass = gridRec.CssClass.Replace(" disabled", "");
				// Delete is enabled only while the index points at an existing row; at index equal
				// to the row count, a new row, it is disabled.
				delRec.Enabled = (CurrentRow < DocSectionValues.Rows.Count);
				if (!delRec.Enabled)
					delRec.CssClass += " disabled";
				else
					delRec.CssClass = delRec.CssClass.Replace(" disabled", "");

				navRecord.Visible = true;
			}
			else
			{
				navRecord.Visible = false;
			}
		}
	}

	#endregion

	#region Focus Management

	/// <summary>
	/// Evaluate form control behaviour
	/// </summary>
	private void SetFocus(string CtrlFocus, bool bMngOpen, bool bMoveForward, bool bMoveBack)
	{
        // Moves focus along the field chain, for Enter or Back, until a field stops the movement
        // or a redirect occurs.
        if (this.CurrentSection != null && this.CurrentSection > 0)
        {
            HtmlGenericControl divSection = (HtmlGenericControl)wx_DocSection.FindControl("wx_CurrentSection");

            if (divSection != null)
            {
                Control SelectedFld = null;
                if (String.IsNullOrWhiteSpace(CtrlFocus))
                {
                    if (bMoveBack)
                        SelectedFld = m_LastFldCtrl;
                    else
                        SelectedFld = m_FirstFldCtrl;
                }
                else
                {
                    string Fld = CtrlFocus;
                    // Posted names may carry a child suffix, as in "Qty$txt" becoming "Qty". p > 0
                    // leaves a name starting with "$" as is.
                    int p = Fld.LastIndexOf("$");
                    if (p > 0)
                        Fld = Fld.Substring(0, p);
                    SelectedFld = divSection.FindControl(Fld);
                    // A missing or non-DocField target only raises a message; execution continues.
                    if (SelectedFld == null || (!SelectedFld.GetType().IsSubclassOf(typeof(ctrlDocField)) && SelectedFld.GetType() != typeof(ctrlDocField)))
                        this.ShowExceptionMessage(this.PWName(), "SetFocus", "Unable to find field '" + CtrlFocus + "'");
                }
                // Captures the direct-navigation flag and clears it, so it shapes only this pass.
                bool bPrevRowDirect = this.RowDirect;
                bool bRowReset = false;
                this.RowDirect = false;

                // Each pass steps one field. The field's SetFocus may leave the move flags set by
                // ref, which repeats the loop to step on again.
                do
                {
                    if (bMoveForward || bMoveBack)
                    {
                        // Stepping only happens from a named field; with no name, focus simply
                        // lands on a chain end.
                        if (!String.IsNullOrWhiteSpace(CtrlFocus))
                        {
                            ctrlDocField SelectedFldEx = (ctrlDocField)SelectedFld;
                            if (bMoveBack)
                            {
                                // Back clears the current field and rebinds before stepping.
                                SelectedFldEx.Clear();
                                DataControlBind(null, null);

                                // At the first field the row is deleted. A multi-row section past
                                // row 0 goes to the last field of the previous row, unless the row
                                // was reached directly. At row 0 of a later section it redirects
                                // back with "-", otherwise it stops.
                                if (String.IsNullOrWhiteSpace(SelectedFldEx.GetPrevFieldID()))
                                {
                                    //Cancella riga se vuota sulla prima section di multipart
                                    this.DeleteDataRow((decimal)this.CurrentDocument, (decimal)this.CurrentSection, this.CurrentRow);
                                    if (CurrentSectionMultiRow && CurrentRow > 0)
                                    {
                                        if (!bPrevRowDirect)
                                        {
                                            //Rimane sulla sezione corrente, ultimo campo riga precedente
                                            SelectedFld = m_LastFldCtrl;
                                            bPrevRowDirect = true;
                                            DataControlBind(CurrentRow - 1, null);
                                        }
                                        else
                                        {
                                            //Rimane sulla sezione corrente!
                                            bRowReset = true;
                                            bMoveForward = false;
                                            bMoveBack = false;
                                        }
                                    }
                                    else
                                    {
                                        if (CurrentRow == 0 && CurrentSection > 1)
                                        {
                                            //Vai alla sezione precedente
                                            ForceFocusControl = "-";
                                            this.Redirect(Pages.DocSection, null, this.CurrentSection - 1);
                                        }
                                        else
                                        {
                                            //Rimane sulla sezione corrente!
                                            bMoveForward = false;
                                            bMoveBack = false;
                                        }
                                    }
                                }
                                else
                                {
                                    SelectedFld = divSection.FindControl(SelectedFldEx.GetPrevFieldID());
                                }
                            }
                            else
                            {
                                //Controlli Speciali
                                if (SelectedFldEx.IsValid(true))
                                {
                                    if (String.IsNullOrWhiteSpace(SelectedFldEx.GetNextFieldID()))
                                    {
                                        if (this.CurrentSectionMultiRow)
                                        {
                                            //Valida se vai avanti
                                            if (!bPrevRowDirect && this.IsValid)
                                            {
                                                //Salva Documento
                                                SessionManager.SaveDocument(this, "", true, this.CurrentSection, this.CurrentRow);

                                                //Prossima riga stessa sezione
                                                SelectedFld = m_FirstFldCtrl;
                                                bPrevRowDirect = true;
                                                DataControlBind(CurrentRow + 1, null);
                                            }
                                            else
                                            {
                                                //Rimane sulla sezione corrente!
                                                bRowReset = true;
                                                bMoveForward = false;
                                                bMoveBack = false;
                                            }
                                        }
                                        else
                                        {
                                            if (this.CurrentSectionAutoEnd)
                                            {
                                                //Valida se vai avanti
                                                if (this.IsValid)
                                                {
                                                    //Salva Documento
                                                    SessionManager.SaveDocument(this, "", true, this.CurrentSection, this.CurrentRow);

                                                    //Vai alla sezione successiva
                                                    ForceFocusControl = "+";
                                                    this.Redirect(Pages.DocSection, null, this.CurrentSection + 1);
                                                }
                                                else
                                                {
                                                    //Rimane sulla sezione corrente!
                                                    bRowReset = true;
                                                    bMoveForward = false;
                                                    bMoveBack = false;
                                                }
                                            }
                                            else
                                            {
                                                bMoveForward = false;
                                                bMoveBack = false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Steps to the next field in the chain.
                                        SelectedFld = divSection.FindControl(SelectedFldEx.GetNextFieldID());
                                    }
                                }
                                else
                                {
                                    bMoveForward = false;
                                    bMoveBack = false;
                                }
                            }
                        }
                    }

                    if (SelectedFld != null)
                    {
                        //Imposta Focus
                        ctrlDocField SelectedFldEx = (ctrlDocField)SelectedFld;

                        // Keeps the focused ID in both the local and the hidden textbox, so the
                        // next postback starts from this field.
                        CtrlFocus = ctrlFocus.Text = SelectedFldEx.ID;
                        // When the field asks for a refresh, the section is rebound and
                        // revalidated.
                        bool bRefresh = SelectedFldEx.SetFocus(bMngOpen, bRowReset, ref bMoveForward, ref bMoveBack);
                        if (bRefresh)
                        {
                            DataControlBind(null, null);
                            Page.Validate();
                        }
                        // A forward move halts at the first invalid field: it is refocused without
                        // opening and the loop ends.
                        if (bMoveForward && !SelectedFldEx.IsValid(true))
                        {
                            SelectedFldEx.SetFocus(false, bPrevRowDirect, ref bMoveForward, ref bMoveBack);
                            bMoveBack = false;
                            bMoveForward = false;
                        }
                    }

                } while (bMoveForward || bMoveBack);
            }
        }
	}

	/// <summary>
	/// Page.IsValid throws when validation has not run; this returns false in that case instead.
	/// </summary>
	private bool IsPageValid()
	{
		bool res = false;
		try
		{
			res = Page.IsValid;
		}
		catch { }
		return res;
	}


	#endregion

	#region Button Event Handler

	/// <summary>
	/// Saves, then opens the section named by the button's argument; an unparsable argument leaves
	/// 0.
	/// </summary>
	protected void ChangeSection(object sender, CommandEventArgs e)
	{
		//Salva Documento Senza Validazioni!
		SessionManager.SaveDocument(this, "", true, this.CurrentSection, this.CurrentRow);

        decimal nSect = 0;
        Decimal.TryParse(e.CommandArgument.ToString(), out nSect);
        Redirect(Pages.DocSection, null, nSect);
	}

	/// <summary>
	/// Saves, then rebinds on the chosen record with RowDirect set, so the following focus pass
	/// will not roll into another row.
	/// </summary>
	protected void ChangeRecord(object sender, CommandEventArgs e)
	{
		//Salva Documento Senza Validazioni!
		SessionManager.SaveDocument(this, "", true, this.CurrentSection, this.CurrentRow);

		decimal rec_no = 0;
		Decimal.TryParse(e.CommandArgument.ToString(), out rec_no);
		DataControlBind(rec_no, true);
    }

	/// <summary>
	/// Nothing is deleted here. The action is set and the Message page receives the row and focus
	/// target.
	/// </summary>
	protected void DoDeleteRec(object sender, EventArgs e)
	{
		this.mpAction = mpActions.DeleteSessionRow;
		Redirect(Pages.Message, null, null, null, CurrentRow, false, ctrlFocus.Text);
    }

	/// <summary>
	/// Deletes the current row's data, then rebinds with focus on the first field.
	/// </summary>
	protected void DoClearRec(object sender, EventArgs e)
	{
		//Cancella la riga corrente
		this.DeleteDataRow((decimal)this.CurrentDocument, (decimal)this.CurrentSection, this.CurrentRow);
		DataSectionBind(m_FirstFldCtrl.ID);
    }


	/// <summary>
	/// Saves, then opens the Radar page for the current row.
	/// </summary>
	protected void ShowGrid(object sender, CommandEventArgs e)
	{
		//Salva Documento Senza Validazioni!
		SessionManager.SaveDocument(this, "", true, this.CurrentSection, this.CurrentRow);

		Redirect(Pages.Radar, null, null, "", this.CurrentRow, true);
	}

	/// <summary>
	/// Opens the BarCode page with the current focus target and row, without saving first.
	/// </summary>
	protected void ShowBarCode(object sender, CommandEventArgs e)
	{
		//Torna a documento
		Redirect(Pages.BarCode, null, null, ctrlFocus.Text, CurrentRow);
	}

	/// <summary>
	/// The "+" prefix makes PreRender step forward from the posted field.
	/// </summary>
	protected void DoEnter(object sender, EventArgs e)
	{
		ctrlFocus.Text = "+" + ctrlFocus.Text;

        DataControlBind(null, null);
    }

	/// <summary>
	/// The "-" prefix makes PreRender step back and clear fields.
	/// </summary>
	protected void DoBack(object sender, EventArgs e)
	{
		ctrlFocus.Text = "-" + ctrlFocus.Text;
		DataControlBind(null, null);
	}

	/// <summary>
	/// Saves, then sends the abort-document action to the Message page.
	/// </summary>
	protected void DoMenu(object sender, EventArgs e)
	{
        //Salva Documento Senza Validazioni!
        SessionManager.SaveDocument(this, "", true, this.CurrentSection, this.CurrentRow);

        this.mpAction = mpActions.AbortSessionDocument;
		Redirect(Pages.Message, null, null, null, CurrentRow, false, ctrlFocus.Text);
	}

	#endregion
}
