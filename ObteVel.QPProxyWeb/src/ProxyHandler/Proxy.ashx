<%@ WebHandler Language="C#" Class="ObteVel.ProxyWeb.ProxyHandler.Proxy" %>
