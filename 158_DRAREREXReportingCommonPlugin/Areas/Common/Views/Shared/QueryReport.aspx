<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% var links = ViewData["NavigationLinks"] as DRAREREX.Reporting.Plugin.NavigationLink[]; %>
<h1><%: links != null ? links.Last().DisplayName : "" %></h1>
<%-- The report's parameters: each property the report shows for editing, one level into composite ones (a period's
     type and ends); a required one may not be left empty. The form posts to the action the controller names. --%>
<% using (Html.BeginForm((string)ViewData["SubmitAction"], (string)ViewData["SubmitActionController"], FormMethod.Post)) { %>
<%= Html.Hidden("ReportType", Model.GetType().AssemblyQualifiedName) %>
<table>
<% foreach (var p in ViewData.ModelMetadata.Properties.Where(p => p.ShowForEdit && !p.IsReadOnly || p.IsComplexType && p.ShowForEdit)) {
     var fields = p.IsComplexType && p.Model != null && !(p.Model is System.Collections.IEnumerable) ? p.Properties.Where(s => s.ShowForEdit && !s.IsReadOnly && !s.IsComplexType).Select(s => Tuple.Create(p.PropertyName + "." + s.PropertyName, s)) : new[] { Tuple.Create(p.PropertyName, p) };
     foreach (var f in fields) {
       var m = f.Item2; var type = Nullable.GetUnderlyingType(m.ModelType) ?? m.ModelType;
       var attrs = m.IsRequired ? (object)new { required = "required" } : new { }; %>
  <tr><td><%: f.Item1 == p.PropertyName ? m.GetDisplayName() : p.GetDisplayName() + ": " + m.GetDisplayName() %></td><td>
  <% if (type == typeof(bool)) { %><%= Html.CheckBox(f.Item1, (bool?)m.Model ?? false) %>
  <% } else if (type.IsEnum) { %><%= Html.DropDownList(f.Item1, Enum.GetNames(type).Select(n => new SelectListItem { Text = n, Value = n, Selected = m.Model != null && n == m.Model.ToString() }), attrs) %>
  <% } else if (!m.IsComplexType) { %><%= Html.TextBox(f.Item1, m.Model, attrs) %>
  <% } else { %><%= Html.TextBox(f.Item1, null, attrs) %><% } %></td></tr>
<% } } %>
</table>
<input type="submit" value="OK" />
<% } %>
</asp:Content>
