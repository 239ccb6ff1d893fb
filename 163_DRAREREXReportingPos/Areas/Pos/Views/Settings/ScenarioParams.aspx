<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1><%: ViewData["Title"] %></h1>
<% var scenarios = (Dictionary<string, List<DRAREREX.Intellect.Pos.Contracts.IScenarioParam>>)Model; %>
<% foreach (var s in (List<SelectListItem>)ViewData["ScenarioList"]) using (Html.BeginForm("SetScenarioEnabled", "Settings", FormMethod.Post)) { %>
  <p><%= Html.Hidden("id", s.Value) %><%= Html.CheckBox("value", s.Selected) %> <%: s.Text %> <input type="submit" value="Save" /></p>
<% } %>
<% foreach (var scenario in scenarios) { %><h2><%: scenario.Key %></h2>
<% foreach (var p in scenario.Value) using (Html.BeginForm("SetScenarioParam", "Settings", FormMethod.Post)) { %>
  <p><%= Html.Hidden("id", p.Id) %><%: p.ParamName %>: <%= Html.TextBox("value", p.Value) %> <input type="submit" value="Save" /></p>
<% } } %>
</asp:Content>
