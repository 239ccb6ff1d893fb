<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1><%: ViewData["Title"] %></h1>
<% var rows = new System.Web.Script.Serialization.JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Deserialize<List<Dictionary<string, object>>>((string)Model); %>
<table border="1">
<% if (rows.Any()) { %><tr><% foreach (var k in rows[0].Keys) { %><th><%: k %></th><% } %></tr><% } %>
<% foreach (var r in rows) { %><tr><% foreach (var v in r.Values) { %><td><%: v %></td><% } %></tr><% } %>
</table>
<% if ((bool)ViewData["ShowImport"]) using (Html.BeginForm("ImportOperators", "Settings", FormMethod.Post)) { %>
  <input type="submit" value="Import" />
<% } %>
</asp:Content>
