<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.OpRoot.top" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>操作员后台</title></head>
<body>
    <h3>操作员后台：<%= Proxy.Account %>（代理 <%= Proxy.account %>）</h3>
    <a href="../OpLoginOut.aspx" target="_top">退出</a>
</body>
</html>
