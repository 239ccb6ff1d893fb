using System;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents time compressor play control.
    /// </summary>
    public interface ITimeCompressorPlayControl : IWidget
    {
        /// <summary>
        /// Gets object count.
        /// </summary>
        ushort ObjectCount { get; }

        /// <summary>
        /// Gets or sets pause state.
        /// </summary>
        bool IsPause { get; set; }

        /// <summary>
        /// Event is fired when the object count is changed.
        /// </summary>
        event EventHandler ObjectCountChanged;

        /// <summary>
        /// Event is fired when the play state is changed.
        /// </summary>
        event EventHandler PlayStateChanged;

        /// <summary>
        /// Event is fired when reset button is clicked.
        /// </summary>
        event EventHandler ResetRequested;

        /// <summary>
        /// Increases play speed.
        /// </summary>
        void IncreasePlaySpeed();

        /// <summary>
        /// Decreases play speed.
        /// </summary>
        void DecreasePlaySpeed();
    }
}
