<%@ Page Language="C#" AutoEventWireup="true" Inherits="BarCode" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>WOXS - Barcode</title>
    <asp:PlaceHolder ID="phViewPort" runat="server" />
</head>
<body>
    <form id="frmBarCode" runat="server" defaultbutton="btnParse">
        <div class="radarHeader">Barcode</div>
        <div>
            <asp:TextBox ID="txtBarCode" runat="server" CssClass="fieldValue" />
            <asp:Button ID="btnParse" runat="server" OnClick="DoParse" Text="Leggi" />
        </div>
        <asp:Label ID="lblMessage" runat="server" CssClass="alert" />
        <asp:ListBox ID="lbBarCodes" runat="server" AutoPostBack="true" OnSelectedIndexChanged="BarCodeSelected" Rows="4" />
        <asp:DataGrid ID="dgBarCodeInfos" runat="server" AutoGenerateColumns="true" HeaderStyle-CssClass="radarHeader" />
        <div>
            <asp:LinkButton ID="btnClose" runat="server" OnCommand="OnOk" Text="OK" />
            <asp:LinkButton ID="btnCancel" runat="server" OnCommand="OnCancel" Text="Annulla" />
        </div>
    </form>
</body>
</html>
