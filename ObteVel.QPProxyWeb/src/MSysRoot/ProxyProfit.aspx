<%@ Page Language="C#" MasterPageFile="~/MSysRoot/main.Master" AutoEventWireup="true" Inherits="ObteVel.QPProxyWeb.MSysRoot.ProxyProfit" Title="盈利统计" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <form id="Form1" runat="server">
        <h3>盈利统计 <span id="Span2" runat="server"></span></h3>
        <p>时间：<input type="text" id="txtBeginTime" runat="server" /> 至 <input type="text" id="txtEndTime" runat="server" /></p>
        <p>分红依据：<asp:DropDownList ID="ddlHandleType" runat="server">
                <asp:ListItem Value="0">输赢</asp:ListItem>
                <asp:ListItem Value="1">税收</asp:ListItem>
                <asp:ListItem Value="-1">输赢加税收</asp:ListItem>
            </asp:DropDownList>
            <asp:DropDownList ID="ddlQueryType" runat="server">
                <asp:ListItem Value="0">代理ID</asp:ListItem>
                <asp:ListItem Value="1">代理账号</asp:ListItem>
            </asp:DropDownList>
            <input type="text" id="txtKeyword" runat="server" />
            <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" /></p>
        <% if (row != null) { %>
        <table>
            <tr><td>代理</td><td><%= row["account"] %>（ID <%= row["ProxyID"] %>，<%= row["ProxyLevel"] %>级）</td></tr>
            <tr><td>会员输赢</td><td><%= FormatMoney(row["MemberWinScore"]) %></td></tr>
            <tr><td>会员税收</td><td><%= FormatMoney(row["MemberRevenue"]) %></td></tr>
            <tr><td>代理输赢</td><td><%= FormatMoney(row["ProxyWinScore"]) %></td></tr>
            <tr><td>代理税收</td><td><%= FormatMoney(row["ProxyRevenue"]) %></td></tr>
            <tr><td>分红比例</td><td><%= row["ProfitProportion"] %>%</td></tr>
            <tr><td>分红</td><td><%= FormatMoney(row["TotalProfit"]) %></td></tr>
        </table>
        <p><a href="ProxyProfitDetail.aspx?SearchPorxyId=<%= row["ProxyID"] %>&amp;SearchPorxyAccount=<%= Server.UrlEncode(row["account"].ToString()) %>&amp;porxylevel=<%= row["ProxyLevel"] %>&amp;starttime=<%= Server.UrlEncode(txtBeginTime.Value) %>&amp;endtime=<%= Server.UrlEncode(txtEndTime.Value) %>&amp;handleType=<%= ddlHandleType.SelectedValue %>">下级代理明细</a>
            <a href="MemberProfitDetail.aspx?ProxyId=<%= row["ProxyID"] %>&amp;Account=<%= Server.UrlEncode(row["account"].ToString()) %>&amp;ProxyLevel=<%= row["ProxyLevel"] %>&amp;dtStartTime=<%= Server.UrlEncode(txtBeginTime.Value) %>&amp;dtEndTime=<%= Server.UrlEncode(txtEndTime.Value) %>&amp;HandleType=<%= ddlHandleType.SelectedValue %>">会员明细</a>
            <a href="GameRecord.aspx">游戏记录</a></p>
        <% } %>
        <% if (row2 != null) { %>
        <p>分红依据 <%= FormatMoney(row2["StatWinLost"]) %>　本级分红 <%= FormatMoney(row2["ParentTotalProfit2"]) %>
            　上级所得 <%= FormatMoney(row2["StatParentProfit"]) %>　下级分红 <%= FormatMoney(row2["ParentTotalProfitWinLost2"]) %></p>
        <% } %>
    </form>
</asp:Content>
