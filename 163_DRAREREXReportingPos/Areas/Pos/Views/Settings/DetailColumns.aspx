<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1><%: ViewData["Title"] %></h1>
<% var columns = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<Dictionary<string, object>>>((string)ViewData.Eval("ColumnModel")); %>
<% using (Html.BeginForm("SaveDetailColumns", "Settings", FormMethod.Post)) { %>
  <%= Html.Hidden("type", ViewData.Eval("Data")) %>
  <% foreach (var c in columns) { %><p><label><input type="checkbox" name="visibleColumns" value="<%: c["Key"] %>"<%= (bool)c["IsHidden"] ? "" : " checked=\"checked\"" %> /> <%: c["Name"] %></label></p><% } %>
  <input type="submit" value="Save" />
<% } %>
</asp:Content>
