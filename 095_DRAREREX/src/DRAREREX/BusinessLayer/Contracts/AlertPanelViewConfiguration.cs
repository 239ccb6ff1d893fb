/*
 * Holds an alert panel's layout settings (middle split percent, opening state, panel state,
 * controls per line and event filter) and carries them through .NET ISerializable under fixed
 * string keys. It can also copy them from the Norvivio.Bl.Layout type of the same name by casting
 * each enum. Every constructor except the default one assigns through the properties, so the
 * MiddlePercent setter clamps the stored percent. Equality compares all five values, and the ==
 * and != operators route through Object.Equals to the Equals override.
 */
using System;
using System.Runtime.Serialization;
using Norvivio.Bl.Layout;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Alert;

namespace DRAREREX.BusinessLayer.Contracts
{
    [Serializable]
    public class AlertPanelViewConfiguration : ISerializable
    {
		/// <summary>
		/// GetObjectData and the deserializing constructor must use the same key strings, or data
		/// written earlier can no longer be read.
		/// </summary>
		const string ENTRY_ALERT_PANEL_STATE = "AlertPanelViewState.AlertPanelState";
		const string ENTRY_OPENING_STATE = "AlertPanelViewState.OpeningState";
		const string ENTRY_MIDDLE_PERCENT = "AlertPanelViewState.MiddlePercent";
        const string ENTRY_CONTROL_COUNT_IN_LINE = "AlertPanelViewState.ControlCountInLine";
        const string ENTRY_ALERT_PANEL_FILTER = "AlertPanelViewState.AlertPanelFilter";

        /// <summary>
        /// Floor for MiddlePercent: the setter raises any smaller value to this, e.g. 0.05 becomes
        /// 0.17 while 0.5 is kept.
        /// </summary>
        public const float MIN_MIDDLE_PERCENT_VALUE = 0.17f;

        private float _middlePercent;
        private AlertPanelOpeningState _openingState;
        private AlertPanelState _alertPanelState;
        private int _controlCountInLine;
        private AlertPanelEventFilter _alertPanelFilter;

		/// <summary>
		/// OpeningState is not set here and keeps its enum zero value.
		/// </summary>
		public AlertPanelViewConfiguration()
        {
			_middlePercent = MIN_MIDDLE_PERCENT_VALUE;
            _controlCountInLine = 1;
            _alertPanelFilter = AlertPanelEventFilter.All;
            _alertPanelState = AlertPanelState.ArchiveAlert;
		}
 
		/// <summary>
		/// This constructor does not chain to the default one, so any value it skips keeps its
		/// field default rather than the defaults above.
		/// </summary>
		public AlertPanelViewConfiguration(SerializationInfo info, StreamingContext context)
        {
            MiddlePercent = info.GetSingle(ENTRY_MIDDLE_PERCENT);
            OpeningState = (AlertPanelOpeningState)info.GetValue(ENTRY_OPENING_STATE, typeof(AlertPanelOpeningState));
            object alertState = info.GetValue(ENTRY_ALERT_PANEL_STATE, typeof(AlertPanelState));

            AlertPanelState = (AlertPanelState)alertState;
            ControlCountInLine = info.GetInt32(ENTRY_CONTROL_COUNT_IN_LINE);
            // A failure reading the filter entry, such as the entry being absent from the stream,
            // is swallowed and the filter stays at its enum zero value, not All.
            try 
            {
                AlertPanelEventFilter = (AlertPanelEventFilter)info.GetValue(ENTRY_ALERT_PANEL_FILTER, typeof(AlertPanelEventFilter));
            }
            catch { }
        }

        /// <summary>
        /// Each enum cast maps by underlying number, so the enums on both sides must keep matching
        /// numeric values.
        /// </summary>
        public AlertPanelViewConfiguration(Norvivio.Bl.Layout.AlertPanelViewConfiguration panelState)
        {
            MiddlePercent = (float)panelState.MiddlePercent;
            OpeningState = (AlertPanelOpeningState)panelState.OpeningState;
            AlertPanelState = (AlertPanelState)panelState.PanelState;
            ControlCountInLine = panelState.ControlCountInLine;
            AlertPanelEventFilter = (AlertPanelEventFilter)panelState.EventFilterMask;
        }

        #region Equality members 
        /// <summary>
        /// Object.Equals returns true for the same reference or two nulls, false when only one side
        /// is null, and otherwise calls the Equals(object) override.
        /// </summary>
        public static bool operator== (AlertPanelViewConfiguration first, AlertPanelViewConfiguration second)
        {
            return Object.Equals(first, second);
        }

        public static bool operator != (AlertPanelViewConfiguration first, AlertPanelViewConfiguration second)
        {
            return !Object.Equals(first, second);
        }
        #endregion

        // ISerializable members		
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the five values under the same keys the deserializing constructor reads back.
            info.AddValue(ENTRY_ALERT_PANEL_STATE, AlertPanelState);
            info.AddValue(ENTRY_OPENING_STATE, OpeningState);
            info.AddValue(ENTRY_MIDDLE_PERCENT, MiddlePercent);
            info.AddValue(ENTRY_CONTROL_COUNT_IN_LINE, ControlCountInLine);
            info.AddValue(ENTRY_ALERT_PANEL_FILTER, AlertPanelEventFilter);
        }

        public AlertPanelEventFilter AlertPanelEventFilter 
        {
            get { return _alertPanelFilter; } 
            set 
            { 
                _alertPanelFilter = value;
            } 
        }

        public int ControlCountInLine
        {
            get { return _controlCountInLine; }
            set
            {
                _controlCountInLine = value;
            }
        }

        public AlertPanelState AlertPanelState
        {
            get { return _alertPanelState; }
            set 
            { 
                _alertPanelState = value; 
            }
        }

        public AlertPanelOpeningState OpeningState 
        {
            get { return _openingState; }
            set { _openingState = value; }
        }

        public float MiddlePercent
        {
            get { return _middlePercent; }
            set
            {
                if (value < MIN_MIDDLE_PERCENT_VALUE)
                {
                    _middlePercent = MIN_MIDDLE_PERCENT_VALUE;
                    return;
                }

                _middlePercent = value;
            }
        }

		/// <summary>
		/// Because other is typed object, the first check is a plain reference comparison and does
		/// not use the overloaded operator.
		/// </summary>
		public override bool Equals(object other)
		{
            if (this == other) return true;
            
            AlertPanelViewConfiguration obj = other as AlertPanelViewConfiguration;
            
            if (obj == null) return false;

            return Equals(obj);
		}

		/// <summary>
		/// The float is compared with MathHelper.FloatEqual, and the other four values are compared
		/// exactly.
		/// </summary>
		public bool Equals(AlertPanelViewConfiguration obj)
		{
			return obj != null &&
				   MathHelper.FloatEqual(obj.MiddlePercent, MiddlePercent) &&
				   obj.OpeningState == OpeningState && obj.AlertPanelState.Equals(AlertPanelState) && 
                obj.ControlCountInLine == ControlCountInLine && obj.AlertPanelEventFilter == AlertPanelEventFilter;
		}

        /// <summary>
        /// Chains the same five values Equals compares, starting from seed 23.
        /// </summary>
        public override int GetHashCode()
        {
            return 23.Hash(MiddlePercent).Hash(OpeningState).Hash(AlertPanelState).Hash(ControlCountInLine).Hash(AlertPanelEventFilter);
        }
    }
}
