<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.ProxyOperatorManage" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>操作员管理</title></head>
<body>
    <form id="form1" runat="server">
        <p><a href="ProxyOperatorAdd.aspx">添加操作员</a></p>
        <table>
            <tr><th>ID</th><th>账号</th><th>QQ</th><th>电话</th><th>限额</th><th>启用</th><th>注册时间</th><th>操作</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("OperatorId") %></td>
                        <td><%# Eval("Account") %></td>
                        <td><%# Eval("QQ") %></td>
                        <td><%# Eval("WeChat") %></td>
                        <td><%# Eval("QuotaScore") %></td>
                        <td><%# (bool)Eval("IsEnabled") ? "启用" : "禁用" %></td>
                        <td><%# Eval("RegDate", "{0:yyyy-MM-dd HH:mm:ss}") %></td>
                        <td><a href="ProxyOperatorEdit.aspx?oid=<%# Eval("OperatorId") %>">编辑</a></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
    </form>
</body>
</html>
