<%@ Page Language="C#" MasterPageFile="~/MSysRoot/main.Master" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.MSysRoot.Index" Title="首页" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>公告：<asp:Literal ID="ltNotice" runat="server" />
    <p>推广链接：<input type="text" id="txtShareLink" runat="server" readonly="readonly" /></p>
    <p><img id="minImg" runat="server" alt="推广二维码" /> <img id="bigImg" runat="server" alt="推广二维码" /></p>
    <table>
        <tr><td>会员数</td><td><asp:Literal ID="ltMemberCount" runat="server" /></td>
            <td>活跃会员</td><td><asp:Literal ID="ltActiveMemberCount" runat="server" /></td></tr>
        <tr><td>在线会员</td><td><asp:Literal ID="ltOnlineMembers" runat="server" /></td>
            <td>会员总水位</td><td><asp:Literal ID="ltMemberTotalTax" runat="server" /></td></tr>
        <tr><td>个人盈利</td><td><asp:Literal ID="ltMyProfit" runat="server" /></td>
            <td>代理数</td><td><asp:Literal ID="ltProxyCount" runat="server" /></td></tr>
        <tr><td>代理余额</td><td><asp:Literal ID="ltProxyTotalScore" runat="server" /></td>
            <td>代理总水位</td><td><asp:Literal ID="ltProxyTotalTax" runat="server" /></td></tr>
        <tr><td>代理总盈利</td><td><asp:Literal ID="ltSendBouns" runat="server" /></td><td></td><td></td></tr>
    </table>
    <p>排行日期：<input type="text" id="txtRankDay" runat="server" />
        <input type="button" value="查询" onclick="location.href='Index.aspx?rankday='+document.getElementById('<%= txtRankDay.ClientID %>').value" /></p>
    <h4 id="WinRankingTitle" runat="server"></h4>
    <table>
        <tr><th>会员ID</th><th>账号</th><th>赢分</th></tr>
        <asp:Repeater ID="reptWinRank" runat="server">
            <ItemTemplate><tr><td><%# Eval("UserID") %></td><td><%# Eval("UserName") %></td><td><%# FormatMoney(Eval("nvalue")) %></td></tr></ItemTemplate>
        </asp:Repeater>
        <tr><td colspan="2">合计</td><td><span id="totalWinText" runat="server"></span></td></tr>
    </table>
    <h4 id="LostRankingTitle" runat="server"></h4>
    <table>
        <tr><th>会员ID</th><th>账号</th><th>输分</th></tr>
        <asp:Repeater ID="reptLoseRank" runat="server">
            <ItemTemplate><tr><td><%# Eval("UserID") %></td><td><%# Eval("UserName") %></td><td><%# FormatMoney(Eval("nvalue")) %></td></tr></ItemTemplate>
        </asp:Repeater>
        <tr><td colspan="2">合计</td><td><span id="totalLostText" runat="server"></span></td></tr>
    </table>
</asp:Content>
