using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// Document menu: lists the documents of UP_WOXS the logged-in user may use, each opening its submenu.
/// </summary>
public class _Default : PageWrapper
{
    protected PlaceHolder phViewPort;
    protected Repeater rptMenu;
    protected HtmlForm frmDefault;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a session GUID still valid on RM_Workers the user goes back to the login page.
        LocalDBLoginCmd cmd = new LocalDBLoginCmd();
        cmd.Login = WOXSLogin;
        cmd.GUID = WOXSGUID;
        if (!cmd.CheckGUID())
        {
            WOXSGUID = null;
            Response.Redirect("~/Login.aspx", true);
            return;
        }
        if (!IsPostBack)
        {
            SetViewPort(phViewPort);
            rptMenu.DataSource = GetMenuTable();
            rptMenu.DataBind();
        }
    }
}
