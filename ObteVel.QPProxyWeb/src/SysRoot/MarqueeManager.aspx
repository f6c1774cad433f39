<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.MarqueeManager" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>跑马灯广告</title></head>
<body>
    <form id="form1" runat="server">
        <h3>发送跑马灯广告</h3>
        <p>每次价格：<span id="txtSendPrice" runat="server"></span><input type="hidden" id="hdTextColor1" runat="server" /></p>
        <p>发送次数（1-15）：<input type="text" id="txtSendCounts" runat="server" /></p>
        <p>消息内容（1-40字）：<input type="text" id="txtContent" runat="server" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="发送" OnClick="BtnSubmit_Click" /></p>
    </form>
</body>
</html>
