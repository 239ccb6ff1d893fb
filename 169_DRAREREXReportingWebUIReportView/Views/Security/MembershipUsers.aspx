<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% var users = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<Dictionary<string, object>>>(((DRAREREX.Reporting.WebUI.ReportViewer.ViewModels.MembershipUserGrid)Model).Data); %>
<h1>Users</h1>
<table border="1" id="users">
<tr><th>User</th><th>E-mail</th><th>Role groups</th><th>Change role groups</th></tr>
<% int i = 0; foreach (var user in users) { i++; %>
<tr><td><%: user["Username"] %></td><td><%: user["Email"] %></td><td><%: user["Roles"] %></td>
<td><% using (Html.BeginForm("SaveRoleGroupsForUser", "Security", FormMethod.Post)) { %>
  <%= Html.Hidden("username", user["Username"]) %><span id="groups<%= i %>"></span> <input type="submit" value="Save" />
  <script type="text/javascript">checkList('<%= Url.Action("GetRoleGroupsForUser", new { username = user["Username"] }) %>', 'groups<%= i %>', 'roles');</script>
<% } %></td></tr>
<% } %>
</table>
</asp:Content>
