<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% var m = (DRAREREX.Reporting.Plugin.Code.GeneralConfigurationManager)Model; %>
<h1>Shared settings</h1>
<% using (Html.BeginForm("CommonListViewVariants", "General", FormMethod.Post)) { %>
  <p>Report list view: <%= Html.TextBox("number", m.ListViewNumber) %> <input type="submit" value="Save" /></p>
<% } %>
<% using (Html.BeginForm("CommonDepartmentTreeVariants", "General", FormMethod.Post)) { %>
  <p>Department tree view: <%= Html.TextBox("number", m.DepartmentTreeNumber) %> <input type="submit" value="Save" /></p>
<% } %>
<% using (Html.BeginForm("ShowACRObjectsInAccessReports", "General", FormMethod.Post)) { %>
  <p><%= Html.CheckBox("value", m.ShowACRObjectsInAccessReports) %> Show access-control objects in access reports <input type="submit" value="Save" /></p>
<% } %>
</asp:Content>
