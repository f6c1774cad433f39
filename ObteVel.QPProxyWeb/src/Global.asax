<%@ Application Language="C#" Inherits="ObteVel.QPProxyWeb.Global" %>
