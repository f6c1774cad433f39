<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.WebForm1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>操作员查询</title></head>
<body>
    <form id="form1" runat="server">
        <p>操作员ID：<asp:TextBox ID="TextBox1" runat="server" />
            <asp:Button ID="Button2" runat="server" Text="查询" OnClick="Button2_Click" />
            <asp:Button ID="Button3" runat="server" Text="按ID查询" OnClick="Button3_Click" />
            <asp:Button ID="Button1" runat="server" Text="通知并查询" OnClick="Button1_Click" /></p>
        <table>
            <tr><th>ID</th><th>账号</th><th>QQ</th><th>电话</th><th>限额</th><th>启用</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("OperatorId") %></td>
                        <td><%# Eval("Account") %></td>
                        <td><%# Eval("QQ") %></td>
                        <td><%# Eval("WeChat") %></td>
                        <td><%# Eval("QuotaScore") %></td>
                        <td><%# Eval("IsEnabled") %></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
