<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%-- The message the controller put into the model state (e.g. the data source's error). --%>
<div id="error"><%= Html.ValidationSummary() %></div>
