<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% var m = (DRAREREX.Reporting.WebUI.ReportViewer.ViewModels.ReportTemplateModel)Model; %>
<h1>Rules of <%: m.ReportId %></h1>
<ul><% if (m.Rules != null) foreach (var rule in m.Rules) { %><li><%: rule.Name %></li><% } %></ul>
</asp:Content>
