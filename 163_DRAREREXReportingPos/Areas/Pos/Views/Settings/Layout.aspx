<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1><%: ViewData["Title"] %></h1>
<% using (Html.BeginForm("Layout", "Settings", FormMethod.Post)) { %>
  <p>Layout: <%= Html.TextBox("number", Model) %> <input type="submit" value="Save" /></p>
<% } %>
</asp:Content>
