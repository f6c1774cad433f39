<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.OpRoot.ModifyPassword" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>修改密码</title></head>
<body>
    <form id="form1" runat="server">
        <h3>修改登录密码</h3>
        <p>旧密码：<input type="password" id="txtOldPassword" runat="server" />
            <asp:RequiredFieldValidator ID="rfvUserName" runat="server" ControlToValidate="txtOldPassword" ErrorMessage="请输入旧密码" Display="Dynamic" ValidationGroup="pwd" /></p>
        <p>新密码：<input type="password" id="txtPassword" runat="server" />
            <asp:RequiredFieldValidator ID="rfvPassword" runat="server" ControlToValidate="txtPassword" ErrorMessage="请输入新密码" Display="Dynamic" ValidationGroup="pwd" /></p>
        <p>确认新密码：<input type="password" id="txtConfirmPassword" runat="server" />
            <asp:CompareValidator ID="cvNewPassword" runat="server" ControlToValidate="txtConfirmPassword" ControlToCompare="txtPassword" ErrorMessage="两次输入的密码不一致" Display="Dynamic" ValidationGroup="pwd" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="修改登录密码" OnClick="btnSubmit_Click" ValidationGroup="pwd" /></p>
        <h3>修改银行密码</h3>
        <p>旧银行密码：<input type="password" id="txtBOldPassword" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtBOldPassword" ErrorMessage="请输入旧银行密码" Display="Dynamic" ValidationGroup="bank" /></p>
        <p>新银行密码：<input type="password" id="txtBPassword" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtBPassword" ErrorMessage="请输入新银行密码" Display="Dynamic" ValidationGroup="bank" /></p>
        <p>确认新银行密码：<input type="password" id="txtBConfirmPassword" runat="server" />
            <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="txtBConfirmPassword" ControlToCompare="txtBPassword" ErrorMessage="两次输入的密码不一致" Display="Dynamic" ValidationGroup="bank" /></p>
        <p><asp:Button ID="btnBSubmit" runat="server" Text="修改银行密码" OnClick="btnBSubmit_Click" ValidationGroup="bank" /></p>
    </form>
</body>
</html>
