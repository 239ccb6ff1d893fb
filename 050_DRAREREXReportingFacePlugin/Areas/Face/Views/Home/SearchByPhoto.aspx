<%@ Page Language="C#" MasterPageFile="~/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<% var m = (DRAREREX.Reporting.FacePlugin.Models.SearchByPhotoModel)Model; var offered = new RouteValueDictionary(m.AdditionalViewData); %>
<h1><%: ((DRAREREX.Reporting.Plugin.NavigationLink[])ViewData["NavigationLinks"]).Last().DisplayName %></h1>
<%-- 1. The photo goes to the face service (Api/UploadPhoto answers with its id); 2. the search runs on it
     (Api/StartProtocolSearch with the parameters below); its results are read page by page (Api/GetProtocolSearchResult). --%>
<form action="<%= Url.Action("UploadPhoto", "Api") %>" method="post" enctype="multipart/form-data">
  <p>Photo: <input type="file" name="file" required="required" /> <input type="submit" value="Upload" /></p>
</form>
<% using (Html.BeginForm("StartProtocolSearch", "Api", FormMethod.Post)) { %>
  <p>Photo id: <%= Html.TextBox("PhotoId", null, new { required = "required" }) %></p>
  <p>Servers: <% foreach (var s in (IEnumerable<SelectListItem>)offered["Servers"]) { %><label><input type="checkbox" name="Servers" value="<%: s.Value %>" checked="checked" /> <%: s.Text %></label> <% } %></p>
  <p>Cameras: <% foreach (var c in (IEnumerable<SelectListItem>)offered["Cameras"]) { %><label><input type="checkbox" name="Cameras" value="<%: c.Value %>" checked="checked" /> <%: c.Text %></label> <% } %></p>
  <p>From: <%= Html.TextBox("From", m.Period.GetFrom(DateTime.Now)) %> To: <%= Html.TextBox("To", m.Period.GetTo(DateTime.Now)) %></p>
  <p>Similarity threshold: <%= Html.TextBox("SimilarityThreshold", m.SimilarityThreshold) %></p>
  <input type="submit" value="Search" />
<% } %>
</asp:Content>
