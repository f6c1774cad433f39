<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.SendBonus" %>
<!DOCTYPE html>
<html>
<head><title>发放红利</title></head>
<body>
    <form id="form1" runat="server">
        <p>发放红利</p>
    </form>
</body>
</html>
