<%@ Page Language="C#" MasterPageFile="~/MSysRoot/main.Master" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.MSysRoot.GameRecord" Title="游戏记录" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <form id="Form1" runat="server">
        <script type="text/javascript">
            function gameSelectClick(id, a) {
                document.getElementById('<%= hiddenGameId.ClientID %>').value = id;
                document.getElementById('<%= btnQuery.ClientID %>').click();
            }
        </script>
        <p>游戏：<span id="gameText" runat="server"></span><input type="hidden" id="hiddenGameId" runat="server" value="-1" /></p>
        <ul id="GamesUl" runat="server"></ul>
        <p><input type="hidden" id="hiddenQueryType" runat="server" value="0" />
            <a href="#" onclick="document.getElementById('<%= hiddenQueryType.ClientID %>').value='0';document.getElementById('<%= searchText.ClientID %>').innerHTML='玩家ID';return false;">按ID</a>
            <a href="#" onclick="document.getElementById('<%= hiddenQueryType.ClientID %>').value='1';document.getElementById('<%= searchText.ClientID %>').innerHTML='玩家账号';return false;">按账号</a>
            <span id="searchText" runat="server">玩家ID</span>：<input type="text" id="txtKeyword" runat="server" />
            <asp:Button ID="btnQuery" runat="server" Text="搜索" OnClick="btnQuery_Click" /></p>
        <table>
            <tr><th>会员ID</th><th>账号</th><th>游戏</th><th>下注</th><th>输赢</th><th>税收</th><th>时间</th></tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr><td><%# Eval("UserID") %></td><td><%# Eval("UserName") %></td><td><%# Eval("GameName") %></td><td><%# FormatMoney(Eval("BetScore")) %></td>
                        <td><%# FormatMoney(Eval("ChangeMoney")) %></td><td><%# FormatMoney(Eval("Revenue")) %></td><td><%# Eval("RecordTime", "{0:yyyy-MM-dd HH:mm:ss}") %></td></tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</asp:Content>
