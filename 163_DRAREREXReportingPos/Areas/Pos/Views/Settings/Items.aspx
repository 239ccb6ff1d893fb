<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1><%: ViewData["Title"] %></h1>
<% var rows = new System.Web.Script.Serialization.JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Deserialize<List<Dictionary<string, object>>>((string)Model); %>
<table border="1">
<% foreach (var r in rows) { %><tr><td><%: r["item_code"] %></td><td><%: r["item_name"] %></td><td><%: r["item_price"] %></td>
<td><% using (Html.BeginForm((bool)r["selected"] ? "DeselectPosItem" : "SelectPosItem", "Settings", FormMethod.Post)) { %>
  <%= Html.Hidden("item_code", r["item_code"]) %><%= Html.Hidden("item_name", r["item_name"]) %> <input type="submit" value="<%= (bool)r["selected"] ? "Deselect" : "Select" %>" />
<% } %></td></tr><% } %>
</table>
</asp:Content>
