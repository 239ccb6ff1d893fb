<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1><%: ((DRAREREX.Reporting.Plugin.NavigationLink[])ViewData["NavigationLinks"]).Last().DisplayName %></h1>
<ul><li><%= Html.ActionLink("Search by photo", "SearchByPhoto") %></li></ul>
</asp:Content>
