<%@ Page Language="C#" MasterPageFile="~/MSysRoot/main.Master" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.MSysRoot.PayOrder" Title="充值提现" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <form id="Form1" runat="server">
        <p><input type="hidden" id="hiddenQueryType" runat="server" value="0" />
            <a href="#" onclick="document.getElementById('<%= hiddenQueryType.ClientID %>').value='0';document.getElementById('<%= btnQuery.ClientID %>').click();return false;">未处理</a>
            <a href="#" onclick="document.getElementById('<%= hiddenQueryType.ClientID %>').value='1';document.getElementById('<%= btnQuery.ClientID %>').click();return false;">已完成</a>
            <a href="#" onclick="document.getElementById('<%= hiddenQueryType.ClientID %>').value='-1';document.getElementById('<%= btnQuery.ClientID %>').click();return false;">已取消</a>
            <asp:Button ID="btnQuery" runat="server" Text="刷新" OnClick="rblOrderStatus_SelectedIndexChanged" /></p>
        <h4 id="searchText" runat="server">未处理订单</h4>
        <table>
            <tr><th>订单号</th><th>会员</th><th>类型</th><th>金币</th><th>金额</th><th>状态</th><th>时间</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("OrderNo") %></td><td><%# Eval("UserName") %></td><td><%# Eval("OrderType").ToString() == "200" ? "充值" : "提现" %></td>
                        <td><%# FormatMoney(Eval("GameAmount")) %></td><td><%# Eval("PayAmount") %></td><td><%# GetOrderStatus(Eval("OrderStatus").ToString()) %></td>
                        <td><%# Eval("OrderTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</asp:Content>
