namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Export
{
    using System;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

    /// <summary>
    /// Control that shows progress bar and import percent information.
    /// It also contains 'cancel' button.
    /// </summary>
    public interface IImportPanel : IWidget
    {
        /// <summary>
        /// Re-arrange of subcontrols (position, width and height).<br/>
        /// Usually this method is invoked after changing <c>Info</c> or <c>Size</c> of the control.
        /// </summary>
        void RearrangeControls();

        /// <summary>
        /// Updates the overall import summary shown by the panel. The parameters are passed through
        /// unchecked by this contract, so any range rule between the message number, the message
        /// count and the percent belongs to the implementation. The Next and Previous events
        /// suggest the number selects one message out of the count. After the summary changes,
        /// RearrangeControls may be needed, since it is the call meant to follow changes that
        /// affect layout.
        /// </summary>
        void SetGeneralInformation(int messageCount, int messageNumber, int totalPercent);

        /// <summary>
        /// Occurs when the 'cancel' button is pressed.
        /// </summary>
        event EventHandler CancelImportRequest;

        /// <summary>
        /// Occurs when the 'Next' button is pressed.
        /// </summary>
        event EventHandler NextImportInfoRequest;

        /// <summary>
        /// Occurs when the 'Previous' button is pressed.
        /// </summary>
        event EventHandler PreviousImportInfoRequest;

        /// <summary>
        /// Occurs when the 'Close all messages' button is pressed.
        /// </summary>
        event EventHandler CloseAllMessages;

        /// <summary>
        /// Occurs when the 'Close message' button is pressed.
        /// </summary>
        event EventHandler CloseMessage;

        /// <summary>
        /// Gets or sets the info of the import process on the current moment.
        /// </summary>
        string Info { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is import finish.
        /// </summary>
        /// <value>
        /// true if this instance is import finish; otherwise, false.
        /// </value>
        bool IsImportFinish { get; set; }

        /// <summary>
        /// Total height of the panel.
        /// </summary>
        int PanelHeight { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled close all messages.
        /// </summary>
        /// <value>
        /// true if this instance is enabled close all messages; otherwise, false.
        /// </value>
        bool IsCloseAllMessageEnable { get; set; }
    }
}
