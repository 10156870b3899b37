<%@ Page Language="C#" AutoEventWireup="true" Inherits="SubMenu" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>WOXS</title>
    <asp:PlaceHolder ID="phViewPort" runat="server" />
</head>
<body>
    <form id="frmSubMenu" runat="server">
        <div id="divTitle" runat="server" class="radarHeader"></div>
        <div class="secTable">
            <div class="secRow"><asp:LinkButton ID="lkbNew" runat="server" OnCommand="OnNewDocument" Text="Nuovo documento" /></div>
            <div class="secRow"><asp:LinkButton ID="lkbList" runat="server" OnCommand="OnListDocument" CommandArgument="0" Text="Elenco documenti" /></div>
            <div class="secRow"><asp:LinkButton ID="lkbSession" runat="server" OnCommand="OnListDocument" CommandArgument="1" Text="Bozze" /></div>
            <div class="secRow"><asp:LinkButton ID="lkbPrev" runat="server" OnCommand="OnClose" Text="Indietro" /></div>
            <div class="secRow"><asp:LinkButton ID="lkbLogout" runat="server" OnCommand="DoLogOut" Text="Esci" /></div>
        </div>
    </form>
</body>
</html>
