<%@ Page Language="C#" AutoEventWireup="true" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>WOXS</title>
    <asp:PlaceHolder ID="phViewPort" runat="server" />
</head>
<body>
    <form id="frmDefault" runat="server">
        <div class="radarHeader">Documenti</div>
        <div class="secTable">
            <asp:Repeater ID="rptMenu" runat="server">
                <ItemTemplate>
                    <div class="secRow"><asp:HyperLink ID="lnkDocument" runat="server" NavigateUrl='<%# "~/SubMenu.aspx?Doc=" + Eval("DocNumber") %>' Text='<%# Eval("Document") %>' /></div>
                </ItemTemplate>
            </asp:Repeater>
        </div>
    </form>
</body>
</html>
