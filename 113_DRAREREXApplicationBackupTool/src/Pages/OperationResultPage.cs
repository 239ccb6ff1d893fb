/*
 * Wizard page that shows one status message in a centered label. The caller sets its text through
 * SetStatus and its color through ApplyStyle.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.WinFormControls.BackupTool;
using DRAREREX.Framework.UI.WinFormControls.BackupTool.Pages;

namespace DRAREREX.Application.BackupTool.Pages
{
    public partial class OperationResultPage : BasePage
    {
        public OperationResultPage()
        {
            InitializeComponent();
        }
        public void ApplyStyle(BackupWizardViewStyle style)
        {
            _statusLabel.ForeColor = style.ForeColor;
        }

        public void SetStatus(string status)
        {
            _statusLabel.Text = status;
        }
    }
}
