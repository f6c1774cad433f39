<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.QPProxyWeb.MLogin" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>代理商手机登录</title>
</head>
<body>
    <form id="Form1" runat="server">
        <h3>代理商手机登录</h3>
        <p>账号：<input type="text" id="txtUserName" runat="server" /></p>
        <p>密码：<input type="password" id="txtUserPassword" runat="server" /></p>
        <p><asp:Button ID="btnLogin" runat="server" Text="登录" OnClick="btnLogin_Click" /></p>
    </form>
</body>
</html>
