<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1><%: ViewData["Title"] %></h1>
<% var rows = new System.Web.Script.Serialization.JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Deserialize<List<Dictionary<string, object>>>((string)ViewData.Eval("Data")); %>
<table border="1">
<% if (rows.Any()) { %><tr><% foreach (var k in rows[0].Keys) { %><th><%: k %></th><% } %></tr><% } %>
<% foreach (var r in rows) { %><tr><% foreach (var v in r.Values) { %><td><%: v %></td><% } %></tr><% } %>
</table>
<% using (Html.BeginForm("CreateEventStatus", "Settings", FormMethod.Post)) { %>
  <p><%= Html.CheckBox("isEnabled", true) %> Name: <%= Html.TextBox("name", null, new { required = "required" }) %> Description: <%= Html.TextBox("description") %>
     Back colour: <%= Html.TextBox("backColor", "#FFFFFF") %> Text colour: <%= Html.TextBox("textColor", "#000000") %> <input type="submit" value="Create" /></p>
<% } %>
</asp:Content>
