<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.zjh" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>炸金花统计</title></head>
<body>
    <form id="form1" runat="server">
        <p>会员ID：<asp:TextBox ID="TextBox1" runat="server" /> <asp:Button ID="Button1" runat="server" Text="查询" OnClick="Button1_Click" /></p>
        <table>
            <tr><th>会员ID</th><th>账号</th><th>局数</th><th>下注</th><th>输赢</th><th>税收</th><th>最后游戏</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("UserID") %></td><td><%# Eval("UserName") %></td><td><%# Eval("GameCount") %></td>
                        <td><%# Eval("BetScore") %></td><td><%# Eval("WinScore") %></td><td><%# Eval("Revenue") %></td>
                        <td><%# Eval("LastTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
