<%@ Page Language="C#" AutoEventWireup="true" Inherits="ObteVel.QPProxyWeb.SysRoot.main" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Frameset//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-frameset.dtd">
<html>
<head id="Head1" runat="server"><title>代理商后台</title></head>
<frameset cols="180,*" frameborder="0">
    <frame name="leftFrame" src="Left.aspx" />
    <frame name="right" src="Index.aspx" />
</frameset>
</html>
