<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<p id="error">The values could not be loaded.</p>
