using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Application.Common
{
    /// <summary>
    /// A part of the main window that FormBuilder adds to the form: it extends the form with its controls, pins a
    /// widget (the video monitor view) against them, and follows the form's size with the video monitor's minimum
    /// size.
    /// </summary>
    public interface IFormExtender
    {
        event EventHandler SkinApplied;

        void Extend(TemplateForm form);

        void SetWidgetConstraints(SpringLayout layout, IWidget widget);

        void UpdateVideoMonitorMinSize(Size minSize);
    }
}
