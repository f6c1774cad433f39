<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.ProxyProfit" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>代理分红</title>
    <script type="text/javascript">
        function pickProxy(id, account, ratio) {
            document.getElementById('hfSubProxyId').value = id;
            document.getElementById('ltSubProxyName').innerHTML = account;
            document.getElementById('ltProfitNumber').innerHTML = ratio + '%';
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <p>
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
            <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
            <input type="hidden" id="hdOrderByField" runat="server" />
            <input type="hidden" id="hdOrderByType" runat="server" />
        </p>
        <table border="1">
            <tr><th>编号</th><th>账号</th><th>姓名</th><th>上级代理</th><th>余额</th><th>分红比例</th><th>操作</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("ProxyID") %></td>
                        <td><%# Eval("account") %></td>
                        <td><%# Eval("name") %></td>
                        <td><%# Eval("BelongsAgentName") %></td>
                        <td><%# FormatMoney(Eval("score")) %></td>
                        <td><%# Eval("assignProportion") %>%</td>
                        <td><a href="ProxyProfitDetail.aspx?ProxyId=<%# Eval("ProxyID") %>&amp;ProxyAccount=<%# Eval("account") %>">盈利明细</a>
                            <a href="SendBounsDetail.aspx?ProxyIdText=<%# Eval("ProxyID") %>">发放记录</a>
                            <asp:PlaceHolder runat="server" Visible='<%# (int)Eval("belongsAgent") == Proxy.ProxyID %>'>
                            <a href="javascript:pickProxy(<%# Eval("ProxyID") %>, '<%# Eval("account") %>', <%# Eval("assignProportion") %>)">选择</a>
                            </asp:PlaceHolder></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
        <p>
            发放红利给：<span id="ltSubProxyName" runat="server"></span> 分红比例：<span id="ltProfitNumber" runat="server"></span>
            <asp:HiddenField ID="hfSubProxyId" runat="server" Value="0" />
            <asp:Button ID="btnSendBonus" runat="server" Text="发放红利" OnClick="btnSendBonus_Click" />
        </p>
    </form>
</body>
</html>
