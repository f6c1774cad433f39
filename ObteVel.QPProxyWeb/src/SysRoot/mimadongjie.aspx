<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.mimadongjie" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>密码冻结</title></head>
<body>
    <form id="form1" runat="server">
        <p>代理ID：<asp:TextBox ID="TextBox1" runat="server" /></p>
        <p>新密码：<asp:TextBox ID="TextBox2" runat="server" /></p>
        <p><asp:Button ID="Button1" runat="server" Text="修改密码" OnClick="Button1_Click" />
            <asp:Button ID="Button2" runat="server" Text="冻结密码" OnClick="Button2_Click" /></p>
    </form>
</body>
</html>
