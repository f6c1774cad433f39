<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.ProxyManage" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>代理管理</title>
    <script type="text/javascript">
        function freezeProxy(uid, op) {
            var x = new XMLHttpRequest();
            x.open("GET", "/ProxyHandler/Proxy.ashx?action=freezeproxy&uid=" + uid + "&op=" + op, false);
            x.send();
            alert(x.responseText == 'success' ? '操作成功！' : '操作失败！');
            window.location.href = window.location.href;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <span id="addBtn" runat="server"><a href="ProxyAdd.aspx">添加下级代理</a></span>
        <p>
            上级代理：<asp:DropDownList ID="ddlParentProxyQueryType" runat="server">
                <asp:ListItem Value="0">代理编号</asp:ListItem>
                <asp:ListItem Value="1">代理账号</asp:ListItem>
            </asp:DropDownList>
            <input type="text" id="txtParentProxyId" runat="server" />
            代理：<asp:DropDownList ID="ddlProxyQueryType" runat="server">
                <asp:ListItem Value="0">代理编号</asp:ListItem>
                <asp:ListItem Value="1">代理账号</asp:ListItem>
            </asp:DropDownList>
            <input type="text" id="txtProxyId" runat="server" />
            状态：<asp:DropDownList ID="ddlLockType" runat="server">
                <asp:ListItem Value="-1">全部</asp:ListItem>
                <asp:ListItem Value="0">正常</asp:ListItem>
                <asp:ListItem Value="1">冻结</asp:ListItem>
            </asp:DropDownList>
            <input type="checkbox" id="isStat" runat="server" />统计
            <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
            <input type="hidden" id="hdOrderByField" runat="server" />
            <input type="hidden" id="hdOrderByType" runat="server" />
        </p>
        <table border="1">
            <tr>
                <th><a href="?orderbyfield=ProxyID&amp;orderbytype=1">编号</a></th>
                <th><a href="?orderbyfield=account&amp;orderbytype=1">账号</a></th>
                <th>姓名</th>
                <th>级别</th>
                <th>上级代理</th>
                <th><a href="?orderbyfield=score&amp;orderbytype=0">余额</a></th>
                <th><a href="?orderbyfield=Members&amp;orderbytype=0">会员数</a></th>
                <th>活跃会员</th>
                <th>分红比例</th>
                <th>状态</th>
                <th><a href="?orderbyfield=registerDate&amp;orderbytype=0">注册时间</a></th>
                <th>操作</th>
            </tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("ProxyID") %></td>
                        <td><%# Eval("account") %></td>
                        <td><%# Eval("name") %></td>
                        <td><%# ObteVel.ProxyWeb.Public.SystemSetHelper.GetProxyLevelName(Convert.ToInt32(Eval("ProxyLevel"))) %></td>
                        <td><%# Eval("BelongsAgentName") %></td>
                        <td><%# FormatMoney(Eval("score")) %></td>
                        <td><%# Eval("Members") %></td>
                        <td><%# Eval("ActiveMembers") %></td>
                        <td><%# Eval("assignProportion") %></td>
                        <td><%# (bool)Eval("freezeState") ? "冻结" : "正常" %></td>
                        <td><%# Eval("registerDate") %></td>
                        <td><asp:PlaceHolder runat="server" Visible='<%# (int)Eval("ProxyID") != Proxy.ProxyID %>'>
                            <a href="ProxyEdit.aspx?pid=<%# Eval("ProxyID") %>">编辑</a>
                            <a href="ProxyUpScore.aspx?pid=<%# Eval("ProxyID") %>">上下分</a>
                            <a href="javascript:freezeProxy(<%# Eval("ProxyID") %>, <%# (bool)Eval("freezeState") ? 1 : 0 %>)"><%# (bool)Eval("freezeState") ? "解冻" : "冻结" %></a>
                        </asp:PlaceHolder></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
            <tr id="statTr" runat="server">
                <td colspan="5">合计</td>
                <td>余额：<span id="totalScoreSpan" runat="server"></span></td>
                <td colspan="6">会员数：<span id="totalMembersSpan" runat="server"></span></td>
            </tr>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</body>
</html>
