<%@ Page Language="C#" MasterPageFile="~/MSysRoot/main.Master" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.MSysRoot.ProxyManage" Title="下级代理" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <form id="Form1" runat="server">
        <p><a href="ProxyAdd.aspx">添加代理</a> <a href="ProxyUpDownScore.aspx">代理上下分</a> <a href="ProxyProfit.aspx">盈利统计</a></p>
        <table>
            <tr><th>ID</th><th>账号</th><th>级别</th><th>上级</th><th>余额</th><th>会员数</th><th>状态</th><th></th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("ProxyID") %></td><td><%# Eval("account") %></td><td><%# Eval("ProxyLevel") %></td><td><%# Eval("BelongsAgentName") %></td>
                        <td><%# FormatMoney(Eval("score")) %></td><td><%# Eval("Members") %></td><td><%# (bool)Eval("freezeState") ? "冻结" : "正常" %></td>
                        <td><a href="ProxyUpDownScore.aspx?pid=<%# Eval("ProxyID") %>">上下分</a></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</asp:Content>
