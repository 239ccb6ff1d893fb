<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% var m = (DRAREREX.Reporting.WebUI.ReportViewer.ViewModels.EmailSettingsData)Model;
   var result = ViewData["SaveResult"] as DRAREREX.Reporting.WebUI.ReportViewer.ViewModels.SaveEmailSettingsResult; %>
<h1>Mail settings</h1>
<% if (result != null) { %><p id="saveResult" class="<%= result.Success ? "success" : "failure" %>"><%: result.Message %></p><% } %>
<%= Html.ValidationSummary() %>
<% using (Html.BeginForm("EmailSettings", "Mail", FormMethod.Post)) { %>
  <p>Sender address: <%= Html.TextBox("Email", m.Email) %></p>
  <p>SMTP host: <%= Html.TextBox("Host", m.Host) %> port: <%= Html.TextBox("Port", m.Port) %></p>
  <p>User: <%= Html.TextBox("UserName", m.UserName) %> password: <%= Html.Password("UserPassword") %></p>
  <p><%= Html.CheckBox("EnableSSL", m.EnableSSL) %> SSL <%= Html.CheckBox("AddMailBody", m.AddMailBody) %> Report in the mail body</p>
  <p><input type="submit" value="Save" /></p>
<% } %>
</asp:Content>
