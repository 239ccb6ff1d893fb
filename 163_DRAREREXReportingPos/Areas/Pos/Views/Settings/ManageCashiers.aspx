<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1><%: ViewData["Title"] %></h1>
<% var rows = new System.Web.Script.Serialization.JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Deserialize<List<Dictionary<string, object>>>((string)Model); %>
<table border="1">
<% foreach (var r in rows) { %><tr><td><%: r["Name"] %></td><td><% using (Html.BeginForm("UpdateCashier", "Settings", FormMethod.Post)) { %>
  <%= Html.Hidden("Id", r["Id"]) %> Hired: <%= Html.TextBox("Hired", r["Hired"]) %> Fired: <%= Html.TextBox("Fired", r["Fired"]) %> (yyyy-MM-dd) <input type="submit" value="Save" />
<% } %></td></tr><% } %>
</table>
</asp:Content>
