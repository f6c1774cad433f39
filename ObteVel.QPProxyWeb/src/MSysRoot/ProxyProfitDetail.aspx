<%@ Page Language="C#" MasterPageFile="~/MSysRoot/main.Master" AutoEventWireup="true" Inherits="ObteVel.QPProxyWeb.MSysRoot.ProxyProfitDetail" Title="下级代理盈利" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <form id="Form1" runat="server">
        <input type="hidden" id="hdStartTime" runat="server" /><input type="hidden" id="hdEndTime" runat="server" />
        <input type="hidden" id="hdSearchPorxyId" runat="server" /><input type="hidden" id="hdSearchPorxyAccount" runat="server" />
        <input type="hidden" id="hdSearchPorxyLevel" runat="server" /><input type="hidden" id="hdHandleType" runat="server" />
        <p id="searchInfo" runat="server"></p>
        <p>分红依据 <span id="spStatWinLost" runat="server"></span>　本级分红 <span id="spRecNextProxy" runat="server"></span>
            　上级所得 <span id="spStatParentProfit" runat="server"></span>　下级分红 <span id="spParentTotalProfitWinLost2" runat="server"></span>
            　本级净得 <span id="spCurrentProfit" runat="server"></span></p>
        <table>
            <tr><th>ID</th><th>账号</th><th>代理输赢</th><th>代理税收</th><th>分红依据</th><th>分红比例</th><th>分红</th><th></th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("ProxyID") %></td><td><%# Eval("account") %></td><td><%# FormatMoney(Eval("ProxyWinScore")) %></td>
                        <td><%# FormatMoney(Eval("ProxyRevenue")) %></td><td><%# FormatMoney(Eval("ProfitScore")) %></td><td><%# Eval("ProfitProportion") %>%</td>
                        <td><%# FormatMoney(Eval("TotalProfit")) %></td>
                        <td><a href="MemberProfitDetail.aspx?ProxyId=<%# Eval("ProxyID") %>&amp;Account=<%# Server.UrlEncode(Eval("account").ToString()) %>&amp;ProxyLevel=<%# Eval("ProxyLevel") %>&amp;dtStartTime=<%# Server.UrlEncode(hdStartTime.Value) %>&amp;dtEndTime=<%# Server.UrlEncode(hdEndTime.Value) %>&amp;HandleType=<%# hdHandleType.Value %>">会员明细</a></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</asp:Content>
