/*
 * Shows the menu for the current document after a login check. Page_Init sends the user to
 * Default.aspx when WOXSGUID is blank, and otherwise titles the page from the first row of
 * GetMenuView. Page_Load, on the first request only, sets the view port and enables the New and
 * List buttons from that view's AllowNew and AllowList columns. Each command handler leaves the
 * page: new goes to DocSection, list to Radar, and close and logout to Default.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Profile;
using System.Transactions;

public class SubMenu : PageWrapper
{
    protected PlaceHolder phViewPort;
    protected HtmlGenericControl divTitle;
    protected LinkButton lkbNew;
    protected LinkButton lkbList;
    protected LinkButton lkbSession;
    protected LinkButton lkbPrev;
    protected LinkButton lkbLogout;
    protected HtmlForm frmSubMenu;

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }

    protected HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    protected void Page_Init(Object sender, EventArgs e)
    {
        // With a GUID but no CurrentDocument, neither branch runs, so the page keeps its markup
        // title and is not redirected.
        if (!string.IsNullOrWhiteSpace(WOXSGUID))
        {
            if (CurrentDocument != null)
            {
                DataView dv = this.GetMenuView((decimal)CurrentDocument);
                if ((dv != null) && (dv.Count > 0))
                {
                    this.divTitle.InnerHtml = dv[0]["Document"].ToString();
                    return;
                }
                // Fallback title when the view has no row; document 42, for example, shows as
                // "Doc.42".
                this.divTitle.InnerHtml = "Doc." + CurrentDocument.ToString();
                return;
            }
        }
        if (string.IsNullOrWhiteSpace(WOXSGUID))
            base.Response.Redirect("~/Default.aspx", true);
        return;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            SetViewPort(phViewPort);
            DataControlBind();
        }
    }

    public void DataControlBind()
    {
        // As in Page_Init, CurrentDocument is only cast when it is set.
        DataView dv = (CurrentDocument != null) ? this.GetMenuView((decimal)CurrentDocument) : null;
        if ((dv !=null) && (dv.Count > 0))
        {
            // Only the exact text "1" enables a button; any other value, including DBNull,
            // disables it.
            this.lkbNew.Enabled = dv[0]["AllowNew"].ToString() == "1";
            this.lkbList.Enabled = dv[0]["AllowList"].ToString() == "1";
            return;
        }
        this.lkbNew.Enabled = false;
        this.lkbList.Enabled = false;
        return;
    }

    protected void OnNewDocument(object sender, CommandEventArgs e)
    {
        // The new document is stamped with the current time before the redirect.
        this.WOXSDocument = DateTime.Now;
        Redirect(Pages.DocSection, null, 1m, null, null, false, null);
    }

    protected void OnListDocument(object sender, CommandEventArgs e)
    {
        // The last argument is "True" only when the command argument is "1", otherwise "False".
        Redirect(Pages.Radar, null, null, string.Empty, null, true, (e.CommandArgument.ToString() == "1").ToString());
    }

    protected void OnClose(object sender, CommandEventArgs e)
    {
        base.Response.Redirect("~/Default.aspx", true);
    }

    protected void DoLogOut(object sender, CommandEventArgs e)
    {
        LocalDBLoginCmd cmd = new LocalDBLoginCmd();
        cmd.Login = WOXSLogin;
        cmd.GUID = WOXSGUID;
        cmd.LogOut();
        // Login and GUID are cleared before the error is shown and the redirect ends the response.
        WOXSLogin = null; WOXSGUID = null;
        this.ShowExceptionMessage(PWName(), "DoLogOut", cmd.Error);
        base.Response.Redirect("~/Default.aspx", true);
    }
}
