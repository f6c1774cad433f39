<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.MemberTaxList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>税收记录</title></head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hduid" runat="server" /><input type="hidden" id="hduname" runat="server" />
        <input type="hidden" id="hdOrderByField" runat="server" /><input type="hidden" id="hdOrderByType" runat="server" />
        <h3>会员 <%= hduid.Value %> 的税收记录</h3>
        <table>
            <tr><th>会员</th><th>代理</th><th>游戏</th><th>房间</th><th>下注</th><th>输赢</th>
                <th><a href="?uid=<%= hduid.Value %>&amp;orderbyfield=Revenue&amp;orderbytype=0">税收</a></th>
                <th><a href="?uid=<%= hduid.Value %>&amp;orderbyfield=RecordTime&amp;orderbytype=1">时间</a></th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr class="item"><td><%# Eval("UserName") %>(<%# Eval("UserID") %>)</td><td><%# Eval("ProxyAccount") %></td><td><%# Eval("GameName") %></td>
                        <td><%# Eval("ServerID") %></td><td><%# FormatMoney(Eval("BetScore")) %></td><td><%# FormatMoney(Eval("ChangeMoney")) %></td>
                        <td><%# FormatMoney(Eval("Revenue")) %></td><td><%# Eval("RecordTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</body>
</html>
