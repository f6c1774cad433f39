<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.Members" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>会员管理</title></head>
<body>
    <form id="form1" runat="server">
        <p>
            <asp:DropDownList ID="ddlQueryType" runat="server">
                <asp:ListItem Value="0">会员ID</asp:ListItem>
                <asp:ListItem Value="1">会员账号</asp:ListItem>
            </asp:DropDownList>
            <input type="text" id="txtKeyword" runat="server" />
            <asp:DropDownList ID="ddlProxyQueryType" runat="server">
                <asp:ListItem Value="0">下级代理ID</asp:ListItem>
                <asp:ListItem Value="1">下级代理账号</asp:ListItem>
            </asp:DropDownList>
            <input type="text" id="txtProxyId" runat="server" />
            <asp:DropDownList ID="ddlLockType" runat="server">
                <asp:ListItem Value="-1">全部</asp:ListItem>
                <asp:ListItem Value="0">正常</asp:ListItem>
                <asp:ListItem Value="1">冻结</asp:ListItem>
            </asp:DropDownList>
            <input type="checkbox" id="isStat" runat="server" />统计
            <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
            <a href="MemberAdd.aspx">添加会员</a>
            <input type="hidden" id="hdOrderByField" runat="server" />
            <input type="hidden" id="hdOrderByType" runat="server" />
        </p>
        <table border="1">
            <tr>
                <th>会员ID <a href="?orderbyfield=UserID&amp;orderbytype=1">↑</a><a href="?orderbyfield=UserID&amp;orderbytype=0">↓</a></th>
                <th>账号</th><th>所属代理</th>
                <th>余额 <a href="?orderbyfield=Score&amp;orderbytype=1">↑</a><a href="?orderbyfield=Score&amp;orderbytype=0">↓</a></th>
                <th>银行</th><th>上分</th><th>下分</th><th>税收</th>
                <th>输赢 <a href="?orderbyfield=TotalWin&amp;orderbytype=1">↑</a><a href="?orderbyfield=TotalWin&amp;orderbytype=0">↓</a></th>
                <th>状态</th><th>注册时间</th><th>操作</th>
            </tr>
            <asp:Repeater ID="reptDataPager" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><%# Eval("UserID") %></td><td><%# Eval("UserName") %></td><td><%# Eval("Proxy") %></td>
                        <td><%# FormatMoney(Eval("Score")) %></td><td><%# FormatMoney(Eval("InsureScore")) %></td>
                        <td><%# FormatMoney(Eval("UpScore")) %></td><td><%# FormatMoney(Eval("DownScore")) %></td>
                        <td><%# FormatMoney(Eval("Tax")) %></td><td><%# FormatMoney(Eval("TotalWin")) %></td>
                        <td><%# Eval("Disabled").ToString() == "0" ? "正常" : "冻结" %></td><td><%# Eval("RegisterDate") %></td>
                        <td><a href="MemberEdit.aspx?uid=<%# Eval("UserID") %>">编辑</a>
                            <a href="../ProxyHandler/Member.ashx?action=unlock&amp;uid=<%# Eval("UserID") %>">解锁机器</a>
                            <a href="../ProxyHandler/Member.ashx?action=freezeuser&amp;uid=<%# Eval("UserID") %>&amp;op=<%# Eval("Disabled").ToString() == "0" ? "0" : "1" %>"><%# Eval("Disabled").ToString() == "0" ? "冻结" : "解冻" %></a>
                            <a href="../ProxyHandler/Member.ashx?action=kxql&amp;uid=<%# Eval("UserID") %>">kx清零</a>
                            <a href="../ProxyHandler/Member.ashx?action=gamecontrol&amp;uid=<%# Eval("UserID") %>&amp;controlvalue=" onclick="var v = prompt('游戏控制值'); if (v === null) return false; this.href += encodeURIComponent(v);">游戏控制</a></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
            <tr id="statTr" runat="server">
                <td colspan="3">合计</td>
                <td><span id="totalScoreSpan" runat="server"></span></td><td></td>
                <td><span id="totalUpScoreSpan" runat="server"></span></td>
                <td><span id="totalDownScoreSpan" runat="server"></span></td>
                <td><span id="allTaxSpan" runat="server"></span></td>
                <td><span id="totalWinSpan" runat="server"></span></td>
                <td colspan="3"></td>
            </tr>
        </table>
        <webdiyer:AspNetPager ID="anpDataPager" runat="server" OnPageChanged="anpDataPager_PageChanged" />
    </form>
</body>
</html>
