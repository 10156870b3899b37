/*
 * Runs a page that gathers barcodes for one document section, whose decimal row id is kept in view
 * state. On the first request it reads the section id from DecimalTempParameter and replays each
 * stored barcode through AddBarCode with the flag true. It then adds any barcode passed in
 * StringTempParameter with the flag false, joining the returned messages into one label. Postback
 * handlers change the barcodes and then call DataControlBind to refresh the list and the info
 * grid. OK and Cancel both redirect to the section page, and Cancel clears the barcodes first.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

public class BarCode : PageWrapper,System.Web.SessionState.IRequiresSessionState
{
    protected PlaceHolder phViewPort;
    protected TextBox txtBarCode;
    protected Button btnParse;
    protected LinkButton btnClose;
    protected Label lblMessage;
    protected ListBox lbBarCodes;
    protected DataGrid dgBarCodeInfos;
    protected LinkButton btnCancel;
    protected HtmlForm frmBarCode;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }

    /// <summary>
    /// Held in view state so it survives postbacks. Every handler reads .Value, so it must be set
    /// on the first load; reading it while null throws InvalidOperationException.
    /// </summary>
    private decimal? SectionRow
    {
        get { return (decimal?)ViewState["SectionRow"]; }
        set { ViewState["SectionRow"] = value; }
    }

    #region Manage Events

    /// <summary>
    /// When the Template is Initialized
    /// </summary>
    /// <param name="sender">Object that rose up to the event fired</param>
    /// <param name="e">Arguments send from the object fired</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        DataTable dt;
        string Message = null;

        if (!IsPostBack)
        {
            SetViewPort(phViewPort);

            // Must be assigned before the first GetBarCodes call below, because that call reads
            // SectionRow.Value.
            SectionRow = DecimalTempParameter;

            dt = this.GetBarCodes(SectionRow.Value);
            lblMessage.Text = string.Empty;
            for (int h = 0; h < dt.Rows.Count; h++)
            {
                AddBarCode(SectionRow.Value, dt.Rows[h]["BarCode"].ToString(), true, out Message);
                // The first message is taken as it is, and later non-blank ones are appended with
                // " - ". For example, the messages "A", "" and "B" give "A - B".
                if (lblMessage.Text == string.Empty)
                    lblMessage.Text = Message;
                else if (!String.IsNullOrWhiteSpace(Message))
                    lblMessage.Text += " - " + Message;
            }

            if (!String.IsNullOrWhiteSpace(this.StringTempParameter))
            {
                AddBarCode(SectionRow.Value, this.StringTempParameter, false, out Message);
                if (lblMessage.Text == string.Empty)
                    lblMessage.Text = Message;
                else if (!String.IsNullOrWhiteSpace(Message))
                    lblMessage.Text += " - " + Message;
            }
        }

        // Binding runs on the first request; postback handlers rebind after their changes, so the
        // list selection is still there when they run.
        if (!IsPostBack)
            DataControlBind();
    }

    protected void Page_PreRender(object sender, EventArgs e)
    {

        // The startup script focuses and selects the barcode box after each round trip, so the
        // next scan replaces the old text instead of adding to it.
        String cstext1 = "<script language=\"JScript\">\n";
        cstext1 += "ctrlFElem = document.getElementById(\"" + txtBarCode.ClientID + "\");\n";
        cstext1 += "ctrlFElem.focus();\n";
        cstext1 += "ctrlFElem.select();\n";
        cstext1 += "</script>";
        Page.ClientScript.RegisterStartupScript(GetType(), "WbarcodeF", cstext1);

        SetFocus(txtBarCode.ClientID);
    }

    public void DataControlBind()
    {

        lbBarCodes.DataTextField = "BarCode";
        lbBarCodes.DataValueField = "BarCode";
        lbBarCodes.DataSource = new DataView(this.GetBarCodes(SectionRow.Value));
        lbBarCodes.DataBind();
        // List items and DataView rows share an index because both come from the same view. Items
        // whose IsWrong is true get the "alert" CSS class.
        for (int i = 0; i < lbBarCodes.Items.Count; i++)
        {
            if (((bool)((DataView)lbBarCodes.DataSource)[i]["IsWrong"]) == true)
            {
                lbBarCodes.Items[i].Attributes.Add("class", "alert");
            }
        }

        dgBarCodeInfos.DataSource = new DataView(this.GetBarCodeInfo(SectionRow.Value));
        dgBarCodeInfos.DataBind();
    }

    /// <summary>
    /// Do Parse
    /// </summary>
    /// <param name="sender">Object that rose up to the event fired</param>
    /// <param name="e">Arguments send from the object fired</param>
    protected void DoParse(object sender, EventArgs e)
    {
        string Message = null;

        if (!String.IsNullOrWhiteSpace(txtBarCode.Text))
        {
            // The flag is false for a newly entered barcode, while stored barcodes are replayed
            // with true.
            AddBarCode(SectionRow.Value, txtBarCode.Text, false, out Message);
            txtBarCode.Text = string.Empty;

            // Replaces the label with this call's message alone rather than appending to it.
            lblMessage.Text = Message;
        }

        DataControlBind();
    }

    protected void BarCodeSelected(object sender, EventArgs e)
    {
        string Message = null;
        DataTable dt = GetBarCodeInfo(SectionRow.Value);
        dt.Clear();
        DataTable dt1 = GetBarCodes(SectionRow.Value);

        lblMessage.Text = string.Empty;
        // Walks the stored barcodes, removes the row matching the list selection from the local
        // table, and re-adds every other row. The h-- keeps the index on the row that shifted into
        // the removed slot. For example, with rows X, Y and Z and Y selected, h=1 removes Y, h
        // drops to 0, and the next pass finds Z at index 1.
        for (int h = 0; h < dt1.Rows.Count; h++)
        {
            if (dt1.Rows[h]["BarCode"].ToString() == lbBarCodes.SelectedValue.ToString())
            {
                dt1.Rows.RemoveAt(h);
                h--;
            }
            else
            {
                AddBarCode(SectionRow.Value, dt1.Rows[h]["BarCode"].ToString(), true, out Message);
                if (lblMessage.Text == string.Empty)
                    lblMessage.Text = Message;
                else if (!String.IsNullOrWhiteSpace(Message))
                    lblMessage.Text += " - " + Message;
            }
        }

        DataControlBind();
    }

    /// <summary>
    /// On Ok
    /// </summary>
    protected void OnOk(object sender, CommandEventArgs e)
    {
        // OK passes the current field with a "+" prefix, while Cancel passes it bare and also sets
        // ForceFocusManageOpen to false.
        ForceFocusControl = "+" + CurrentField;
        Redirect(PageWrapper.Pages.DocSection, null, null, null, SectionRow.Value);
    }

    /// <summary>
    /// On Cancel
    /// </summary>
    protected void OnCancel(object sender, CommandEventArgs e)
    {
        // The barcodes are cleared before the redirect, because the redirect ends this page's
        // work.
        ClearBarCode(SectionRow.Value);

        ForceFocusControl = CurrentField;
        ForceFocusManageOpen = false;

        Redirect(PageWrapper.Pages.DocSection, null, null, null, SectionRow.Value);
    }

    #endregion

}
