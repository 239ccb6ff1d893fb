<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<%@ Import Namespace="DRAREREX.Reporting.Plugin" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% var links = ViewData["NavigationLinks"] as NavigationLink[]; %>
<h1><%: links != null ? links.Last().DisplayName : "" %></h1>
<%-- The family's reports the user may open, as the controller lists them. --%>
<ul><% foreach (var link in (NavigationLink[])Model) { %>
  <li><a href="<%= Url.Content(link.Url) %>"><%: link.DisplayName %></a></li>
<% } %></ul>
</asp:Content>
