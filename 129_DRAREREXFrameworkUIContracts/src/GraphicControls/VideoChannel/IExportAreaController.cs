using System;
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents controller of exported archive area (it means the specific video export which initiated on the client side).
    /// </summary>
    public interface IExportAreaController : IDisposable
    {
        /// <summary>
        /// Gets collection of masked areas.
        /// </summary>
        IEnumerable<PointF[]> PrivacyMask { get; }

        /// <summary>
        /// Gets export area.
        /// </summary>
        RectangleF ExportArea { get; }

        /// <summary>
        /// Gets whether the exported video consists the masked areas or not.
        /// </summary>
        bool UnmaskObjects { get; }

        /// <summary>
        /// Gets identificators of tracks that should be unmasked within present video export area.
        /// </summary>
        IDictionary<string, ISet<uint>> UnmaskedTracks { get; }
    }
}
