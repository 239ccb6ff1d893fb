<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1>Schedules</h1>
<table border="1" id="schedules">
<tr><th>Schedule</th><th></th></tr>
<% foreach (DRAREREX.DbUtility.Entities.ScheduleItem item in (IEnumerable<DRAREREX.DbUtility.Entities.ScheduleItem>)Model) { %>
<tr><td><%: item %></td><td><%= Html.ActionLink("Edit", "Edit", new { id = item.ScheduleItemId }) %> <%= Html.ActionLink("Delete", "Delete", new { id = item.ScheduleItemId }) %></td></tr>
<% } %>
</table>
<p><%= Html.ActionLink("New schedule", "Create") %></p>
</asp:Content>
