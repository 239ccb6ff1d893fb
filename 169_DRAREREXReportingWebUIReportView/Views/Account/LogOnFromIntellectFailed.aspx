<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><title>Log on</title></head>
<body><p id="error">The user could not be signed in.</p><p><%= Html.ActionLink("Log on", "LogOn") %></p></body></html>
