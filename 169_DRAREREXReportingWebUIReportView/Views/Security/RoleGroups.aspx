<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% var groups = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<Dictionary<string, object>>>((string)Model); %>
<h1>Role groups</h1>
<table border="1" id="roleGroups">
<tr><th>Name</th><th>Description</th><th>Roles</th><th></th></tr>
<% int i = 0; foreach (var group in groups) { i++; %>
<tr><td><%: group["Name"] %></td><td><%: group["Description"] %></td><td><%: string.Join(", ", ((System.Collections.IEnumerable)group["Roles"]).Cast<object>().Select(r => r.ToString()).ToArray()) %></td>
<td><% using (Html.BeginForm("UpdateRoleGroup", "Security", FormMethod.Post)) { %>
  <%= Html.Hidden("id", group["Name"]) %><%= Html.Hidden("name", group["Name"]) %><%= Html.TextBox("description", group["Description"]) %>
  <span id="roles<%= i %>"></span> <input type="submit" value="Save" />
  <script type="text/javascript">checkList('<%= Url.Action("RoleList", new { roleGroup = group["Name"] }) %>', 'roles<%= i %>', 'roleList');</script>
<% } %>
<% using (Html.BeginForm("DeleteRoleGroup", "Security", FormMethod.Post)) { %><%= Html.Hidden("id", group["Name"]) %><input type="submit" value="Delete" /><% } %></td></tr>
<% } %>
</table>
<h2>New role group</h2>
<% using (Html.BeginForm("CreateRoleGroup", "Security", FormMethod.Post)) { %>
  <p>Name: <%= Html.TextBox("name") %> Description: <%= Html.TextBox("description") %></p>
  <p id="newRoles"></p>
  <script type="text/javascript">checkList('<%= Url.Action("RoleList", new { roleGroup = "" }) %>', 'newRoles', 'roleList');</script>
  <p><input type="submit" value="Create" /></p>
<% } %>
</asp:Content>
