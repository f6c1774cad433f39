<%@ Page Language="C#" MasterPageFile="~/MSysRoot/main.Master" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.MSysRoot.MarqueeManager" Title="发送广告" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <form id="Form1" runat="server">
        <h3>发送大厅滚动广告</h3>
        <p>每次价格：<span id="txtSendPrice" runat="server"></span></p>
        <p>发送次数：<input type="text" id="txtSendCounts" runat="server" /></p>
        <p>消息内容（1-56字）：<input type="text" id="txtContent" runat="server" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="发送" OnClick="btnSubmit_Click" /></p>
    </form>
</asp:Content>
