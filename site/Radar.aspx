<%@ Page Language="C#" AutoEventWireup="true" Inherits="Radar" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>WOXS</title>
    <asp:PlaceHolder ID="phViewPort" runat="server" />
</head>
<body>
    <form id="frmRadar" runat="server" defaultbutton="btnSel">
        <div id="divContent" runat="server" class="radarHeader">
            <asp:LinkButton ID="firstPage" runat="server" OnCommand="DoFirstPage" Text="|&lt;&lt;" />
            <asp:LinkButton ID="prevPage" runat="server" OnCommand="DoPrevPage" Text="&lt;&lt;" />
            <asp:LinkButton ID="prevRec" runat="server" OnCommand="DoPrevRec" Text="&lt;" />
            <span id="lblTitle" runat="server"></span>
            <asp:LinkButton ID="nextRec" runat="server" OnCommand="DoNextRec" Text="&gt;" />
            <asp:LinkButton ID="nextPage" runat="server" OnCommand="DoNextPage" Text="&gt;&gt;" />
            <asp:LinkButton ID="lastPage" runat="server" OnCommand="DoLastPage" Text="&gt;&gt;|" />
        </div>
        <asp:DataGrid ID="radarGrid" runat="server" AutoGenerateColumns="false" AllowSorting="true" ShowFooter="true"
            OnItemCommand="ItemCommand" OnSortCommand="SortCommand" SelectedItemStyle-CssClass="checked" PagerStyle-Visible="false" />
        <div>
            <asp:TextBox ID="txtSel" runat="server" CssClass="radarText" />
            <asp:Button ID="btnSel" runat="server" OnClick="DoFocusSel" Text="OK" />
        </div>
    </form>
</body>
</html>
