using System.Drawing;

namespace DRAREREX.Application.Common
{
    /// <summary>
    /// The older extender shape (Extend and UpdateVideoMonitorMinSize return the form and the size) serves the
    /// current <see cref="IFormExtender"/>, so FormBuilder takes it beside the FormExtenders/ ones.
    /// </summary>
    public partial class TopPanelExtender : FormExtenders.IAlertPanelTopPanel
    {
        void IFormExtender.Extend(TemplateForm form)
        {
            Extend(form);
        }

        void IFormExtender.UpdateVideoMonitorMinSize(Size minSize)
        {
            UpdateVideoMonitorMinSize(minSize);
        }
    }
}
