/*
 * Runs a login page: the first request sets the view port and focuses the login box. On submit,
 * the password validator calls DoLogIn, which hands the typed credentials and a list of IP
 * addresses to LocalDBLoginCmd. A non-blank GUID redirects to Default.aspx. Any other outcome
 * fails validation, shows the message and moves focus to the field to fix.
 */
using System;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class Login : PageWrapper 
    , System.Web.SessionState.IRequiresSessionState
{
    #region Controls

    protected System.Web.UI.WebControls.PlaceHolder phViewPort;
    protected System.Web.UI.WebControls.TextBox txtLogin;
    protected System.Web.UI.WebControls.RequiredFieldValidator reqLogin;
    protected System.Web.UI.WebControls.TextBox txtPassword;
    protected System.Web.UI.WebControls.RequiredFieldValidator reqPassword;
    protected System.Web.UI.WebControls.CustomValidator cstPassword;
    protected System.Web.UI.WebControls.Button btnLogin;
    protected System.Web.UI.HtmlControls.HtmlForm frmLogin;

    #endregion Controls

    #region Property

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected System.Web.HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }


    #endregion Property
    #region Page Event Handler

    protected void Page_Load(Object sender, EventArgs e)
    {
        // Runs only on the first request; postbacks leave focus to the validator's own script,
        // which uses the same key.
        if (!IsPostBack)
        {
            SetViewPort(phViewPort);

            string Script;
            Script = 
                "<script language=\"JScript\">\n";

            Script +=
                "ctrlFElem = document.getElementById(\"" + txtLogin.ClientID + "\");\n";
            Script += "ctrlFElem.focus();\n";
            Script += "ctrlFElem.select();\n";

            Script += "</script>";

            Page.ClientScript.RegisterStartupScript(GetType(), "WloginF", Script);
        }
    }

    #endregion Page Event Handler

    #region Data Control Method

    public void DataControlBind()
    {
        txtLogin.Text = WOXSLogin;
    }

    #endregion Data Control Method

    #region Private Method

    /// <summary>
    /// Returns true only when LogIn succeeds and yields a non-blank GUID. When no message has been
    /// set, Message falls back to DBCmd.Error in every case, success included.
    /// </summary>
    bool DoLogIn(string Login, string Password, out string Message)
    {
        Message = "";
        bool Result = false;

        // Stored before the call so a failed attempt keeps the typed login, which DataControlBind
        // puts back in the box.
        WOXSLogin = Login;
        LocalDBLoginCmd DBCmd = new LocalDBLoginCmd();
        DBCmd.Login = Login;
        DBCmd.Password = Password;
        DBCmd.IPAddress = GetIPAddresses("§");

        if(DBCmd.LogIn())
        {
            WOXSGUID= DBCmd.GUID;

            if (!string.IsNullOrWhiteSpace(WOXSGUID))
            {
                Result = true;
            }
            else
                if (DBCmd.PwdExpired)
                    Message = "Password scaduta";
                else
                    WOXSLogin = null;
        }
        if (string.IsNullOrEmpty(Message)) Message = DBCmd.Error;
        return Result;
    }

    /// <summary>
    /// Joins the client address and this server's host addresses, with the separator before and
    /// after each one: separator "§", client c and host addresses a and b give "§c§a§b§". Any
    /// exception, such as a failed DNS lookup, gives an empty string.
    /// </summary>
    string GetIPAddresses(string Separator)
    {
        try
        {
            System.Net.IPHostEntry IPHost = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
            System.Net.IPAddress[] IPAddresses = IPHost.AddressList;

            string Result;
            Result = Separator + System.Web.HttpContext.Current.Request.UserHostAddress + Separator;

            if (IPAddresses.Length > 0)
            {
                int I;
                for (I = 0; I < IPAddresses.Length; I++)
                {
                    Result += IPAddresses[I].ToString() + Separator;
                }
            }

            return Result;
        }
        catch{return "";}
    }
    #endregion Private Method

    #region Control Event Handler

    protected void cstPassword_ServerValidate(object source, ServerValidateEventArgs args)
    {
        string Message;
        // The login attempt runs inside validation, so a failed attempt surfaces as a validator
        // error.
        if (DoLogIn(txtLogin.Text, txtPassword.Text, out Message))
        {
            // Passing true ends the response here, so nothing after the redirect runs.
            Response.Redirect("~/Default.aspx",true );
        }
        else
        {
            cstPassword.ErrorMessage = Message;
            args.IsValid = false;

            DataControlBind();

            string Script;
            Script = 
                "<script language=\"JScript\">\n";

            // Focus goes to the login box if it is blank, otherwise to the password box.
            if (string.IsNullOrWhiteSpace(txtLogin.Text))
                Script +=
                    "ctrlFElem = document.getElementById(\"" + txtLogin.ClientID + "\");\n";
            else
                Script +=
                    "ctrlFElem = document.getElementById(\"" + txtPassword.ClientID + "\");\n";
                
            Script += "ctrlFElem.focus();\n";
            Script += "ctrlFElem.select();\n";

            Script += "</script>";

            Page.ClientScript.RegisterStartupScript(GetType(), "WloginF", Script);
        }
    }

    #endregion Control Event Handler

}
