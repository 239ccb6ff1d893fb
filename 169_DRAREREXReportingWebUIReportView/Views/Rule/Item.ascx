<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<% var m = (DRAREREX.Reporting.WebUI.ReportViewer.ViewModels.EditableRule)Model; %>
<% using (Html.BeginForm(m.IsRuleEditing ? "Edit" : "Create", "Rule", m.IsRuleEditing ? new { id = m.Rule.RuleId } : null, FormMethod.Post)) { %>
  <p>Name: <%= Html.TextBox("ruleName", m.RuleName) %></p>
  <p>Description: <%= Html.TextBox("ruleDescription", m.EditableRuleDescription) %></p>
  <p>Report: <%= Html.DropDownList("ReportTemplateId", m.Reports) %></p>
  <div id="reportOptions"></div>
  <script type="text/javascript">
    // The chosen report's parameters come from ReportOptions.
    function loadOptions() {
      var request = new XMLHttpRequest();
      request.open("POST", '<%= Url.Action("ReportOptions") %>');
      request.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
      request.onload = function () { document.getElementById("reportOptions").innerHTML = request.responseText; };
      request.send("reportId=" + encodeURIComponent(document.getElementById("ReportTemplateId").value)<%= m.IsRuleEditing ? " + \"&ruleId=" + m.Rule.RuleId + "\"" : "" %>);
    }
    document.getElementById("ReportTemplateId").onchange = loadOptions;
    if (document.getElementById("ReportTemplateId").value) loadOptions();
  </script>
  <p><input type="submit" value="Save" /></p>
<% } %>
