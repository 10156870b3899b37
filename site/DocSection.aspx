<%@ Page Language="C#" AutoEventWireup="true" Inherits="DocSection" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>WOXS</title>
    <asp:PlaceHolder ID="phViewPort" runat="server" />
</head>
<body>
    <form id="frmDocSection" runat="server" defaultbutton="btnEnter">
        <div class="radarHeader">
            <asp:LinkButton ID="btnPrev" runat="server" OnCommand="ChangeSection" Text="Õ" />
            <span id="lblSection" runat="server"></span>
            <asp:LinkButton ID="btnNext" runat="server" OnCommand="ChangeSection" Text="Ö" />
        </div>
        <asp:TextBox ID="ctrlFocus" runat="server" />
        <asp:PlaceHolder ID="wx_DocSection" runat="server" />
        <div id="navRecord" runat="server" class="radarHeader">
            <span id="lblRecord" runat="server"></span>
            <asp:LinkButton ID="firstRec" runat="server" OnCommand="ChangeRecord" Text="|&lt;" />
            <asp:LinkButton ID="prevRec" runat="server" OnCommand="ChangeRecord" Text="&lt;" />
            <asp:LinkButton ID="nextRec" runat="server" OnCommand="ChangeRecord" Text="&gt;" />
            <asp:LinkButton ID="lastRec" runat="server" OnCommand="ChangeRecord" Text="&gt;|" />
            <asp:LinkButton ID="gridRec" runat="server" OnCommand="ShowGrid" Text="#" />
            <asp:LinkButton ID="delRec" runat="server" OnClick="DoDeleteRec" CssClass="alert" Text="û" />
        </div>
        <div class="secTable">
            <div class="secRow">
                <div class="secCol"><asp:Button ID="btnEnter" runat="server" OnClick="DoEnter" Text="Invio" /></div>
                <div class="secCol"><asp:Button ID="btnBack" runat="server" OnClick="DoBack" Text="Indietro" /></div>
                <div class="secCol"><asp:Button ID="btnClear" runat="server" OnClick="DoClearRec" Text="Pulisci" /></div>
                <div class="secCol"><asp:LinkButton ID="btnBarCode" runat="server" OnCommand="ShowBarCode" Text="Barcode" /></div>
                <div class="secCol"><asp:Button ID="btnMenu" runat="server" OnClick="DoMenu" Text="Menu" /></div>
            </div>
        </div>
        <asp:PlaceHolder ID="phSound" runat="server" />
    </form>
</body>
</html>
