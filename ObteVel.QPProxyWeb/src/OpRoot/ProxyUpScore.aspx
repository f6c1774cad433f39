<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.OpRoot.ProxyUpScore" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>代理上下分</title></head>
<body>
    <form id="form1" runat="server">
        <h3>代理上下分</h3>
        <p>代理编号：<asp:Literal ID="ltProxyID1" runat="server" />　代理余额：<asp:Literal ID="ltGoldCoin1" runat="server" />
            　累计上分：<asp:Literal ID="ltUpScore1" runat="server" />　累计下分：<asp:Literal ID="ltDownScore1" runat="server" />
            　我的额度：<%= FormatMoney(Proxy.QuotaScore) %></p>
        <p><asp:DropDownList ID="ddlValidateType" runat="server">
                <asp:ListItem Value="0">代理编号</asp:ListItem>
                <asp:ListItem Value="1">代理账号</asp:ListItem>
            </asp:DropDownList>
            <input type="text" id="txtProxyId" runat="server" />
            <asp:Button ID="btnValidateProxy" runat="server" Text="验证" OnClick="btnValidateProxy_Click" /></p>
        <ul>
            <li id="liProxyValidate" runat="server" visible="false">
                账号：<asp:Literal ID="lttProxyAccount" runat="server" />　上级代理：<asp:Literal ID="ltProxyBelongsProxy" runat="server" />
                　余额：<asp:Literal ID="ltProxyScore" runat="server" />　状态：<asp:Literal ID="ltProxyStatus" runat="server" />
            </li>
        </ul>
        <p>金币（元）：<input type="text" id="txtProxyOperateNumber" runat="server" />
            <input type="hidden" id="hdChangeScale" runat="server" />
            操作密码：<input type="password" id="BankPassword" runat="server" /></p>
        <p><asp:Button ID="btnProxyUpScore" runat="server" Text="上分" Visible="false" OnClick="btnProxyUpScore_Click" />
            <asp:Button ID="btnProxyDownScore" runat="server" Text="下分" Visible="false" OnClick="btnProxyDownScore_Click" /></p>
    </form>
</body>
</html>
