<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.QPProxyWeb.ErrorPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>出错了</title></head>
<body>
    <form id="form1" runat="server">
        <h3>抱歉，页面出错了</h3>
        <p><a id="backBtn" runat="server" href="~/Login.aspx">返回</a></p>
    </form>
</body>
</html>
