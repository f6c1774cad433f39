<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.shouquan" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>代理授权</title></head>
<body>
    <form id="form1" runat="server">
        <p><asp:Label ID="Label1" runat="server" Text="代理ID或账号：" /><asp:TextBox ID="TextBox1" runat="server" />
            <asp:Button ID="Button1" runat="server" Text="按ID查询" OnClick="Button1_Click" />
            <asp:Button ID="Button5" runat="server" Text="按账号查询" OnClick="Button5_Click" />
            <asp:Label ID="Label7" runat="server" /></p>
        <p><asp:Label ID="Label2" runat="server" Text="控制" /><asp:CheckBox ID="CheckBox1" runat="server" />
            <asp:Label ID="Label3" runat="server" Text="开关1" /><asp:CheckBox ID="CheckBox2" runat="server" />
            <asp:Label ID="Label4" runat="server" Text="开关2" /><asp:CheckBox ID="CheckBox3" runat="server" />
            <asp:Button ID="Button2" runat="server" Text="保存控制与开关" OnClick="Button2_Click" /></p>
        <p><asp:Label ID="Label5" runat="server" Text="授权" /><asp:CheckBox ID="CheckBox4" runat="server" />
            <asp:Button ID="Button4" runat="server" Text="保存授权" OnClick="Button4_Click" /></p>
        <p><asp:Label ID="Label6" runat="server" Text="冻结" /><asp:CheckBox ID="CheckBox5" runat="server" />
            <asp:Button ID="Button3" runat="server" Text="保存冻结" OnClick="Button3_Click" /></p>
    </form>
</body>
</html>
