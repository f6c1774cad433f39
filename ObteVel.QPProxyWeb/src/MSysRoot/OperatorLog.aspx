<%@ Page Language="C#" MasterPageFile="~/MSysRoot/main.Master" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.MSysRoot.OperatorLog" Title="操作日志" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <form id="Form1" runat="server">
        <p>操作类型：<asp:DropDownList ID="ddlQueryType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlQueryType_ServerChange" /></p>
        <table>
            <tr><th>类型</th><th>内容</th><th>对象</th><th>IP</th><th>时间</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("operateType") %></td><td><%# Eval("operateContent") %></td><td><%# Eval("beOperatePerson") %></td>
                        <td><%# Eval("operateIp") %></td><td><%# Eval("operateTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</asp:Content>
