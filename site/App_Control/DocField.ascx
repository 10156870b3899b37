<%@ Control Language="C#" AutoEventWireup="true" Inherits="ctrlDocField" %>
<span id="fldLabel" runat="server"></span>
<div id="fld" runat="server" OnDataBinding="fld_DataBinding">
    <asp:TextBox ID="fldText" runat="server" OnTextChanged="fldText_TextChanged" />
    <asp:DropDownList ID="ddlText" runat="server" OnSelectedIndexChanged="ddlText_SelectedChanged" />
    <asp:LinkButton ID="lkbCheck" runat="server" OnCommand="lkbCheck_Command" Text="¢" />
    <asp:LinkButton ID="srcCode" runat="server" CommandName="SrcCode" OnCommand="DoSearch" CssClass="keySmall" Text="$" />
    <asp:LinkButton ID="srcDesc" runat="server" CommandName="SrcDesc" OnCommand="DoSearch" CssClass="keySmall" Text="§" />
    <asp:LinkButton ID="numAuto" runat="server" CommandName="Auto" OnCommand="DoAutoNum" CssClass="keySmall" Text="A" />
    <asp:LinkButton ID="numMan" runat="server" CommandName="Manual" OnCommand="DoAutoNum" CssClass="keySmall" Text="M" />
    <asp:LinkButton ID="skipDo" runat="server" CommandName="Do" OnCommand="Skip" CssClass="keySmall" Text="»" />
    <asp:LinkButton ID="skipUndo" runat="server" CommandName="Undo" OnCommand="Skip" CssClass="keySmall" Text="«" />
    <asp:LinkButton ID="spUp" runat="server" CommandName="SpUp" OnCommand="Spin" CssClass="keySmall" Text="+" />
    <asp:LinkButton ID="spDown" runat="server" CommandName="SpDown" OnCommand="Spin" CssClass="keySmall" Text="-" />
    <asp:LinkButton ID="spNew" runat="server" CommandName="SpNew" OnCommand="Spin" CssClass="keySmall" Text="ü" />
    <span id="fldDecode" runat="server"></span>
</div>
