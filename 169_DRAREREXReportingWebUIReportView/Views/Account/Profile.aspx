<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% var m = (DRAREREX.Reporting.WebUI.ReportViewer.ViewModels.ProfileViewModel)Model; %>
<h1>Profile</h1>
<% using (Html.BeginForm("Profile", "Account", FormMethod.Post)) { %>
  <p>Language: <%= Html.DropDownList("Lang", (IEnumerable<SelectListItem>)ViewData["cultures"]) %></p>
  <p><%= Html.CheckBox("ShowTitlesOnVideo", m.ShowTitlesOnVideo) %> Show titles on video</p>
  <p>E-mail: <%= Html.TextBox("Email", m.Email) %></p>
  <p><input type="submit" value="Save" /></p>
<% } %>
<h2>Password</h2>
<% using (Html.BeginForm("ChangePassword", "Account", FormMethod.Post)) { %>
  <p>Old: <%= Html.Password("OldPassword") %> New: <%= Html.Password("NewPassword") %> Again: <%= Html.Password("ConfirmPassword") %> <input type="submit" value="Change" /></p>
<% } %>
</asp:Content>
