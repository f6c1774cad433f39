<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.ProxyOperatorAdd" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>添加操作员</title></head>
<body>
    <form id="form1" runat="server">
        <p>账号：<input type="text" id="txtUserName" runat="server" />
            <asp:RequiredFieldValidator ID="rfvUserName" runat="server" ControlToValidate="txtUserName" ErrorMessage="请输入账号" Display="Dynamic" />
            <asp:RegularExpressionValidator ID="revUserName" runat="server" ControlToValidate="txtUserName" ValidationExpression="^\w{3,20}$" ErrorMessage="账号为3-20位字母、数字或下划线" Display="Dynamic" /></p>
        <p>登录密码：<input type="password" id="txtPassword" runat="server" />
            <asp:RequiredFieldValidator ID="rfvPassword" runat="server" ControlToValidate="txtPassword" ErrorMessage="请输入登录密码" Display="Dynamic" /></p>
        <p>操作密码：<input type="password" id="txtOperatePassword" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtOperatePassword" ErrorMessage="请输入操作密码" Display="Dynamic" /></p>
        <p>上下分限额：<input type="text" id="txtQuotaScore" runat="server" value="0" /></p>
        <p>电话：<input type="text" id="txtPhone" runat="server" /></p>
        <p>QQ：<input type="text" id="txtQQ" runat="server" /></p>
        <p><asp:CheckBox ID="cbIsEnabled" runat="server" Text="启用" Checked="true" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="添加" OnClick="btnSubmit_Click" /></p>
    </form>
</body>
</html>
