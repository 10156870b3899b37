<%@ Page Language="C#" AutoEventWireup="true" Inherits="Login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>WOXS - Login</title>
    <asp:PlaceHolder ID="phViewPort" runat="server" />
</head>
<body>
    <form id="frmLogin" runat="server" defaultbutton="btnLogin">
        <div class="secTable">
            <div class="secRow">
                <div class="secCol">Login</div>
                <div class="secCol">
                    <asp:TextBox ID="txtLogin" runat="server" CssClass="fieldValue" MaxLength="50" />
                    <asp:RequiredFieldValidator ID="reqLogin" runat="server" ControlToValidate="txtLogin" Display="Dynamic" CssClass="alert" Text="*" />
                </div>
            </div>
            <div class="secRow">
                <div class="secCol">Password</div>
                <div class="secCol">
                    <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" CssClass="fieldValue" MaxLength="50" />
                    <asp:RequiredFieldValidator ID="reqPassword" runat="server" ControlToValidate="txtPassword" Display="Dynamic" CssClass="alert" Text="*" />
                </div>
            </div>
            <div class="secRow">
                <div class="secCol">
                    <asp:CustomValidator ID="cstPassword" runat="server" OnServerValidate="cstPassword_ServerValidate" Display="Dynamic" CssClass="alert" />
                </div>
            </div>
            <div class="secRow">
                <div class="secCol">
                    <asp:Button ID="btnLogin" runat="server" Text="Accedi" />
                </div>
            </div>
        </div>
    </form>
</body>
</html>
