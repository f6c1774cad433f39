<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.QPProxyWeb.SysRoot.GameRecord" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>游戏记录</title></head>
<body>
    <form id="form1" runat="server">
        <p>
            游戏：<asp:DropDownList ID="ddlGames" runat="server" />
            时间：<input type="text" id="txtBeginTime" runat="server" /> 至 <input type="text" id="txtEndTime" runat="server" />
            会员：<asp:DropDownList ID="ddlQueryType" runat="server">
                <asp:ListItem Value="0">会员ID</asp:ListItem>
                <asp:ListItem Value="1">账号或昵称</asp:ListItem>
            </asp:DropDownList>
            <input type="text" id="txtKeyword" runat="server" />
            代理：<asp:DropDownList ID="ddlProxyQueryType" runat="server">
                <asp:ListItem Value="0">代理编号</asp:ListItem>
                <asp:ListItem Value="1">代理账号</asp:ListItem>
            </asp:DropDownList>
            <input type="text" id="txtProxy" runat="server" />
            <input type="checkbox" id="isStat" runat="server" />统计
            <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
            <input type="hidden" id="hdOrderByField" runat="server" />
            <input type="hidden" id="hdOrderByType" runat="server" />
        </p>
        <table border="1">
            <tr><th>会员</th><th>所属代理</th><th>游戏</th><th>房间</th><th>下注</th><th>输赢</th><th>税收</th><th>时间</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("UserName") %>(<%# Eval("UserID") %>)</td>
                        <td><%# Eval("ProxyAccount") %></td>
                        <td><%# Eval("GameName") %></td>
                        <td><%# Eval("ServerName") %></td>
                        <td><%# FormatMoney(Eval("BetScore")) %></td>
                        <td><%# FormatMoney(Eval("ChangeMoney")) %></td>
                        <td><%# FormatMoney(Eval("Revenue")) %></td>
                        <td><%# Eval("RecordTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
            <tr id="statTr" runat="server">
                <td colspan="5">合计</td>
                <td>输赢：<span id="totalChangeMoneySpan" runat="server"></span></td>
                <td colspan="2">税收：<span id="totalRevenueSpan" runat="server"></span></td>
            </tr>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</body>
</html>
