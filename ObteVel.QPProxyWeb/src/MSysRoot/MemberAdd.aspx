<%@ Page Language="C#" MasterPageFile="~/MSysRoot/main.Master" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.MSysRoot.MemberAdd" Title="添加会员" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <form id="Form1" runat="server">
        <h3>添加会员</h3>
        <p>账号（6-10位）：<input type="text" id="txtUserName" runat="server" /></p>
        <p>密码（5-20位）：<input type="text" id="txtPassword" runat="server" /></p>
        <p>性别：<input type="radio" id="sexman" name="sex" runat="server" />男 <input type="radio" id="sexwoman" name="sex" runat="server" />女</p>
        <p><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" /></p>
    </form>
</asp:Content>
