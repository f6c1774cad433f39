<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.QPProxyWeb.OpLogin" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>操作员登录</title>
</head>
<body>
    <form id="form1" runat="server">
        <h3>操作员登录</h3>
        <p>账号：<input type="text" id="txtUserName" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtUserName" ErrorMessage="请输入账号" Display="Dynamic" /></p>
        <p>密码：<input type="password" id="txtUserPassword" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtUserPassword" ErrorMessage="请输入密码" Display="Dynamic" /></p>
        <p><asp:Button ID="btnLogin" runat="server" Text="登录" OnClick="btnLogin_Click" /></p>
    </form>
</body>
</html>
