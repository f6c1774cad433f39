<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.ProxySet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>代理级别设置</title>
    <script type="text/javascript">
        function levelAction(id, button) {
            document.getElementById("idHidden").value = id;
            document.getElementById("nameHidden").value = document.getElementById("levelName" + id).value;
            document.getElementById(button).click();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <table border="1">
            <tr><th>级别</th><th>名称</th><th>操作</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("LevelId") %></td>
                        <td><input type="text" id="levelName<%# Eval("LevelId") %>" value="<%# HttpUtility.HtmlEncode(Eval("proxyLevelName")) %>" /></td>
                        <td><input type="button" value="保存" onclick="levelAction(<%# Eval("LevelId") %>, 'saveBtn')" />
                            <%# Convert.ToInt32(Eval("LevelId")) == maxLevel ? "<input type=\"button\" value=\"删除\" onclick=\"levelAction(" + Eval("LevelId") + ", 'delBtn')\" />" : "" %></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <input type="hidden" id="idHidden" runat="server" />
        <input type="hidden" id="nameHidden" runat="server" />
        <asp:Button ID="saveBtn" runat="server" Text="保存" OnClick="saveBtn_Click" style="display:none" />
        <asp:Button ID="delBtn" runat="server" Text="删除" OnClick="delBtn_Click" style="display:none" />
        <asp:Button ID="addBtn" runat="server" Text="添加级别" OnClick="addBtn_Click" />
    </form>
</body>
</html>
