<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.OpRoot.MemberEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>编辑会员</title></head>
<body>
    <form id="form1" runat="server">
        <table>
            <tr><td>会员账号</td><td><input type="text" id="txtUserName" runat="server" readonly="readonly" /></td></tr>
            <tr><td>登录密码</td><td><input type="password" id="txtPassword" runat="server" />（不改请留空）</td></tr>
            <tr><td>银行密码</td><td><input type="password" id="txtBankPassword" runat="server" />（不改请留空）</td></tr>
            <tr><td>真实姓名</td><td><input type="text" id="txtRealName" runat="server" />
                <asp:RequiredFieldValidator ID="rfvRealName" runat="server" ControlToValidate="txtRealName" ErrorMessage="请输入真实姓名" Display="Dynamic" /></td></tr>
            <tr><td>手机</td><td><input type="text" id="txtPhone" runat="server" />
                <asp:RequiredFieldValidator ID="rfvPhone" runat="server" ControlToValidate="txtPhone" ErrorMessage="请输入手机" Display="Dynamic" /></td></tr>
            <tr><td>QQ</td><td><input type="text" id="txtQQ" runat="server" /></td></tr>
            <tr><td>所属代理账号</td><td><input type="text" id="txtBelongsProxyId" runat="server" /></td></tr>
            <tr><td>推荐人</td><td><asp:Literal ID="ltRecommendUserName" runat="server" /></td></tr>
            <tr><td>余额</td><td><asp:Literal ID="ltScore" runat="server" /></td></tr>
            <tr><td>上分</td><td><asp:Literal ID="ltUpScore" runat="server" /></td></tr>
            <tr><td>下分</td><td><asp:Literal ID="ltDownScore" runat="server" /></td></tr>
            <tr><td>税收</td><td><asp:Literal ID="ltTax" runat="server" /></td></tr>
            <tr><td>输赢</td><td><asp:Literal ID="ltTotalWin" runat="server" /></td></tr>
            <tr><td>状态</td><td><asp:Literal ID="ltUserStatus" runat="server" /></td></tr>
            <tr><td>注册时间</td><td><asp:Literal ID="ltRegisterDate" runat="server" /></td></tr>
            <tr><td></td><td><asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" /></td></tr>
        </table>
    </form>
</body>
</html>
