using System.Collections.Generic;
using System.Linq;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool;

namespace DRAREREX.Application.LicenseTool.Pages
{
    /// <summary>
    /// Last page of an operation: its status text and, after an activation, each node's licence status.
    /// </summary>
    public partial class OperationResultPage : BasePage
    {
        public OperationResultPage()
        {
            InitializeComponent();
        }

        public void ApplyStyle(LicenseWizardViewStyle style)
        {
            _statusLabel.ForeColor = style.ForeColor;
        }

        /// <summary>
        /// Replaces the whole text: the status, then one line a node ("node: status", with the node's
        /// error where it has one).
        /// </summary>
        public void SetStatus(string status, IEnumerable<NodeLicenseStatus> domainStatus)
        {
            var lines = new List<string> { status };
            if (domainStatus != null)
            {
                lines.AddRange(domainStatus.Select(node => node.Node + ": " + (node.HasError ? node.Error : node.Status)));
            }

            _statusLabel.Text = string.Join(System.Environment.NewLine, lines);
        }
    }
}
