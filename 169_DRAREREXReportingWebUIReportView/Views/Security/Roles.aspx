<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% var groups = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<Dictionary<string, object>>>(((DRAREREX.Reporting.WebUI.ReportViewer.ViewModels.RoleGrid)Model).Data); %>
<h1>Roles</h1>
<table border="1" id="roles">
<tr><th>Role group</th><th>Description</th><th>Members</th><th>Change members</th></tr>
<% int i = 0; foreach (var group in groups) { i++; %>
<tr><td><%: group["Name"] %></td><td><%: group["Description"] %></td><td><%: group["Members"] %></td>
<td><% using (Html.BeginForm("SaveUsersInRole", "Security", FormMethod.Post)) { %>
  <%= Html.Hidden("role", group["Name"]) %><span id="members<%= i %>"></span> <input type="submit" value="Save" />
  <script type="text/javascript">checkList('<%= Url.Action("GetUsersInRole", new { role = group["Name"] }) %>', 'members<%= i %>', 'usernames');</script>
<% } %></td></tr>
<% } %>
</table>
</asp:Content>
