<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.ScorePublishAndReclaim" %>
<!DOCTYPE html>
<html>
<head><title>分数发放与回收</title></head>
<body>
    <form id="form1" runat="server">
        <table border="1">
            <tr><td>代理总税收</td><td><asp:Literal ID="ltProxyTotalTax" runat="server" /></td>
                <td>会员总税收</td><td><asp:Literal ID="ltMemberTotalTax" runat="server" /></td></tr>
            <tr><td><asp:Literal ID="ltProxyTotalTax0" runat="server" /></td><td><asp:Literal ID="ltProxyTotalTax1" runat="server" /></td>
                <td><asp:Literal ID="ltProxyTotalTax2" runat="server" /></td><td><asp:Literal ID="ltProxyTotalTax3" runat="server" /></td></tr>
            <tr><td><asp:Literal ID="ltProxyTotalTax4" runat="server" /></td><td><asp:Literal ID="ltProxyTotalTax5" runat="server" /></td>
                <td><asp:Literal ID="ltProxyTotalTax6" runat="server" /></td><td><asp:Literal ID="ltProxyTotalTax7" runat="server" /></td></tr>
            <tr><td><asp:Literal ID="ltProxyTotalTax8" runat="server" /></td><td><asp:Literal ID="ltProxyTotalTax9" runat="server" /></td>
                <td colspan="2"><asp:Literal ID="ltProxyTotalTax10" runat="server" /></td></tr>
        </table>
    </form>
</body>
</html>
