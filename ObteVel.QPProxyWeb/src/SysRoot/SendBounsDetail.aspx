<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.SendBounsDetail" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>分红明细</title></head>
<body>
    <form id="form1" runat="server">
        <p>
            代理编号：<input type="text" id="ProxyIdText" runat="server" />
            时间：<input type="text" id="txtStartTime" runat="server" /> 至 <input type="text" id="txtEndTime" runat="server" />
            <input type="checkbox" id="isSummaryChecked" runat="server" />按代理汇总
            <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
            <input type="hidden" id="hdOrderByField" runat="server" />
            <input type="hidden" id="hdOrderByType" runat="server" />
        </p>
        <table border="1">
            <asp:Repeater ID="reptDataPager" runat="server">
                <HeaderTemplate><tr><th>代理编号</th><th>账号</th><th>结算时段</th><th>输赢与税收</th><th>分红比例</th><th>红利</th><th>发放前余额</th><th>发放时间</th></tr></HeaderTemplate>
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("ProxyID") %></td>
                        <td><%# Eval("account") %></td>
                        <td><%# Eval("StartTime", "{0:yyyy-MM-dd HH:mm:ss}") %> ~ <%# Eval("EndTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td>
                        <td><%# FormatMoney(Eval("WinLost")) %></td>
                        <td><%# Eval("ProfitProportion") %>%</td>
                        <td><%# FormatMoney(Eval("BonusScore")) %></td>
                        <td><%# FormatMoney(Eval("SrcScore")) %></td>
                        <td><%# Eval("CreateTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
            <asp:Repeater ID="Repeater2" runat="server">
                <HeaderTemplate><tr><th>代理编号</th><th>账号</th><th>发放次数</th><th>输赢与税收</th><th>红利合计</th><th>最后发放</th></tr></HeaderTemplate>
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("ProxyID") %></td>
                        <td><%# Eval("account") %></td>
                        <td><%# Eval("BonusCount") %></td>
                        <td><%# FormatMoney(Eval("WinLost")) %></td>
                        <td><%# FormatMoney(Eval("BonusScore")) %></td>
                        <td><%# Eval("LastTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</body>
</html>
