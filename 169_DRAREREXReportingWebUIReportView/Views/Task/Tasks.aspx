<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1>Tasks</h1>
<table border="1" id="tasks">
<tr><th>Schedule</th><th>Rules</th><th>E-mail</th><th>Folders</th><th>Active</th><th>Last run</th><th></th></tr>
<% foreach (var task in ((DRAREREX.Reporting.WebUI.ReportViewer.ViewModels.TaskList)Model).Tasks) { %>
<tr><td><%: task.ScheduleItem %></td><td><%: string.Join(", ", task.Rules.Select(r => r.Name).ToArray()) %></td>
<td><%: task.EmailAddresses %></td><td><%: task.Folders %></td><td><%: task.Active %></td><td><%: task.LastRunTime %></td>
<td><%= Html.ActionLink("Edit", "Edit", new { id = task.TaskId }) %> <%= Html.ActionLink("Run now", "Execute", new { id = task.TaskId }) %>
    <%= Html.ActionLink("Switch on/off", "ToggleActive", new { id = task.TaskId }) %> <%= Html.ActionLink("Delete", "Delete", new { id = task.TaskId }) %></td></tr>
<% } %>
</table>
<p><%= Html.ActionLink("New task", "Create") %></p>
</asp:Content>
