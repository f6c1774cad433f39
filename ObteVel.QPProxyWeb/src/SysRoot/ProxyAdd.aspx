<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.ProxyAdd" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>添加下级代理</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>代理账号：<input type="text" id="txtUserName" runat="server" />
            <asp:RequiredFieldValidator ID="rfvUserName" runat="server" ControlToValidate="txtUserName" ErrorMessage="请输入代理账号" Display="Dynamic" />
            <asp:RegularExpressionValidator ID="revUserName" runat="server" ControlToValidate="txtUserName" ValidationExpression="^[A-Za-z0-9_]{4,20}$" ErrorMessage="账号为4-20位字母、数字或下划线" Display="Dynamic" /></p>
        <p>登录密码：<input type="text" id="txtPassword" runat="server" />
            <asp:RequiredFieldValidator ID="rfvPassword" runat="server" ControlToValidate="txtPassword" ErrorMessage="请输入登录密码" Display="Dynamic" /></p>
        <p>姓名：<input type="text" id="txtRealName" runat="server" />
            <asp:RequiredFieldValidator ID="rfvRealName" runat="server" ControlToValidate="txtRealName" ErrorMessage="请输入姓名" Display="Dynamic" /></p>
        <p>电话：<input type="text" id="txtPhone" runat="server" />
            <asp:RequiredFieldValidator ID="rfvPhone" runat="server" ControlToValidate="txtPhone" ErrorMessage="请输入电话" Display="Dynamic" /></p>
        <p>QQ：<input type="text" id="txtQQ" runat="server" /></p>
        <p>分红比例：<input type="text" id="txtAssignProportion" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtAssignProportion" ValidationExpression="^\d{1,3}$" Display="Dynamic" /></p>
        <p><asp:CheckBox ID="cbAuthority" runat="server" Text="授权" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="添加" OnClick="btnSubmit_Click" /></p>
    </form>
</body>
</html>
