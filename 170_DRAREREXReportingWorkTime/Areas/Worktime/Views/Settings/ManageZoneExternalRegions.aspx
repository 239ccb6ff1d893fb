<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h1><%: ViewData["Title"] %></h1>
<%-- The zones with their regions (the controller's tree as JSON); the ticked regions are those outside the zones. --%>
<% using (Html.BeginForm("SaveExternalRegions", null, FormMethod.Post)) { %>
<span id="regions"></span> <input type="submit" value="Save" />
<script type="text/javascript">
  (function add(items) {
    items.forEach(function (i) {
      var box = document.getElementById("regions");
      if (i.a_attr && i.a_attr["class"] == "no_checkbox") box.insertAdjacentHTML("beforeend", "<br/><b>" + i.text + "</b> ");
      else box.insertAdjacentHTML("beforeend", '<label><input type="checkbox" name="regions" value="' + i.id + '"' + (i.state && i.state.selected ? ' checked="checked"' : '') + ' /> ' + i.text + '</label> ');
      if (i.children) add(i.children);
    });
  })(<%= ViewData.Eval("Data") %>);
</script>
<% } %>
</asp:Content>
