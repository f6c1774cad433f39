<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.OpRoot.main" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>菜单</title></head>
<body>
    <ul>
        <li><a href="right.aspx" target="right">首页</a></li>
        <li><a href="Members.aspx" target="right">会员管理</a></li>
        <li><a href="MemberAdd.aspx" target="right">添加会员</a></li>
        <li><a href="UpDownScore.aspx" target="right">会员上下分</a></li>
        <li><a href="ProxyUpScore.aspx" target="right">代理上下分</a></li>
        <li><a href="ProxyScoreList.aspx?pid=<%= Proxy.ProxyID %>&amp;op=1" target="right">会员上下分记录</a></li>
        <li><a href="ProxyOperateMemberScoreList.aspx?op=0" target="right">会员上下分审计</a></li>
        <li><a href="ProxyOperateProxyScoreList.aspx?op=0" target="right">代理上下分审计</a></li>
        <li><a href="PayOrderManage.aspx" target="right">充值提现订单</a></li>
        <li><a href="GameRecord.aspx" target="right">游戏记录</a></li>
        <li><a href="OperateRecord.aspx" target="right">操作日志</a></li>
        <li><a href="ModifyPassword.aspx" target="right">修改密码</a></li>
        <li><a href="../OpLoginOut.aspx" target="_top">退出</a></li>
    </ul>
</body>
</html>
