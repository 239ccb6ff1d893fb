<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1>Reports</h1>
<% Html.RenderAction("RenderPluginMenu"); %>
<% Html.RenderAction("RenderPluginAdminMenu"); %>
</asp:Content>
