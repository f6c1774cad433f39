<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.OpRoot.UpDownScore" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>会员上下分</title></head>
<body>
    <form id="form1" runat="server">
        <h3>会员上下分</h3>
        <p>代理ID：<asp:Literal ID="ltProxyID" runat="server" />　代理分数：<asp:Literal ID="ltGoldCoin" runat="server" />
            　总上分：<asp:Literal ID="ltUpScore" runat="server" />　总下分：<asp:Literal ID="ltDownScore" runat="server" />
            　我的额度：<%= FormatMoney(Proxy.QuotaScore) %></p>
        <p><asp:DropDownList ID="ddlValidateType" runat="server">
                <asp:ListItem Value="0" Text="会员ID" />
                <asp:ListItem Value="1" Text="会员帐号" />
            </asp:DropDownList>
            <input type="text" id="txtUserId" runat="server" />
            <asp:Button ID="btnValidateMember" runat="server" Text="验证会员" OnClick="btnValidateMember_Click" /></p>
        <ul>
            <li id="liMemberValidate" runat="server" visible="false">
                会员帐号：<asp:Literal ID="ltMemberAccount" runat="server" />　所属代理：<asp:Literal ID="ltMemberBelongsProxy" runat="server" />
                　会员分数：<asp:Literal ID="ltMemberScore" runat="server" />　保险箱分数：<asp:Literal ID="ltMemberBackScore" runat="server" />
                　状态：<asp:Literal ID="ltMemberStatus" runat="server" />　推荐人：<asp:Literal ID="ltRecommendName" runat="server" />
            </li>
        </ul>
        <p>金币（元）：<input type="text" id="txtUserOperateNumber" runat="server" />
            <input type="hidden" id="hdChangeScale" runat="server" />
            操作密码：<input type="password" id="BankPassword" runat="server" /></p>
        <p><asp:Button ID="btnUserUpScore" runat="server" Text="上分" Visible="false" OnClick="btnUserUpScore_Click" />
            <asp:Button ID="btnUserDownScore" runat="server" Text="下分" Visible="false" OnClick="btnUserDownScore_Click" /></p>
    </form>
</body>
</html>
