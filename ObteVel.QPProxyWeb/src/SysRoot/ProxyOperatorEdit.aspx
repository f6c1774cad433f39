<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.ProxyOperatorEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>编辑操作员</title></head>
<body>
    <form id="form1" runat="server">
        <p>账号：<input type="text" id="txtUserName" runat="server" readonly="readonly" /></p>
        <p>登录密码：<input type="password" id="txtPassword" runat="server" />（不修改请留空）</p>
        <p>操作密码：<input type="password" id="txtPassword0" runat="server" />（不修改请留空）</p>
        <p>上下分限额：<input type="text" id="txtQuotaScore" runat="server" /></p>
        <p>电话：<input type="text" id="txtPhone" runat="server" /></p>
        <p>QQ：<input type="text" id="txtQQ" runat="server" /></p>
        <p><asp:CheckBox ID="cbIsEnabled" runat="server" Text="启用" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" /></p>
    </form>
</body>
</html>
