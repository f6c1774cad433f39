<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.QPProxyWeb.SysRoot.MemberWinLostScore" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>会员输赢统计</title></head>
<body>
    <form id="form1" runat="server">
        <p>
            时间：<input type="text" id="txtBeginTime" runat="server" /> 至 <input type="text" id="txtEndTime" runat="server" />
            <asp:DropDownList ID="ddlQueryType" runat="server">
                <asp:ListItem Value="1">代理编号</asp:ListItem>
                <asp:ListItem Value="0">代理账号</asp:ListItem>
            </asp:DropDownList>
            <input type="text" id="txtKeyword" runat="server" />
            分红依据：<asp:DropDownList ID="ddlHandleType" runat="server">
                <asp:ListItem Value="0">输赢</asp:ListItem>
                <asp:ListItem Value="1">税收</asp:ListItem>
                <asp:ListItem Value="-1">输赢加税收</asp:ListItem>
            </asp:DropDownList>
            <input type="hidden" id="searchTypeHiddent" runat="server" />
            <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
        </p>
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
