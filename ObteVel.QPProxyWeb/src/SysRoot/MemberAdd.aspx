<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.MemberAdd" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>添加会员</title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>会员账号</td><td><input type="text" id="txtUserName" runat="server" />
                <asp:RequiredFieldValidator ID="rfvUserName" runat="server" ControlToValidate="txtUserName" ErrorMessage="请输入会员账号" Display="Dynamic" />
                <asp:RegularExpressionValidator ID="revUserName" runat="server" ControlToValidate="txtUserName" ValidationExpression="^\w{6,10}$" ErrorMessage="账号长度6-10位字符" Display="Dynamic" /></td></tr>
            <tr><td>登录密码</td><td><input type="password" id="txtPassword" runat="server" />
                <asp:RequiredFieldValidator ID="rfvPassword" runat="server" ControlToValidate="txtPassword" ErrorMessage="请输入登录密码" Display="Dynamic" /></td></tr>
            <tr><td>真实姓名</td><td><input type="text" id="txtRealName" runat="server" /></td></tr>
            <tr><td>性别</td><td><input type="radio" name="sex" value="1" checked="checked" />男 <input type="radio" name="sex" value="0" />女</td></tr>
            <tr><td>手机</td><td><input type="text" id="txtPhone" runat="server" /></td></tr>
            <tr><td>QQ</td><td><input type="text" id="txtQQ" runat="server" /></td></tr>
            <tr><td></td><td><asp:Button ID="btnSubmit" runat="server" Text="添加" OnClick="btnSubmit_Click" /></td></tr>
        </table>
    </form>
</body>
</html>
