<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1>Configuration</h1>
<%-- Each switch of the configuration, saved on its own through UpdateConfig(key, value). --%>
<% foreach (var p in ViewData.ModelMetadata.Properties.Where(p => p.ModelType == typeof(bool))) { %>
<% using (Html.BeginForm("UpdateConfig", "Settings", FormMethod.Post)) { %>
  <p><%= Html.Hidden("key", p.PropertyName) %><%= Html.CheckBox("value", (bool)p.Model) %> <%: p.PropertyName %> <input type="submit" value="Save" /></p>
<% } } %>
</asp:Content>
