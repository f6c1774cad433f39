<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.ProxyUpScore" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>代理上下分</title>
    <script type="text/javascript">
        function checkBankPassword() {
            var x = new XMLHttpRequest();
            x.open("GET", "/ProxyHandler/Proxy.ashx?action=checkOpPass&op=" + encodeURIComponent(document.getElementById("BankPassword").value), false);
            x.send();
            if (x.responseText != "1") {
                alert('银行密码错误！');
                return false;
            }
            return true;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <p>我的编号：<asp:Literal ID="ltProxyID1" runat="server" />
            余额：<asp:Literal ID="ltGoldCoin1" runat="server" />
            累计上分：<asp:Literal ID="ltUpScore1" runat="server" />
            累计下分：<asp:Literal ID="ltDownScore1" runat="server" /></p>
        <p><asp:DropDownList ID="ddlValidateType" runat="server">
                <asp:ListItem Value="0">代理编号</asp:ListItem>
                <asp:ListItem Value="1">代理账号</asp:ListItem>
            </asp:DropDownList>
            <input type="text" id="txtProxyId" runat="server" />
            <asp:Button ID="btnValidateProxy" runat="server" Text="验证" OnClick="btnValidateProxy_Click" /></p>
        <ul>
            <li id="liProxyValidate" runat="server" visible="false">
                账号：<asp:Literal ID="lttProxyAccount" runat="server" />
                上级代理：<asp:Literal ID="ltProxyBelongsProxy" runat="server" />
                余额：<asp:Literal ID="ltProxyScore" runat="server" />
                状态：<asp:Literal ID="ltProxyStatus" runat="server" />
            </li>
        </ul>
        <p>金币（元）：<input type="text" id="txtProxyOperateNumber" runat="server" />
            <input type="hidden" id="hdChangeScale" runat="server" />
            银行密码：<input type="password" id="BankPassword" runat="server" /></p>
        <p><asp:Button ID="btnProxyUpScore" runat="server" Text="上分" OnClick="btnProxyUpScore_Click" OnClientClick="return checkBankPassword();" Visible="false" />
            <asp:Button ID="btnProxyDownScore" runat="server" Text="下分" OnClick="btnProxyDownScore_Click" OnClientClick="return checkBankPassword();" Visible="false" /></p>
    </form>
</body>
</html>
