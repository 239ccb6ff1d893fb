<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><title>Error</title></head>
<body><h1>Error</h1>
<% var info = Model as System.Web.Mvc.HandleErrorInfo; if (info != null) { %><p id="error"><%: info.Exception.Message %></p><% } %>
</body></html>
