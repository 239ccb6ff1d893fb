<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<% var m = (DRAREREX.Reporting.WebUI.ReportViewer.ViewModels.EditableTask)Model; %>
<% using (Html.BeginForm(m.Create ? "Create" : "Edit", "Task", FormMethod.Post)) { %>
  <p>Schedule: <select name="ScheduleItemId"><% foreach (var s in m.Schedules) { %><option value="<%= s.Key %>"<%= s.Key == m.SelectedSchedule ? " selected=\"selected\"" : "" %>><%: s.Value %></option><% } %></select></p>
  <p>Rules: <select name="Rule" multiple="multiple"><% foreach (var r in m.Rules) { %><option value="<%= r.Key %>"<%= m.SelectedRules.Contains(r.Key) ? " selected=\"selected\"" : "" %>><%: r.Value %></option><% } %></select></p>
  <p><input type="checkbox" name="Active"<%= m.SelectedActive ? " checked=\"checked\"" : "" %> /> Active</p>
  <p>E-mail addresses (one a line):<br /><%= Html.TextArea("emails", m.EmailAddresses) %></p>
  <p>Folders (one a line):<br /><%= Html.TextArea("folders", m.Folders) %></p>
  <p><input type="submit" value="Save" /></p>
<% } %>
