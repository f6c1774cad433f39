<%@ Page Language="C#" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Frameset//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-frameset.dtd">
<html>
<head><title>代理商后台</title></head>
<frameset rows="120,*" frameborder="0">
    <frame name="topFrame" src="SysRoot/Top.aspx" scrolling="no" />
    <frame name="mainFrame" src="SysRoot/main.aspx" />
</frameset>
</html>
