<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.MemberScoreList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>会员上下分记录</title></head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hdop" runat="server" /><input type="hidden" id="hduid" runat="server" /><input type="hidden" id="hduname" runat="server" />
        <input type="hidden" id="hdOrderByField" runat="server" /><input type="hidden" id="hdOrderByType" runat="server" />
        <h3>会员 <%= hduid.Value %> 的<%= hdop.Value == "0" ? "下分" : "上分" %>记录</h3>
        <p><a href="?uid=<%= hduid.Value %>&amp;op=1">上分记录</a> <a href="?uid=<%= hduid.Value %>&amp;op=0">下分记录</a></p>
        <table>
            <tr><th>流水号</th><th>代理</th><th>会员</th><th>操作前分数</th>
                <th><a href="?uid=<%= hduid.Value %>&amp;op=<%= hdop.Value %>&amp;orderbyfield=ChangeScore&amp;orderbytype=0">分数</a></th>
                <th>类型</th><th><a href="?uid=<%= hduid.Value %>&amp;op=<%= hdop.Value %>&amp;orderbyfield=CreateTime&amp;orderbytype=1">时间</a></th><th>IP</th><th>操作人</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr class="item"><td><%# Eval("SerialNumber") %></td><td><%# Eval("ProxyAccount") %></td><td><%# Eval("UserName") %>(<%# Eval("UserID") %>)</td>
                        <td><%# FormatMoney(Eval("SrcScore")) %></td><td><%# FormatMoney(Eval("ChangeScore")) %></td>
                        <td><%# Eval("Operate").ToString() == "0" ? "上分" : "下分" %></td><td><%# Eval("CreateTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td>
                        <td><%# Eval("IP") %></td><td><%# Eval("HandlerUserAccount") %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</body>
</html>
