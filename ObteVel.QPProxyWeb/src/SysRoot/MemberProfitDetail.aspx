<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.QPProxyWeb.SysRoot.MemberProfitDetail" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>会员盈利明细</title></head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hdStartTime" runat="server" /><input type="hidden" id="hdEndTime" runat="server" />
        <input type="hidden" id="hdSearchPorxyId" runat="server" /><input type="hidden" id="hdSearchPorxyAccount" runat="server" />
        <input type="hidden" id="hdSearchPorxyLevel" runat="server" /><input type="hidden" id="hdHandleType" runat="server" />
        <input type="hidden" id="hdOrderByField" runat="server" /><input type="hidden" id="hdOrderByType" runat="server" />
        <p id="searchInfo" runat="server"></p>
        <p>会员输赢：<span id="spStatWinLost" runat="server"></span>
            发给下级的红利：<span id="spRecNextProxy" runat="server"></span>
            代理分红：<span id="spStatParentProfit" runat="server"></span>
            会员税收：<span id="spParentTotalProfitWinLost2" runat="server"></span></p>
        <table border="1">
            <tr><th>会员ID</th><th>账号</th><th>所属代理</th><th>局数</th><th>下注</th><th>输赢</th><th>税收</th><th>代理输赢</th><th>分红依据</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("UserID") %></td>
                        <td><%# Eval("UserName") %></td>
                        <td><%# Eval("ProxyAccount") %></td>
                        <td><%# Eval("GameCount") %></td>
                        <td><%# FormatMoney(Eval("BetScore")) %></td>
                        <td><%# FormatMoney(Eval("WinScore")) %></td>
                        <td><%# FormatMoney(Eval("Revenue")) %></td>
                        <td><%# FormatMoney(Eval("ProxyWinScore")) %></td>
                        <td><%# FormatMoney(Eval("ProfitScore")) %></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</body>
</html>
