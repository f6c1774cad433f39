<%@ Page Language="C#" MasterPageFile="~/MSysRoot/main.Master" AutoEventWireup="true" Inherits="ObteVel.QPProxyWeb.MSysRoot.MemberProfitDetail" Title="会员盈利明细" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <form id="Form1" runat="server">
        <input type="hidden" id="hdStartTime" runat="server" /><input type="hidden" id="hdEndTime" runat="server" />
        <input type="hidden" id="hdSearchPorxyId" runat="server" /><input type="hidden" id="hdSearchPorxyAccount" runat="server" />
        <input type="hidden" id="hdSearchPorxyLevel" runat="server" /><input type="hidden" id="hdHandleType" runat="server" />
        <p id="searchInfo" runat="server"></p>
        <p>会员输赢 <span id="spStatWinLost" runat="server"></span>　发给下级的红利 <span id="spRecNextProxy" runat="server"></span>
            　代理分红 <span id="spStatParentProfit" runat="server"></span>　会员税收 <span id="spParentTotalProfitWinLost2" runat="server"></span></p>
        <table>
            <tr><th>会员ID</th><th>账号</th><th>所属代理</th><th>局数</th><th>下注</th><th>输赢</th><th>税收</th><th>分红依据</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("UserID") %></td><td><%# Eval("UserName") %></td><td><%# Eval("ProxyAccount") %></td><td><%# Eval("GameCount") %></td>
                        <td><%# FormatMoney(Eval("BetScore")) %></td><td><%# FormatMoney(Eval("WinScore")) %></td><td><%# FormatMoney(Eval("Revenue")) %></td>
                        <td><%# FormatMoney(Eval("ProfitScore")) %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</asp:Content>
