<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.OpRoot.OperateRecord" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>操作日志</title></head>
<body>
    <form id="form1" runat="server">
        <p>时间：<input type="text" id="txtBeginTime" runat="server" /> 至 <input type="text" id="txtEndTime" runat="server" />
            操作类型：<asp:DropDownList ID="ddlQueryType" runat="server" />
            <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" /></p>
        <table>
            <tr><th>操作类型</th><th>操作内容</th><th>被操作人</th><th>IP</th><th>时间</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr class="item">
                        <td><%# Eval("operateType") %></td>
                        <td><%# Eval("operateContent") %></td>
                        <td><%# Eval("beOperatePerson") %></td>
                        <td><%# Eval("operateIp") %></td>
                        <td><%# Eval("operateTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</body>
</html>
