<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1><%: ViewData["Title"] %></h1>
<%-- The family's settings: which reports each user may open. --%>
<ul><li><%= Html.ActionLink("ManageReports", "ManageReports") %></li></ul>
</asp:Content>
