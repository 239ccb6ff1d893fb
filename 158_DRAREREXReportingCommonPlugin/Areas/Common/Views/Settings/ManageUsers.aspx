<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% var users = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<Dictionary<string, object>>>((string)ViewData.Eval("Data")); %>
<h1><%: ViewData["Title"] ?? "Departments of each user" %></h1>
<script type="text/javascript">
  // Fills a box with check boxes from the JSON list (or tree) the controller answers for one user.
  function choices(url, boxId, field) {
    var request = new XMLHttpRequest();
    request.open("GET", url);
    request.onload = function () {
      var box = document.getElementById(boxId);
      (function add(items) {
        items.forEach(function (i) {
          var on = i.Chosen || (i.state && i.state.selected);
          box.insertAdjacentHTML("beforeend", '<label><input type="checkbox" name="' + field + '" value="' + (i.Value || i.id) + '"' + (on ? ' checked="checked"' : '') + ' /> ' + (i.DisplayName || i.text) + '</label> ');
          if (i.children) add(i.children);
        });
      })(JSON.parse(request.responseText));
    };
    request.send();
  }
</script>
<table border="1">
<% int n = 0; foreach (var user in users) { n++; %>
<tr><td><%: user["value"] %></td><td><% using (Html.BeginForm("SaveDepartmentsForUser", null, FormMethod.Post)) { %>
  <%= Html.Hidden("username", user["id"]) %><span id="box<%= n %>"></span> <input type="submit" value="Save" />
  <script type="text/javascript">choices('<%= Url.Action("GetDepartmentsForUser", new { username = user["id"] }) %>', 'box<%= n %>', 'departments');</script>
<% } %></td></tr>
<% } %>
</table>
</asp:Content>
