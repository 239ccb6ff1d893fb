<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% var links = ViewData["NavigationLinks"] as DRAREREX.Reporting.Plugin.NavigationLink[]; %>
<h1><%: links != null ? links.Last().DisplayName : "" %></h1>
<%-- The report's rows as the controller hands them over. --%>
<%= Html.DisplayForModel() %>
</asp:Content>
