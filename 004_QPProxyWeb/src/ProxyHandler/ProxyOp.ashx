<%@ WebHandler Language="C#" Class="ObteVel.QPProxyWeb.ProxyHandler.ProxyOp" %>
