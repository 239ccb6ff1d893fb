<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html><head><title>Log on</title></head>
<body>
<h1>Log on</h1>
<% if (ViewData["lastLoginFailed"] != null) { %><p id="error">The user name or password is wrong.</p><% } %>
<% using (Html.BeginForm("LogOn", "Account", FormMethod.Post)) { %>
  <p>User: <%= Html.TextBox("name") %></p>
  <p>Password: <%= Html.Password("password") %></p>
  <p><%= Html.CheckBox("rememberMe") %> Remember me</p>
  <p><input type="submit" value="Log on" /></p>
<% } %>
</body></html>
