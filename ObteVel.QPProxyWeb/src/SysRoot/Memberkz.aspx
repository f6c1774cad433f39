<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.Memberkz" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>会员控制</title></head>
<body>
    <form id="form1" runat="server">
        <asp:TextBox ID="TextBox1" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="确定" />
    </form>
</body>
</html>
