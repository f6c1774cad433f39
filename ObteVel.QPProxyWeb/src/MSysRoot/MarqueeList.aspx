<%@ Page Language="C#" MasterPageFile="~/MSysRoot/main.Master" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.MSysRoot.MarqueeList" Title="广告记录" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <form id="Form1" runat="server">
        <h3>已发送的广告</h3>
        <table>
            <tr><th>时间</th><th>内容</th><th>次数</th><th>单价</th><th>扣除分数</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("createtime", "{0:yyyy-MM-dd HH:mm:ss}") %></td><td><%# Eval("Content") %></td><td><%# Eval("SendCounts") %></td>
                        <td><%# FormatMoney(Eval("Price")) %></td><td><%# FormatMoney(Eval("TotalPrice")) %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</asp:Content>
