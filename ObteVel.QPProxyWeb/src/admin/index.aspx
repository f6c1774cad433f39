<%@ Page Language="C#" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Frameset//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-frameset.dtd">
<html>
<head><title>操作员后台</title></head>
<frameset rows="80,*" frameborder="0">
    <frame name="topFrame" src="../OpRoot/top.aspx" scrolling="no" />
    <frameset cols="180,*" frameborder="0">
        <frame name="mainFrame" src="../OpRoot/main.aspx" />
        <frame name="right" src="../OpRoot/right.aspx" />
    </frameset>
</frameset>
</html>
