<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.MemberGameScoreLocker" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>会员游戏锁分</title></head>
<body>
    <form id="form1" runat="server">
        <table border="1">
            <tr><th>会员ID</th><th>账号</th><th>所属代理</th><th>游戏</th><th>房间</th><th>锁定分数</th><th>银行分</th><th>进入IP</th><th>进入时间</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("UserID") %></td>
                        <td><%# Eval("UserName") %></td>
                        <td><%# Eval("ProxyAccount") %></td>
                        <td><%# Eval("GameName") %></td>
                        <td><%# Eval("ServerName") %></td>
                        <td><%# FormatMoney(Eval("LockScore")) %></td>
                        <td><%# FormatMoney(Eval("InsureScore")) %></td>
                        <td><%# Eval("EnterIP") %></td>
                        <td><%# Eval("CollectDate", "{0:yyyy-MM-dd HH:mm:ss}") %></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</body>
</html>
