<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1>Database updates</h1>
<ul id="solutions">
<% foreach (string solution in (IEnumerable<string>)Model) { %>
<li><% using (Html.BeginForm("Update", "General", new { sol = solution }, FormMethod.Post)) { %><%: solution %> <input type="submit" value="Update" /><% } %></li>
<% } %>
</ul>
<% using (Html.BeginForm("CacheUpdate", "General", FormMethod.Post)) { %><p><input type="submit" value="Update the users' and departments' cache" /></p><% } %>
</asp:Content>
