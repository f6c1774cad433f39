<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.WebForm2" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>玩家反馈</title></head>
<body>
    <form id="form1" runat="server">
        <p><asp:Button ID="Button3" runat="server" Text="刷新" OnClick="Button_Click" />
            <asp:Button ID="Button1" runat="server" Text="关闭全部反馈" OnClick="Button_Click1" /></p>
        <table>
            <tr><th>编号</th><th>会员ID</th><th>内容</th><th>时间</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("ID") %></td><td><%# Eval("UserID") %></td><td><%# Eval("Content") %></td>
                        <td><%# Eval("CreateTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
