<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%@ Import Namespace="DRAREREX.Reporting.Plugin" %>
<p><% foreach (IPageDescriptor page in (IEnumerable<IPageDescriptor>)Model) { %><a href="<%= Url.Content(page.RelativeUrl) %>"><%: page.DisplayName %></a> <% } %></p>
