/*
 * Holds three integer size settings for a telemetry panel: a panel width, a patrol panel height
 * and a header label height. Each starts at a fixed default and can be read or changed through a
 * plain property.
 */
using System;

namespace DRAREREX.Framework.UI.GraphicControls.TelemetryPanel
{
    /// <summary>
    /// Marked serializable so the runtime's serializers can store and restore a style's three size
    /// values.
    /// </summary>
    [Serializable]
    public class TelemetryPanelStyle
    {
        private const int DEFAULT_PANEL_WIDTH = 120;
        private const int DEFAULT_PATROL_PANEL_HEIGHT = 47;
        private const int DEFAULT_HEADER_LABEL_HEIGHT = 27;

        private int _patrolPanelHeight;
        private int _panelWidth;
        private int _headerLabelHeight;

        #region constructors
        /// <summary>
        /// Every new style starts from the three defaults, so a caller only sets the sizes it wants
        /// to change.
        /// </summary>
        public TelemetryPanelStyle()
        {
            _panelWidth = DEFAULT_PANEL_WIDTH;
            _patrolPanelHeight = DEFAULT_PATROL_PANEL_HEIGHT;
            _headerLabelHeight = DEFAULT_HEADER_LABEL_HEIGHT;
        }
        #endregion constructors

        #region properties

        public int PatrolPanelHeight
        {
            get { return _patrolPanelHeight; }
            // These setters store any int as given, including zero or negative values, with no
            // range check.
            set { _patrolPanelHeight = value; }
        }
        public int PanelWidth
        {
            get { return _panelWidth; }
            set { _panelWidth = value; }
        }
        public int HeaderLabelHeight
        {
            get { return _headerLabelHeight; }
            set { _headerLabelHeight = value; }
        }
        #endregion properties
    }
}
