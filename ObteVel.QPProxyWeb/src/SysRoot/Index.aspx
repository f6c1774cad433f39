<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.QPProxyWeb.SysRoot.Index" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>首页</title></head>
<body>
    <form id="frmDefault" runat="server">
        <p>公告：<asp:Literal ID="ltNotice" runat="server" /></p>
        <p>推广链接：<asp:TextBox ID="txtShareLink" runat="server" ReadOnly="true" Width="500" /></p>
        <table border="1">
            <tr><td>我的余额</td><td><asp:Literal ID="ltScore" runat="server" /></td>
                <td>会员数</td><td><asp:Literal ID="ltMemberCount" runat="server" /></td></tr>
            <tr><td>下级代理数</td><td><asp:Literal ID="ltProxyCount" runat="server" /></td>
                <td>下级代理总分</td><td><asp:Literal ID="ltProxyTotalScore" runat="server" /></td></tr>
            <tr><td>活跃会员（近7日）</td><td><asp:Literal ID="ltActiveMemberCount" runat="server" /></td>
                <td>在线会员</td><td><asp:Literal ID="ltOnlineMembers" runat="server" /></td></tr>
            <tr><td>会员总分</td><td><asp:Literal ID="ltMemberTotalScore" runat="server" /></td>
                <td>会员总输赢</td><td><asp:Literal ID="ltMemberTotalWinScore" runat="server" /></td></tr>
            <tr><td>代理总输赢</td><td><asp:Literal ID="ltProxyTotalWinScore" runat="server" /></td>
                <td>我的分红</td><td><asp:Literal ID="ltTotalProfit" runat="server" /></td></tr>
        </table>
        <p>排行日期：<input type="text" id="txtRankDay" runat="server" />
            <input type="button" value="查询" onclick="location.href='Index.aspx?day='+document.getElementById('txtRankDay').value" /></p>
        <h4 id="WinRankingTitle" runat="server"></h4>
        <table border="1">
            <tr><th>会员ID</th><th>账号</th><th>赢分</th></tr>
            <asp:Repeater ID="reptWinRank" runat="server">
                <ItemTemplate><tr><td><%# Eval("UserID") %></td><td><%# Eval("UserName") %></td><td><%# FormatMoney(Eval("Score")) %></td></tr></ItemTemplate>
            </asp:Repeater>
            <tr><td colspan="2">合计</td><td><span id="totalWinText" runat="server"></span></td></tr>
        </table>
        <h4 id="LostRankingTitle" runat="server"></h4>
        <table border="1">
            <tr><th>会员ID</th><th>账号</th><th>输分</th></tr>
            <asp:Repeater ID="reptLoseRank" runat="server">
                <ItemTemplate><tr><td><%# Eval("UserID") %></td><td><%# Eval("UserName") %></td><td><%# FormatMoney(Eval("Score")) %></td></tr></ItemTemplate>
            </asp:Repeater>
            <tr><td colspan="2">合计</td><td><span id="totalLostText" runat="server"></span></td></tr>
        </table>
    </form>
</body>
</html>
