<%@ Page Language="C#" MasterPageFile="~/MSysRoot/main.Master" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.MSysRoot.MemberUpDownScore" Title="会员上下分" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <form id="Form1" runat="server">
        <h3>会员上下分</h3>
        <p>代理ID <span id="spProxyId" runat="server"></span>　余额 <span id="spGoldCoin" runat="server"></span>
            　上分合计 <span id="spUpScore" runat="server"></span>　下分合计 <span id="spDownScore" runat="server"></span></p>
        <p><asp:DropDownList ID="ddlValidateType" runat="server">
                <asp:ListItem Value="0" Text="会员ID" />
                <asp:ListItem Value="1" Text="会员账号" />
            </asp:DropDownList>
            <input type="text" id="txtUserId" runat="server" />
            <asp:Button ID="btnValidateMember" runat="server" Text="匹配" OnClick="btnValidateMember_Click" /></p>
        <ul><li id="liMemberValidate" runat="server" visible="false">账号 <span id="spMemberAccount" runat="server"></span>
            　所属代理 <span id="spMemberBelongsProxy" runat="server"></span>　余额 <span id="spMemberScore" runat="server"></span>
            　状态 <span id="spMemberStatus" runat="server"></span>　推荐人 <span id="spRecommendName" runat="server"></span></li></ul>
        <p>金额（元）：<input type="text" id="txtUserOperateNumber" runat="server" /><input type="hidden" id="hdChangeScale" runat="server" />
            <asp:Button ID="btnUserUpScore" runat="server" Text="上分" OnClick="btnUserUpScore_Click" Visible="false" />
            <asp:Button ID="btnUserDownScore" runat="server" Text="下分" OnClick="btnUserDownScore_Click" Visible="false" /></p>
    </form>
</asp:Content>
