<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% var m = Model as DRAREREX.Reporting.WebUI.ReportViewer.ViewModels.RuleList; %>
<h1>Rules</h1>
<% if (m == null) { %><p id="noReports">No report may be scheduled by this user.</p><% } else { %>
<table border="1" id="rules">
<tr><th>Name</th><th>Report</th><th>Description</th><th></th></tr>
<% foreach (var rule in m.Rules) { string report; m.TemplateLocalizedNames.TryGetValue(rule.ReportTemplate, out report); %>
<tr><td><%: rule.Name %></td><td><%: report ?? rule.ReportTemplate %></td><td><%: rule.Description %></td>
<td><%= Html.ActionLink("Edit", "Edit", new { id = rule.RuleId }) %> <%= Html.ActionLink("Delete", "Delete", new { id = rule.RuleId }) %></td></tr>
<% } %>
</table>
<p><%= Html.ActionLink("New rule", "Create") %></p>
<% } %>
</asp:Content>
