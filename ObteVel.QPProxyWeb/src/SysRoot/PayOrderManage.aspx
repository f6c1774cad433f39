<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.PayOrderManage" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>订单处理</title></head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hdOrderByField" runat="server" /><input type="hidden" id="hdOrderByType" runat="server" />
        <h3>订单处理</h3>
        <asp:RadioButtonList ID="rblOrderStatus" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rblOrderStatus_SelectedIndexChanged">
            <asp:ListItem Value="0" Text="待处理" />
            <asp:ListItem Value="1" Text="完成" />
            <asp:ListItem Value="-1" Text="取消订单" />
        </asp:RadioButtonList>
        <table>
            <tr><th>订单ID</th><th>订单号</th><th>会员</th><th>所属代理</th><th>类型</th><th>金额（元）</th><th>金币</th><th>提交时间</th>
                <th>状态</th><th>处理人</th><th>备注</th><th>操作</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr class="item"><td><%# Eval("OrderId") %></td><td><%# Eval("OrderNo") %></td><td><%# Eval("UserName") %>(<%# Eval("UserId") %>)</td>
                        <td><%# GetBelongName((int)Eval("UserId")) %></td><td><%# Eval("OrderType").ToString() == "201" ? "提现" : "充值" %></td>
                        <td><%# FormatMoney(Eval("PayAmount")) %></td><td><%# FormatMoney(Eval("GameAmount")) %></td>
                        <td><%# Eval("OrderTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td><td><%# GetOrderStatus(Eval("OrderStatus").ToString()) %></td>
                        <td><%# Eval("HandlerUserAccount") %></td><td><%# Eval("submitRemark") %> <%# Eval("CancelRemark") %></td>
                        <td><%# Eval("OrderStatus").ToString() == "0" ? "<a href=\"javascript:orderMgr(" + Eval("OrderId") + ")\">完成</a> <a href=\"javascript:orderCancel(" + Eval("OrderId") + ")\">取消</a>" : "" %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
    <script>
        var handler = '/ProxyHandler/Member.ashx', messages = { '0': '操作成功', '-1': '银行密码错误', '1': '订单已处理', '2': '代理分数不足', '3': '订单不存在' };
        function orderPost(data) {
            var x = new XMLHttpRequest();
            x.open('POST', handler, false);
            x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            x.send(data);
            window.alert(messages[x.responseText] || x.responseText);
            location.reload();
        }
        function orderMgr(id) { var p = prompt('银行密码'); if (p) orderPost('action=ordermgr&orderid=' + id + '&bankpass=' + encodeURIComponent(p)); }
        function orderCancel(id) { var r = prompt('取消原因'); if (r != null) orderPost('action=ordercancel&orderid=' + id + '&remark=' + encodeURIComponent(r)); }
    </script>
</body>
</html>
