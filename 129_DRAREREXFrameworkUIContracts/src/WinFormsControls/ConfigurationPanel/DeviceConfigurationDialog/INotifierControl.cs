/*
 * Describes a notifier grid with a test. It raises ObjectTestRequested, and the test button's
 * caption, tooltip, enablement and result text are all set from outside.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public interface INotifierControl : IGridControl
    {
        event EventHandler ObjectTestRequested;

        bool TestComponentEnabled { get; set; }

        void SetObjectTestingInfo(string info);

        void SetCaptionAndTooltipForTestButton(string caption, string tooltip);
    }
}
