<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1>Configuration</h1>
<% using (Html.BeginForm("WhereAreWalkingReportPageCount", "Settings", FormMethod.Post)) { %>
  <p>Rows per page of the walk report: <%= Html.TextBox("number", Model) %> <input type="submit" value="Save" /></p>
<% } %>
</asp:Content>
