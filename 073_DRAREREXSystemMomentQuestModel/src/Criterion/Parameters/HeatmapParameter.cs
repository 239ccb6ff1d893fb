/*
 * Holds a single show-heatmap flag, tagged for serialization under "show_heatmap", and sets the
 * inherited Enabled flag to true in both constructors.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Represents parameter of heatmap display.
    /// </summary>
    [Serializable]
    public class HeatmapParameter : SerializableParameter
    {
        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public HeatmapParameter()
        {
            Enabled = true;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected HeatmapParameter(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // This body runs after the base call, so any Enabled value restored there is
            // overwritten with true.
            Enabled = true;
        }

        #region Serializable fields

        private const string ENTRY_SHOW_HEATMAP = "show_heatmap";

        /// <summary>
        /// Has no initializer and no constructor assignment, so it starts false on new instances.
        /// </summary>
        [Serialize(ENTRY_SHOW_HEATMAP)]
        private bool _showHeatmap;

        #endregion // /Serializable fields

        #region Public properties

        /// <summary>
        /// Show heatmap
        /// </summary>
        public bool ShowHeatmap
        {
            get { return _showHeatmap; }
            set
            {
                // Skips OnPropertyChanged when the flag is unchanged.
                if (_showHeatmap != value)
                {
                    _showHeatmap = value;
                    OnPropertyChanged(() => ShowHeatmap);
                }
            }
        }

        #endregion // /Public properties

        #region Overrides

        /// <summary>
        /// Enabled reads true unless it has been changed since construction, because both
        /// constructors set it.
        /// </summary>
        public override string ToString()
        {
            return String.Format("Enabled - {0}, Show heatmap - {1}", Enabled, ShowHeatmap);
        }
        #endregion // /Overrides
    }
}
