<%@ Page Language="C#" MasterPageFile="~/MSysRoot/main.Master" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.MSysRoot.ProxyUpDownScore" Title="代理上下分" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <form id="Form1" runat="server">
        <h3>代理上下分</h3>
        <p>代理ID <span id="spProxyId" runat="server"></span>　余额 <span id="spGoldCoin" runat="server"></span>
            　上分合计 <span id="spUpScore" runat="server"></span>　下分合计 <span id="spDownScore" runat="server"></span></p>
        <p><asp:DropDownList ID="ddlValidateType" runat="server">
                <asp:ListItem Value="0" Text="代理ID" />
                <asp:ListItem Value="1" Text="代理账号" />
            </asp:DropDownList>
            <input type="text" id="txtProxyId" runat="server" />
            <asp:Button ID="btnValidateProxy" runat="server" Text="匹配" OnClick="btnValidateProxy_Click" /></p>
        <ul><li id="liProxyValidate" runat="server" visible="false">账号 <asp:Literal ID="lttProxyAccount" runat="server" />
            　上级 <asp:Literal ID="ltProxyBelongsProxy" runat="server" />　余额 <asp:Literal ID="ltProxyScore" runat="server" />
            　状态 <asp:Literal ID="ltProxyStatus" runat="server" /></li></ul>
        <p>金额（元）：<input type="text" id="txtProxyOperateNumber" runat="server" /><input type="hidden" id="hdChangeScale" runat="server" />
            <asp:Button ID="btnProxyUpScore" runat="server" Text="上分" OnClick="btnProxyUpScore_Click" Visible="false" />
            <asp:Button ID="btnProxyDownScore" runat="server" Text="下分" OnClick="btnProxyDownScore_Click" Visible="false" /></p>
    </form>
</asp:Content>
