using System;
using System.Runtime.Serialization;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using Axiom.Math;

namespace DRAREREX.BusinessLayer.Model.Map
{
    /// <summary>
    /// Map's macros marker.
    /// </summary>
    [Serializable]
    public class MacroMarker : Marker
    {
        private const string ENTRY_SHOW_BUTTONS = "show_buttons";

        /// <summary>
        /// Shows macro buttons on a map
        /// </summary>
        public bool ShowButtons
        {
            // The default is true, so markers created without stored data show their buttons.
            get { return _showButtons; }
            set
            {
                if (_showButtons != value)
                {
                    _showButtons = value;
                    // Raises the update only when the value actually changes.
                    OnUpdated(true);
                }
            }
        }

        /// <summary>
        /// Show macro buttons
        /// </summary>
        private bool _showButtons = true;

        /// <summary>Initializes a new instance of the <see cref="MacroMarker"/> class.</summary>
        /// <param name="componentName">Name of the component.</param>
        /// <param name="domain">The domain.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when <paramref name="componentName" /> is <c>null</c>.
        /// - or -
        /// <paramref name="domain" /> is <c>null</c>.
        /// </exception>
        public MacroMarker(string componentName, string domain) :
            base(componentName, Vector3.Zero, domain)
        { }

        /// <summary>Initializes a new instance of the <see cref="MacroMarker" /> class.</summary>
        /// <param name="info">The <see cref="SerializationInfo" /> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="info"/> parameter is <c>null</c>.</exception>
        protected MacroMarker(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        /// <inheritdoc/>
        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);

            // Passed by ref so that when reading, the stored value goes straight into the field
            // without raising OnUpdated.
            info.Serialize(ENTRY_SHOW_BUTTONS, ref _showButtons);
        }
    }
}
