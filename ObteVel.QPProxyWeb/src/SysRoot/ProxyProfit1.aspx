<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.QPProxyWeb.SysRoot.ProxyProfit1" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>代理盈利</title></head>
<body>
    <form id="form1" runat="server">
        <p>
            时间：<input type="text" id="txtBeginTime" runat="server" /> 至 <input type="text" id="txtEndTime" runat="server" />
            <asp:DropDownList ID="ddlQueryType" runat="server">
                <asp:ListItem Value="0">代理编号</asp:ListItem>
                <asp:ListItem Value="1">代理账号</asp:ListItem>
            </asp:DropDownList>
            <input type="text" id="txtKeyword" runat="server" />
            分红依据：<asp:DropDownList ID="ddlHandleType" runat="server">
                <asp:ListItem Value="0">输赢</asp:ListItem>
                <asp:ListItem Value="1">税收</asp:ListItem>
                <asp:ListItem Value="-1">输赢加税收</asp:ListItem>
            </asp:DropDownList>
            <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
        </p>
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
                        <td><a href="ProxyProfitDetail.aspx?ProxyId=<%# Eval("ProxyID") %>&amp;ProxyAccount=<%# Eval("account") %>&amp;ProxyLevel=<%# Eval("ProxyLevel") %>&amp;StartTime=<%# Server.UrlEncode(txtBeginTime.Value) %>&amp;EndTime=<%# Server.UrlEncode(txtEndTime.Value) %>&amp;HandleType=<%# ddlHandleType.SelectedValue %>">下级明细</a></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</body>
</html>
