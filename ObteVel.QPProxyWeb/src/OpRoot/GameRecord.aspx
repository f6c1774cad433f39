<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.OpRoot.GameRecord" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>游戏记录</title></head>
<body>
    <form id="form1" runat="server">
        <p>游戏：<asp:DropDownList ID="ddlGames" runat="server" />
            时间：<input type="text" id="txtBeginTime" runat="server" /> 至 <input type="text" id="txtEndTime" runat="server" /></p>
        <p><asp:DropDownList ID="ddlQueryType" runat="server">
                <asp:ListItem Value="0">会员ID</asp:ListItem>
                <asp:ListItem Value="1">会员账号</asp:ListItem>
            </asp:DropDownList>
            <input type="text" id="txtKeyword" runat="server" />
            <asp:DropDownList ID="ddlProxyQueryType" runat="server">
                <asp:ListItem Value="0">代理ID</asp:ListItem>
                <asp:ListItem Value="1">代理账号</asp:ListItem>
            </asp:DropDownList>
            <input type="text" id="txtProxy" runat="server" />
            <input type="checkbox" id="isStat" runat="server" />统计
            <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
            <input type="hidden" id="hdOrderByType" runat="server" /><input type="hidden" id="hdOrderByField" runat="server" /></p>
        <table>
            <tr><th>会员</th><th>代理</th><th>游戏</th><th>房间</th><th>下注</th><th>输赢</th><th>税收</th><th>时间</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr class="item"><td><%# Eval("UserName") %>(<%# Eval("UserID") %>)</td><td><%# Eval("ProxyAccount") %></td><td><%# Eval("GameName") %></td>
                        <td><%# Eval("ServerID") %></td><td><%# FormatMoney(Eval("BetScore")) %></td><td><%# FormatMoney(Eval("ChangeMoney")) %></td>
                        <td><%# FormatMoney(Eval("Revenue")) %></td><td><%# Eval("RecordTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
            <tr id="statTr" runat="server">
                <td colspan="5">合计</td><td><span id="totalChangeMoneySpan" runat="server"></span></td>
                <td><span id="totalTaxSpan" runat="server"></span> / <span id="totalRevenueSpan" runat="server"></span></td><td></td>
            </tr>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</body>
</html>
