namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    using System;

    /// <summary>
    /// Defines logic to be implemented ia a releated UI component for speaker configuration.
    /// </summary>
    public interface ISpeakerControl : INotifierControl, IGridControl
    {
        /// <summary>
        /// Occurs when speaker tesing should be stopped.
        /// </summary>
        event EventHandler ObjectStopTestRequested;

        /// <summary>
        /// Access speaker stop testing button.
        /// </summary>
        bool StopTestComponentEnabled { get; set; }

        /// <summary>
        /// Set caption and tool tip for playme speaker stop button.
        /// </summary>
        /// <param name="caption">The caption for stop testing button.</param>
        /// <param name="tooltip">The tool tip for stop testing button.</param>
        void SetCaptionAndTooltipForStopTestButton(string caption, string tooltip);
    }
}
