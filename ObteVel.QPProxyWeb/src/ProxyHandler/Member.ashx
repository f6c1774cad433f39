<%@ WebHandler Language="C#" Class="ObteVel.ProxyWeb.ProxyHandler.Member" %>
