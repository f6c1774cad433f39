<%@ Page Language="C#" MasterPageFile="~/MSysRoot/main.Master" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.MSysRoot.Members" Title="会员" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <form id="Form1" runat="server">
        <p><a href="MemberAdd.aspx">添加会员</a> <a href="MemberUpDownScore.aspx">会员上下分</a></p>
        <p><input type="hidden" id="hiddenQueryType" runat="server" value="0" />
            <a href="#" onclick="document.getElementById('<%= hiddenQueryType.ClientID %>').value='0';document.getElementById('<%= searchText.ClientID %>').innerHTML='玩家ID';return false;">按ID</a>
            <a href="#" onclick="document.getElementById('<%= hiddenQueryType.ClientID %>').value='1';document.getElementById('<%= searchText.ClientID %>').innerHTML='玩家账号';return false;">按账号</a>
            <span id="searchText" runat="server">玩家ID</span>：<input type="text" id="txtKeyword" runat="server" />
            <asp:Button ID="btnQuery" runat="server" Text="搜索" OnClick="btnQuery_Click" /></p>
        <table>
            <tr><th>ID</th><th>账号</th><th>所属代理</th><th>余额</th><th>状态</th><th>注册时间</th><th></th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("UserID") %></td><td><%# Eval("UserName") %></td><td><%# Eval("Proxy") %></td><td><%# FormatMoney(Eval("Score")) %></td>
                        <td><%# Eval("Disabled").ToString() == "0" ? "正常" : "冻结" %></td><td><%# Eval("RegisterDate", "{0:yyyy-MM-dd HH:mm}") %></td>
                        <td><a href="MemberUpDownScore.aspx?uid=<%# Eval("UserID") %>">上下分</a></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</asp:Content>
