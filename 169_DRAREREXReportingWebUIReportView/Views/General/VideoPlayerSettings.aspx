<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% var m = (DRAREREX.Reporting.WebUI.ReportViewer.ViewModels.VideoPlayerSettingsData)Model; %>
<h1>Video player</h1>
<% using (Html.BeginForm("VideoPlayerSettingsAction", "General", FormMethod.Post)) { %>
  <p>Host: <%= Html.TextBox("Host", m.Host) %> port: <%= Html.TextBox("Port", m.Port) %></p>
  <p>User: <%= Html.TextBox("UserName", m.UserName) %> password: <%= Html.Password("UserPassword") %></p>
  <p><input type="submit" value="Save" /></p>
<% } %>
</asp:Content>
