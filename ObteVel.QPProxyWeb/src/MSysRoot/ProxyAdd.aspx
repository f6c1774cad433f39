<%@ Page Language="C#" MasterPageFile="~/MSysRoot/main.Master" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.MSysRoot.ProxyAdd" Title="添加代理" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <form id="Form1" runat="server">
        <h3>添加下级代理</h3>
        <p>账号（6-10位）：<input type="text" id="txtUserName" runat="server" /></p>
        <p>密码（5-20位）：<input type="text" id="txtPassword" runat="server" /></p>
        <p>分红比例（%）：<input type="text" id="txtAssignProportion" runat="server" /></p>
        <p>开下级代理权限：<input type="radio" id="YAuthority" name="authority" runat="server" />有 <input type="radio" id="NAuthority" name="authority" runat="server" />无</p>
        <p><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" /></p>
    </form>
</asp:Content>
