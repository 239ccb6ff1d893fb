<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<%@ Import Namespace="DRAREREX.Reporting.Plugin" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% var links = ViewData["NavigationLinks"] as NavigationLink[]; var area = (string)ViewContext.RouteData.DataTokens["area"]; %>
<h1><%: links != null ? links.Last().DisplayName : "" %></h1>
<%-- The plug-in's reports, as its root page lists them. --%>
<ul><% foreach (var plugin in DRAREREX.Reporting.WebUI.ReportViewer.PluginFactory.PluginProvider.Plugins.Where(p => p.RootPage.RelativeUrl.StartsWith("~/" + area + "/"))) {
  foreach (var page in (plugin.RootPage.ChildPages ?? new IPageDescriptor[0]).Where(p => p.PageType == PageType.Report)) { %>
  <li><a href="<%= Url.Content(page.RelativeUrl) %>"><%: page.DisplayName %></a></li>
<% } } %></ul>
</asp:Content>
