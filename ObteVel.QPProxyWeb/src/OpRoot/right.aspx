<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.OpRoot.right" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>首页</title></head>
<body>
    <h3>欢迎使用操作员后台</h3>
</body>
</html>
