<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.QPProxyWeb.SysRoot.ProxyProfitDetail" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>代理盈利明细</title></head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hdStartTime" runat="server" /><input type="hidden" id="hdEndTime" runat="server" />
        <input type="hidden" id="hdSearchPorxyId" runat="server" /><input type="hidden" id="hdSearchPorxyAccount" runat="server" />
        <input type="hidden" id="hdSearchPorxyLevel" runat="server" /><input type="hidden" id="hdHandleType" runat="server" />
        <input type="hidden" id="hdOrderByField" runat="server" /><input type="hidden" id="hdOrderByType" runat="server" />
        <p>级别[<span id="searchInfo" runat="server"></span></p>
        <p>分红依据：<span id="spStatWinLost" runat="server"></span>
            本级分红：<span id="spRecNextProxy" runat="server"></span>
            上级所得：<span id="spStatParentProfit" runat="server"></span>
            下级分红：<span id="spParentTotalProfitWinLost2" runat="server"></span>
            本级净得：<span id="spCurrentProfit" runat="server"></span></p>
        <table border="1">
            <tr><th>编号</th><th>账号</th><th>级别</th><th>会员输赢</th><th>会员税收</th><th>代理输赢</th><th>代理税收</th><th>分红依据</th><th>分红比例</th><th>分红</th><th>明细</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("ProxyID") %></td>
                        <td><%# Eval("account") %></td>
                        <td><%# Eval("ProxyLevel") %></td>
                        <td><%# FormatMoney(Eval("MemberWinScore")) %></td>
                        <td><%# FormatMoney(Eval("MemberRevenue")) %></td>
                        <td><%# FormatMoney(Eval("ProxyWinScore")) %></td>
                        <td><%# FormatMoney(Eval("ProxyRevenue")) %></td>
                        <td><%# FormatMoney(Eval("ProfitScore")) %></td>
                        <td><%# Eval("ProfitProportion") %>%</td>
                        <td><%# FormatMoney(Eval("TotalProfit")) %></td>
                        <td><a href="ProxyProfitDetail.aspx?ProxyId=<%# Eval("ProxyID") %>&amp;ProxyAccount=<%# Eval("account") %>&amp;ProxyLevel=<%# Eval("ProxyLevel") %>&amp;StartTime=<%# Server.UrlEncode(hdStartTime.Value) %>&amp;EndTime=<%# Server.UrlEncode(hdEndTime.Value) %>&amp;HandleType=<%# hdHandleType.Value %>">下级明细</a>
                            <a href="MemberProfitDetail.aspx?苘苀苁医苆=<%# Eval("ProxyID") %>&amp;荡荢花茽荤茿=<%# Eval("ProxyLevel") %>&amp;茾茻茹茴荸荼荿茲=<%# Server.UrlEncode(hdStartTime.Value) %>&amp;茹芃苉茽苰茴荽荿苒苈=<%# Server.UrlEncode(hdEndTime.Value) %>&amp;茹芀茽茾醲茳茴茳茻=<%# hdHandleType.Value %>">会员明细</a></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</body>
</html>
