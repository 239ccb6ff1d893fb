<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<% var item = Model as DRAREREX.DbUtility.Entities.ScheduleItem;
   var start = item != null ? item.StartDateTime : DateTime.Now; %>
<% using (Html.BeginForm(item != null ? "Edit" : "Create", "Schedule", item != null ? new { id = item.ScheduleItemId } : null, FormMethod.Post)) { %>
  <p>Start date (<%: DRAREREX.Reporting.Plugin.Code.DateTimeFormat.Date %>): <%= Html.TextBox("startdate", start.ToString(DRAREREX.Reporting.Plugin.Code.DateTimeFormat.Date)) %>
     time: <%= Html.TextBox("starttime", start.ToString("HH:mm")) %></p>
  <%= Html.Hidden("RepeatPeriod", "period") %>
  <p>Repeat: <select name="period">
    <option value="RepeatNone">once</option>
    <option value="RepeatOnTime">every N minutes</option>
    <option value="RepeatEveryNthDay">every N days</option>
    <option value="RepeatEveryWorkDay">every work day</option>
    <option value="RepeatEveryWeek">every N weeks on days</option>
    <option value="RepeatEveryNthDayInMonth">on day N of every month</option>
  </select></p>
  <p>N minutes: <input name="RepeatOnTime-MinutesInterval" value="60" />
     N days: <input name="RepeatEveryNthDay-DaysInterval" value="1" />
     N weeks: <input name="RepeatEveryWeek-WeeksInterval" value="1" /> days: <input name="RepeatEveryWeek-ActiveDays" value="Monday" />
     day of month: <input name="RepeatEveryNthDayInMonth-DaysInterval" value="1" /></p>
  <p><input type="submit" value="Save" /></p>
<% } %>
