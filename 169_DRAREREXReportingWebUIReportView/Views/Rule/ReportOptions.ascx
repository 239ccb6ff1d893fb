<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<%= Html.Hidden("ReportType", Model.GetType().AssemblyQualifiedName) %>
<%= Html.EditorForModel() %>
