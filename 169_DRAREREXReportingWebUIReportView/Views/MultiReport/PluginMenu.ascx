<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%@ Import Namespace="DRAREREX.Reporting.Plugin" %>
<ul id="pluginMenu">
<% foreach (IPageDescriptor root in (IEnumerable<IPageDescriptor>)Model) { %>
  <li><a href="<%= Url.Content(root.RelativeUrl) %>"><%: root.DisplayName %></a>
    <ul><% foreach (var page in (root.ChildPages ?? new IPageDescriptor[0]).Where(p => p.PageType == PageType.Report)) { %>
      <li><a href="<%= Url.Content(page.RelativeUrl) %>"><%: page.DisplayName %></a></li>
    <% } %></ul></li>
<% } %>
</ul>
