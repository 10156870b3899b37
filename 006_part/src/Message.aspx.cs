/*
 * Shows a yes/no confirmation page for the pending mpAction and then carries out the choice the
 * user makes. On the first request, Page_Load copies the wrapper's temporary parameters into view
 * state, as either a section row and field or a message code. DataControlBind then builds the
 * prompt text, the button labels and visibility, and the client focus script. OnOk, OnCancel and
 * OnAbort each switch on the same mpAction to save, load or delete documents or rows, and then
 * redirect. Each handler falls back to rebinding for any action it does not handle.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;

/// <summary>
/// Implementing IRequiresSessionState gives the page read/write access to session state during its
/// requests.
/// </summary>
public class Message : PageWrapper, IRequiresSessionState
{
    protected PlaceHolder phViewPort;
    protected Label lblMessage;
    protected CheckBox chkRunJob;
    protected LinkButton btnOK;
    protected LinkButton btnCancel;
    protected LinkButton btnAbort;
    protected HtmlForm frmMessage;

    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)Context.Profile;
        }
    }
    protected HttpApplication ApplicationInstance
    {
        get
        {
            return Context.ApplicationInstance;
        }
    }
    /// <summary>
    /// Kept in view state so the value found while binding is still available on the OK postback,
    /// where it is passed to SaveDocument only if the checkbox is ticked.
    /// </summary>
    private string RunJob
    {
        get { return (string)ViewState["RunJob"]; }
        set { ViewState["RunJob"] = value; }
    }
    /// <summary>
    /// Zero-based row index, shown to the user as index plus one; it is null when the page is
    /// opened outside a document section.
    /// </summary>
    private decimal? SectionRow
    {
        get { return (decimal?)ViewState["SectionRow"]; }
        set { ViewState["SectionRow"] = value; }
    }
    private string SectionField
    {
        get { return (string)ViewState["SectionField"]; }
        set { ViewState["SectionField"] = value; }
    }
    /// <summary>
    /// Holds the document name or session key that the prompt and the delete/load calls use; it is
    /// null when the page is in section mode.
    /// </summary>
    private string MessageCode
    {
        get { return (string)ViewState["MessageCode"]; }
        set { ViewState["MessageCode"] = value; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // View state values are set only on the first request; postbacks reuse them instead of
        // reading the temporary parameters again.
        if (!IsPostBack)
        {
            SetViewPort(phViewPort);

            // With both a current document and a section, the temporary parameters describe a row
            // and a field; otherwise the string parameter is the message code.
            if (CurrentDocument != null && CurrentSection != null)
            {
                SectionRow = DecimalTempParameter;
                SectionField = StringTempParameter;
                MessageCode = null;
            }
            else
            {
                SectionRow = null;
                SectionField = null;
                MessageCode = StringTempParameter;
            }
            DataControlBind();
        }
    }
    public void DataControlBind()
    {
        // Client id of the control that gets initial focus; it stays null for actions with no
        // default control, so no script is emitted.
        string actionControladd = null;
        if (mpAction != null)
        {
            // Cleared on each bind so a RunJob left over from an earlier action does not carry
            // into a different one.
            RunJob = null;
            switch (mpAction)
            {
                case mpActions.ConfirmSessionDocument:
                    DataView ViewMenu = GetMenuView(CurrentDocument.Value);
                    // RunJob comes from the RunJob column of the first menu row for the current
                    // document; an empty view leaves it null.
                    RunJob = (ViewMenu != null && ViewMenu.Count > 0) ? ViewMenu[0]["RunJob"].ToString() : null;
                    if (ViewMenu != null && ViewMenu.Count > 0 && !string.IsNullOrWhiteSpace(RunJob))
                        actionControladd = chkRunJob.ClientID;
                    else actionControladd = btnOK.ClientID;
                    break;
                case mpActions.OpenSessionDocument:
                case mpActions.OpenDocument:
                    actionControladd = btnOK.ClientID;
                    break;
                case mpActions.AbortSessionDocument:
                case mpActions.DeleteSessionDocument:
                case mpActions.DeleteDocument:
                case mpActions.DeleteSessionRow:
                    actionControladd = btnCancel.ClientID;
                    break;
            }
            if (!string.IsNullOrWhiteSpace(actionControladd))
            {
                // The startup script focuses the chosen control in the browser once the page
                // loads.
                string cmdStr = "<script language=\"JScript\">\n";
                cmdStr += "ctrlFElem = document.getElementById(\"" + actionControladd + "\");\n";
                cmdStr += "ctrlFElem.focus();\n";
                cmdStr += "</script>";
                Page.ClientScript.RegisterStartupScript(GetType(), "WconfirmF", cmdStr);
            }

            // The checkbox is hidden and unticked by default; only the save confirmation turns it
            // back on.
            chkRunJob.Checked = false;
            chkRunJob.Visible = false;
            switch (mpAction)
            {
                case mpActions.AbortSessionDocument:
                    lblMessage.Text = "Confermi la cancellazione del documento della corrente sessione di lavoro?";
                    btnOK.Text = "Sì";
                    btnOK.Visible = true;
                    btnCancel.Text = "No (Torna al documento)";
                    btnCancel.Visible = true;
                    btnAbort.Text = "Esci (Conserva la sessione)";
                    btnAbort.Visible = true;
                    break;
                case mpActions.OpenSessionDocument:
                case mpActions.OpenDocument:
                    if (mpAction == mpActions.OpenDocument)
                        lblMessage.Text = "Confermi l'apertura del documento '" + MessageCode + "'?";
                    else
                    {
                        // A three-part key is shown as login and date, so "a_b_c" reads as login
                        // 'b' of 'c'; any other key is shown whole.
                        var PrintSession = MessageCode.Split('_');
                        if (PrintSession.Length == 3)
                            lblMessage.Text = "Sei sicuro di voler caricare la sessione della login '" + PrintSession[1] + "' del " + PrintSession[2] + "?";
                        else
                            lblMessage.Text = "Sei sicuro di voler caricare la sessione '" + MessageCode + "'?";
                    }
                    btnOK.Text = "Sì";
                    btnOK.Visible = true;
                    btnCancel.Text = "No";
                    btnCancel.Visible = true;
                    btnAbort.Visible = false;
                    break;
                case mpActions.DeleteSessionDocument:
                case mpActions.DeleteDocument:
                    if (mpAction == mpActions.DeleteDocument)
                        lblMessage.Text = "Confermi l'eliminazione del documento '" + MessageCode + "'?";
                    else
                    {
                        // Uses the same three-part key split as the load prompt, for deletion.
                        var SessionInfo = MessageCode.Split('_');
                        if (SessionInfo.Length == 3)
                            lblMessage.Text = "Sei sicuro di voler eliminare la sessione della login '" + SessionInfo[1] + "' del " + SessionInfo[2] + "?";
                        else
                            lblMessage.Text = "Sei sicuro di voler eliminare la sessione '" + MessageCode + "'?";
                    }
                    btnOK.Text = "Sì";
                    btnOK.Visible = true;
                    btnCancel.Text = "No";
                    btnCancel.Visible = true;
                    btnAbort.Visible = false;
                    break;
                case mpActions.DeleteSessionRow:
                    if (SectionRow != null)
                    {
                        // The stored row is zero-based, so a SectionRow of 0 is shown as row 1.
                        lblMessage.Text = "Confermi la cancellazione della riga n." + (SectionRow.Value + 1).ToString() + "?";
                        btnOK.Text = "Sì";
                        btnOK.Visible = true;
                        btnCancel.Text = "No";
                        btnCancel.Visible = true;
                        btnAbort.Visible = false;
                    }
                    else
                    {
                        // Without a row there is nothing to delete, so only a cancel button is
                        // left.
                        lblMessage.Text = "Missing row number for DeleteRow action";
                        btnOK.Visible = false;
                        btnCancel.Text = "Annulla";
                        btnCancel.Visible = true;
                        btnAbort.Visible = false;
                    }
                    break;
                case mpActions.ConfirmSessionDocument:
                    lblMessage.Text = "Confermi il salvataggio del documento?";
                    btnOK.Text = "Sì";
                    btnOK.Visible = true;
                    btnCancel.Text = "No (Torna al documento)";
                    btnCancel.Visible = true;
                    btnAbort.Text = "Esci (Elimina il documento)";
                    btnAbort.Visible = true;
                    // The box is both shown and pre-ticked only when the menu supplied a non-blank
                    // RunJob.
                    chkRunJob.Checked = chkRunJob.Visible = (!string.IsNullOrWhiteSpace(RunJob));
                    break;
                // Only the exception text is shown, and every button is hidden.
                case mpActions.Exception:
                    lblMessage.Text = ExceptionMessage;
                    btnOK.Visible = false;
                    btnCancel.Visible = false;
                    btnAbort.Visible = false;
                    break;
            }
        }
    }
    protected void OnOk(object sender, CommandEventArgs e)
    {
        switch (mpAction)
        {
            //* 0 - CloseDocument
            case mpActions.AbortSessionDocument:
                DeleteDocument(null, true);
                WOXSDocument = null;
                Redirect(Pages.SubMenu);
                break;
            //* 1 - SaveDocument: Salva DB e chiude
            case mpActions.ConfirmSessionDocument:
                // A failed save rebinds instead of redirecting, so the confirmation stays on
                // screen.
                if (SessionManager.SaveDocument(this, (chkRunJob.Checked ? RunJob : null)))
                {
                    DeleteDocument(null, true);
                    WOXSDocument = null;
                    Redirect(Pages.SubMenu);
                }
                else
                    DataControlBind();
                break;
            //* 2 - OpenDocument (Load)
            //* 3 - CloneDocument (Load)
            case mpActions.OpenSessionDocument:
            case mpActions.OpenDocument:
                if (!string.IsNullOrWhiteSpace(WOXSLogin))
                {
                    // WOXSDocument is set to the current time before the load; the later calls
                    // receive this page.
                    WOXSDocument = DateTime.Now;
                    if (SessionManager.LoadDocument(this, mpAction == mpActions.OpenSessionDocument, MessageCode))
                    {
                        // After a successful load the document is saved at once with an empty run
                        // job, and only then is the source entry deleted. Any failure along the
                        // way sends the user to Default.aspx.
                        if (SessionManager.SaveDocument(this, "", true))
                        {
                            DeleteDocument(MessageCode, mpAction == mpActions.OpenSessionDocument);
                            Redirect(Pages.DocSection, null, 1);
                        }
                        else
                            Response.Redirect("~/Default.aspx");
                    }
                    else
                        Response.Redirect("~/Default.aspx");
                }
                else
                    Response.Redirect("~/Default.aspx");
                break;
            // 6 - Cancella riga della sezione corrente e torna al documento
            case mpActions.DeleteSessionRow:
                // The identifiers are read into locals before the row is deleted.
                decimal cdoc = CurrentDocument.Value;
                decimal csection = CurrentSection.Value;
                decimal srow = SectionRow.Value;
                DeleteDataRow(cdoc, csection, srow);
                // After deleting, the view returns to the row above, for example row index 3 goes
                // to 2. Index 0 stays at 0.
                Redirect(Pages.DocSection, null, null, null, (SectionRow > 0 ? SectionRow - 1 : 0), true);
                break;
            // 4 - ClosePage (DeletePage)
            // 5 - OpenPage (DeletePage)
            case mpActions.DeleteSessionDocument:
            case mpActions.DeleteDocument:
                DeleteDocument(MessageCode, mpAction == mpActions.DeleteSessionDocument);
                Redirect(Pages.SubMenu);
                break;
            default:
                DataControlBind();
                break;
        }
    }
    protected void OnCancel(object sender, CommandEventArgs e)
    {
        switch (mpAction)
        {
            // 0 - CloseDocument
            case mpActions.AbortSessionDocument:
                // Returning to the document needs both a current document and a login; otherwise
                // the user is sent to Default.aspx.
                if (CurrentDocument != null && !string.IsNullOrWhiteSpace(WOXSLogin))
                {
                    if (CurrentSection != null)
                    {
                        // When a section is open, focus is set to go back to the field that was
                        // active before the prompt.
                        ForceFocusControl = SectionField;
                        ForceFocusManageOpen = false;
                    }
                    // The row is passed only when a section exists; otherwise section 0 and row 0
                    // are used.
                    Redirect(Pages.DocSection, null, CurrentSection ?? 0, null, (CurrentSection != null && SectionRow != null ? SectionRow : 0));
                }
                else
                    Response.Redirect("~/Default.aspx");
                break;
            // 2 - OpenDocument (Load)
            // 3 - CloneDocument (Load)
            case mpActions.OpenSessionDocument:
            case mpActions.OpenDocument:
                Redirect(Pages.SubMenu);
                break;
            // 6 - Cancella riga
            case mpActions.DeleteSessionRow:
                ForceFocusControl = SectionField;
                ForceFocusManageOpen = false;
                Redirect(Pages.DocSection, null, null, null, SectionRow, true);
                break;
            // 1 - SaveDocument
            case mpActions.ConfirmSessionDocument:
                // Declining the save returns to the same row of the section without saving.
                Redirect(Pages.DocSection, null, null, null, SectionRow, true);
                break;
            // 4 - ClosePage (DeletePage)
            // 5 - OpenPage (DeletePage)
            case mpActions.DeleteSessionDocument:
            case mpActions.DeleteDocument:
                Redirect(Pages.SubMenu);
                break;
            default:
                DataControlBind();
                break;
        }
    }
    protected void OnAbort(object sender, CommandEventArgs e)
    {
        switch (mpAction)
        {
            //* 0 - CloseDocument
            case mpActions.AbortSessionDocument:
                // Leaving keeps the session document and goes to the submenu, but only when a
                // document and login exist.
                if (CurrentDocument != null && !string.IsNullOrWhiteSpace(WOXSLogin))
                    Redirect(Pages.SubMenu);
                else
                    Response.Redirect("~/Default.aspx");
                break;
            //* 1 - SaveDocument: Salva DB e chiude
            case mpActions.ConfirmSessionDocument:
                // Choosing exit on the save prompt does not delete anything directly. It switches
                // to the abort action and rebinds, so the user must confirm the deletion on the
                // next prompt.
                mpAction = mpActions.AbortSessionDocument;
                DataControlBind();
                break;
            default:
                DataControlBind();
                break;
        }
    }
}
