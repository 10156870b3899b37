<%@ Page Language="C#" AutoEventWireup="true" Inherits="Message" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>WOXS</title>
    <asp:PlaceHolder ID="phViewPort" runat="server" />
</head>
<body>
    <form id="frmMessage" runat="server">
        <div class="secTable">
            <div class="secRow"><div class="secCol"><asp:Label ID="lblMessage" runat="server" /></div></div>
            <div class="secRow"><div class="secCol"><asp:CheckBox ID="chkRunJob" runat="server" Text="Esegui il job" /></div></div>
            <div class="secRow"><div class="secCol"><asp:LinkButton ID="btnOK" runat="server" OnCommand="OnOk" /></div></div>
            <div class="secRow"><div class="secCol"><asp:LinkButton ID="btnCancel" runat="server" OnCommand="OnCancel" /></div></div>
            <div class="secRow"><div class="secCol"><asp:LinkButton ID="btnAbort" runat="server" OnCommand="OnAbort" CssClass="alert" /></div></div>
        </div>
    </form>
</body>
</html>
