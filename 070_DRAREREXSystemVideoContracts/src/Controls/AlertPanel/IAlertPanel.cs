using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using DRAREREX.Framework.Utility;
using DynamicData;

namespace DRAREREX.System.Video.Contracts.Controls.AlertPanel
{
    /// <summary>
    /// Alert panel.
    /// </summary>
    public partial interface IAlertPanel : IWidget
    {
        /// <summary>
        /// Occurs when new alert is selected.
        /// </summary>
        event DataEventHandler<IAlertThumbnail> AlertSelected;

        /// <summary>
        /// Occurs when the state of the one thumbnail changed.
        /// </summary>
        event DataEventHandler<IAlertThumbnail> ThumbnailStateChanged;

        /// <summary>
        /// Occurs when alert count is changed
        /// </summary>
        event EventHandler CountChanged;

        /// <summary>
        /// Keeps the panel in sync with a DynamicData change set keyed by alert id. Adds, updates
        /// and removes are applied per Guid, so each alert appears only once.
        /// </summary>
        void Bind(IObservable<IChangeSet<IAlertThumbnail, Guid>> changes);

        /// <summary>
        /// Gets the number of alerts on panel.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Returns true if any of thumbnails have active status
        /// </summary>
        bool IsAnyActiveAlert { get; }

        /// <summary>
        /// Gets or sets the count of controls in one line.
        /// </summary>
        int ControlCountInLine { get; set; }

        /// <summary>
        /// Indicates that panel is in multiline mode. Control count in line must be greater than 0 and must have been set.
        /// </summary>
        bool IsMultiline { get; set; }
    }
}
