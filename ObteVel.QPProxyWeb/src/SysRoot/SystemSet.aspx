<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.ProxyWeb.SysRoot.SystemSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>计划任务设置</title></head>
<body>
    <form id="form1" runat="server">
        <h4>更新抽水</h4>
        <p>周期：<asp:DropDownList ID="ddTaxTimeType" runat="server" OnSelectedIndexChanged="ddTimeType_SelectedIndexChanged">
                <asp:ListItem Value="0" Text="无计划" />
                <asp:ListItem Value="1" Text="按周" />
                <asp:ListItem Value="2" Text="按天" />
            </asp:DropDownList>
            日期：<input type="text" id="tTaxDay" runat="server" />（按周 0-6，按天 1-30，多个用逗号分隔）
            时间：<asp:DropDownList ID="ddTaxHour" runat="server" />时 <asp:DropDownList ID="ddTaxMinute" runat="server" />分</p>
        <p><input type="checkbox" id="taxIsActive" runat="server" />启用
            最后执行：<input type="text" id="taxLastExecDate" runat="server" readonly="readonly" />
            <input type="hidden" id="taxLastExecDateH" runat="server" /></p>
        <h4>发放红利</h4>
        <p>周期：<asp:DropDownList ID="ddSendBTimeType" runat="server" OnSelectedIndexChanged="ddTimeType_SelectedIndexChanged">
                <asp:ListItem Value="0" Text="无计划" />
                <asp:ListItem Value="1" Text="按周" />
                <asp:ListItem Value="2" Text="按天" />
            </asp:DropDownList>
            日期：<input type="text" id="tSendBDay" runat="server" />（按周 0-6，按天 1-30，多个用逗号分隔）
            时间：<asp:DropDownList ID="ddSendBHour" runat="server" />时 <asp:DropDownList ID="ddSendBMinute" runat="server" />分</p>
        <p><input type="checkbox" id="sendBIsActive" runat="server" />启用
            最后执行：<input type="text" id="sendBLastExecDate" runat="server" readonly="readonly" />
            <input type="hidden" id="sendBLastExecDateH" runat="server" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" /></p>
    </form>
</body>
</html>
