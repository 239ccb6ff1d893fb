<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% var m = (DRAREREX.Reporting.AutoPlugin.AutoConfigurationManager)Model; %>
<h1><%: ViewData["Title"] %></h1>
<% using (Html.BeginForm("SaveSettings", "Settings", FormMethod.Post)) { %>
  <p>Yandex API key: <%= Html.TextBox("yandexApiKey", m.YandexAPIKey) %></p>
  <p>Yandex geocoder API key: <%= Html.TextBox("yandexAPIGeoCodeKey", m.YandexAPIGeocodeKey) %></p>
  <p>Google API key: <%= Html.TextBox("googleAPIKey", m.GoogleAPIKey) %></p>
  <p>Key in use: <%= Html.TextBox("key", m.UseKey) %></p>
  <input type="submit" value="Save" />
<% } %>
</asp:Content>
