<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.QPProxyWeb.SysRoot.Left" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>菜单</title></head>
<body>
    <form id="form1" runat="server">
        <ul>
            <li><a href="Index.aspx" target="right">首页</a></li>
            <li><a href="Members.aspx" target="right">会员管理</a></li>
            <li><a href="MemberAdd.aspx" target="right">添加会员</a></li>
            <li><a href="UpDownScore.aspx" target="right">会员上下分</a></li>
            <li><a href="ProxyManage.aspx" target="right">代理管理</a></li>
            <li><a href="ProxyAdd.aspx" target="right">添加代理</a></li>
            <li><a href="ProxyUpScore.aspx" target="right">代理上下分</a></li>
            <li><a href="ProxyScoreList.aspx?pid=<%= ObteVel.QPProxyWeb.ProxyAuth.GetCurrentProxyId() %>&op=1" target="right">代理上下分记录</a></li>
            <li><a href="ProxyTaxList.aspx?pid=<%= ObteVel.QPProxyWeb.ProxyAuth.GetCurrentProxyId() %>" target="right">代理水位记录</a></li>
            <li><a href="ProxySet.aspx" target="right">代理级别设置</a></li>
            <li><a href="ProxyOperatorManage.aspx" target="right">操作员管理</a></li>
            <li><a href="ProxyOperateMemberScoreList.aspx?proxyId=<%= ObteVel.QPProxyWeb.ProxyAuth.GetCurrentProxyId() %>&op=1" target="right">会员上下分审计</a></li>
            <li><a href="ProxyOperateProxyScoreList.aspx?proxyId=<%= ObteVel.QPProxyWeb.ProxyAuth.GetCurrentProxyId() %>&op=1" target="right">代理上下分审计</a></li>
            <li><a href="PayOrderManage.aspx" target="right">充值提现订单</a></li>
            <li><a href="PayOrders.aspx" target="right">订单统计</a></li>
            <li><a href="ProxyProfit.aspx" target="right">代理分红</a></li>
            <li><a href="ProxyProfitDetail.aspx" target="right">代理盈利明细</a></li>
            <li><a href="MemberProfitDetail.aspx" target="right">会员盈利明细</a></li>
            <li><a href="MemberWinLostScore.aspx" target="right">会员输赢统计</a></li>
            <li><a href="SendBounsDetail.aspx" target="right">分红明细</a></li>
            <li><a href="GameRecord.aspx" target="right">游戏记录</a></li>
            <li><a href="MemberGameScoreLocker.aspx" target="right">会员游戏锁分</a></li>
            <li><a href="OperateRecord.aspx" target="right">操作日志</a></li>
            <li><a href="MarqueeManager.aspx" target="right">跑马灯</a></li>
            <li><a href="SystemSet.aspx" target="right">计划任务设置</a></li>
            <li><a href="ModifyPassword.aspx" target="right">修改密码</a></li>
            <li><a href="WebForm1.aspx" target="right">操作员列表</a></li>
            <li><a href="shouquan.aspx" target="right">代理授权（总代理）</a></li>
            <li><a href="mimadongjie.aspx" target="right">密码冻结（总代理）</a></li>
            <li><a href="WebForm2.aspx" target="right">意见反馈（总代理）</a></li>
            <li><a href="zjh.aspx" target="right">炸金花统计（总代理）</a></li>
            <li><a href="../LoginOut.aspx" target="_top">退出</a></li>
        </ul>
    </form>
</body>
</html>
