<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%-- The viewer's own answer to a request about a kept report (?guid=...&format=...). --%>
<% new PerpetuumSoft.Reporting.Web.SharpShooterWebViewer().RenderControl(new HtmlTextWriter(Response.Output)); %>
