<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<%-- The rendered report in the engine's web viewer, with links to its exports. --%>
<% new PerpetuumSoft.Reporting.Web.SharpShooterWebViewer { Source = (PerpetuumSoft.Reporting.Components.IReportSource)Model }.RenderControl(new HtmlTextWriter(Response.Output)); %>
</asp:Content>
