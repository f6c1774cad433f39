<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.QPProxyWeb.Main" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>代理商后台</title></head>
<body>
    <h3>代理商后台</h3>
    <ul>
        <li><a href="Login.aspx">代理商登录</a></li>
        <li><a href="OpLogin.aspx">操作员登录</a></li>
        <li><a href="MLogin.aspx">手机版登录</a></li>
    </ul>
</body>
</html>
