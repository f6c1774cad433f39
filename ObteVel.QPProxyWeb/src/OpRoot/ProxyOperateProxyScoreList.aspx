<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.OpRoot.ProxyOperateProxyScoreList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>代理上下分审计</title></head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hdop" runat="server" />
        <input type="hidden" id="hdproxyId" runat="server" />
        <input type="hidden" id="hdOrderByType" runat="server" />
        <input type="hidden" id="hdOrderByField" runat="server" />
        <h3>代理上下分审计：<%= hdop.Value == "0" ? "上分" : "下分" %></h3>
        <p><a href="?op=0">上分</a> <a href="?op=1">下分</a></p>
        <table>
            <tr><th>流水号</th><th>代理</th><th>下级代理ID</th><th>下级代理账号</th><th>原分数</th>
                <th><a href="?op=<%= hdop.Value %>&amp;orderbyfield=ChangeScore&amp;orderbytype=0">变动分数</a></th><th>类型</th><th>操作人</th><th>IP</th>
                <th><a href="?op=<%= hdop.Value %>&amp;orderbyfield=CreateTime&amp;orderbytype=1">时间</a></th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr class="item">
                        <td><%# Eval("SerialNumber") %></td>
                        <td><%# Eval("ProxyAccount") %></td>
                        <td><%# Eval("Target") %></td>
                        <td><%# Eval("TargetAccount") %></td>
                        <td><%# FormatMoney(Eval("SrcScore")) %></td>
                        <td><%# FormatMoney(Eval("ChangeScore")) %></td>
                        <td><%# Convert.ToInt32(Eval("Calculated")) == 0 ? "上分" : "下分" %></td>
                        <td><%# Eval("HandlerUserAccount") %></td>
                        <td><%# Eval("IP") %></td>
                        <td><%# Eval("CreateTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</body>
</html>
