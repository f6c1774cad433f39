<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.PayOrders" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>充值提现订单</title></head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hdOrderByField" runat="server" /><input type="hidden" id="hdOrderByType" runat="server" />
        <h3>充值提现订单</h3>
        <p>类型：<asp:DropDownList ID="drpOrderType" runat="server">
                <asp:ListItem Value="0" Text="全部" />
                <asp:ListItem Value="200" Text="充值" />
                <asp:ListItem Value="201" Text="提现" />
            </asp:DropDownList>
            类别：<asp:DropDownList ID="drpOrderCategory" runat="server">
                <asp:ListItem Value="0" Text="全部" />
                <asp:ListItem Value="100" Text="后台操作" />
                <asp:ListItem Value="101" Text="实卡充值" />
                <asp:ListItem Value="102" Text="第三方支付" />
            </asp:DropDownList>
            时间：<input type="text" id="txtBeginTime" runat="server" /> 至 <input type="text" id="txtEndTime" runat="server" /></p>
        <p><asp:DropDownList ID="ddlQueryType" runat="server">
                <asp:ListItem Value="0" Text="会员ID" />
                <asp:ListItem Value="1" Text="会员帐号" />
            </asp:DropDownList>
            <input type="text" id="txtKeyword" runat="server" />
            处理人：<input type="text" id="txtHandlerUserAccount" runat="server" />
            <label><input type="checkbox" id="isStat" runat="server" />统计</label>
            <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" /></p>
        <div id="statDiv" runat="server">
            上分合计：<span id="totalUpScoreSpan" runat="server"></span>（<span id="totalUpScoreSpanRMB" runat="server"></span>元）
            下分合计：<span id="totalDownScoreSpan" runat="server"></span>（<span id="totalDownScoreSpanRMB" runat="server"></span>元）
        </div>
        <table>
            <tr><th>订单ID</th><th>订单号</th><th>会员</th><th>类型</th><th>类别</th><th>金额（元）</th><th>金币</th><th>提交时间</th>
                <th>状态</th><th>处理人</th><th>处理时间</th><th>备注</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr class="item"><td><%# Eval("OrderId") %></td><td><%# Eval("OrderNo") %></td><td><%# Eval("UserName") %>(<%# Eval("UserId") %>)</td>
                        <td><%# Eval("OrderType").ToString() == "201" ? "提现" : "充值" %></td><td><%# GetOrderCategory(Eval("orderCategory").ToString()) %></td>
                        <td><%# FormatMoney(Eval("PayAmount")) %></td><td><%# FormatMoney(Eval("GameAmount")) %></td>
                        <td><%# Eval("OrderTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td><td><%# GetOrderStatus(Eval("OrderStatus").ToString()) %></td>
                        <td><%# Eval("HandlerUserAccount") %></td><td><%# Eval("HandleTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td>
                        <td><%# Eval("submitRemark") %> <%# Eval("CancelRemark") %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</body>
</html>
