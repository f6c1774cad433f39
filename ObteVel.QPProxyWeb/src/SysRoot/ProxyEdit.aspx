<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.ProxyEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>编辑下级代理</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>代理账号：<input type="text" id="txtUserName" runat="server" readonly="readonly" /></p>
        <p>登录密码：<input type="text" id="txtPassword" runat="server" />（不修改请留空）</p>
        <p>姓名：<input type="text" id="txtRealName" runat="server" />
            <asp:RequiredFieldValidator ID="rfvRealName" runat="server" ControlToValidate="txtRealName" ErrorMessage="请输入姓名" Display="Dynamic" /></p>
        <p>电话：<input type="text" id="txtPhone" runat="server" />
            <asp:RequiredFieldValidator ID="rfvPhone" runat="server" ControlToValidate="txtPhone" ErrorMessage="请输入电话" Display="Dynamic" /></p>
        <p>QQ：<input type="text" id="txtQQ" runat="server" /></p>
        <p>分红比例：<input type="text" id="txtAssignProportion" runat="server" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtAssignProportion" ValidationExpression="^\d{1,3}$" Display="Dynamic" /></p>
        <p><asp:CheckBox ID="cbAuthority" runat="server" Text="授权" /></p>
        <p>余额：<asp:Literal ID="ltScore" runat="server" /></p>
        <p>会员数：<asp:Literal ID="ltMemberCount" runat="server" /></p>
        <p>活跃会员：<asp:Literal ID="ltActiveMember" runat="server" /></p>
        <p>上级代理：<asp:Literal ID="ltBelongsProxy" runat="server" /></p>
        <p>注册时间：<asp:Literal ID="ltRegDate" runat="server" /></p>
        <p>状态：<asp:Literal ID="ltUserStatus" runat="server" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" /></p>
    </form>
</body>
</html>
