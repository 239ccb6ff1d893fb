/*
 * Holds two independent flags for an enter/exit search condition, each tagged for serialization by
 * an ENTRY_ key. Nothing ties the flags together, so both may be true or both false. ToString
 * reports them along with the inherited Enabled flag.
 */
using System;
using System.Runtime.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Represents parameter of enter and exit objects for search criterion.
    /// </summary>
    [Serializable]
    public class EnterOrExitParameter : SerializableParameter
    {
        /// <summary>
        /// New instances start with enter selected and exit cleared. The deserialization
        /// constructor does not repeat this, so any flag its base call leaves unassigned stays at
        /// the bool default, false.
        /// </summary>
        public EnterOrExitParameter()
        {
            _isEnter = true;
            _isExit = false;
        }

        public EnterOrExitParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #region Serializable fields

        private const string ENTRY_IS_ENTER   = "IsEnter";
        private const string ENTRY_IS_EXIT    = "IsExit";

        [Serialize(ENTRY_IS_ENTER)]
        private bool _isEnter;

        [Serialize(ENTRY_IS_EXIT)]
        private bool _isExit;

        #endregion // /Serializable fields

        #region Public properties

        /// <summary>
        /// Is enter attribute.
        /// </summary>
        public bool IsEnter 
        { 
            get { return _isEnter; }
            set
            {
                // An unchanged value returns without calling OnPropertyChanged; the IsExit setter
                // uses the same guard.
                if (_isEnter != value)
                {
                    _isEnter = value;
                    OnPropertyChanged(() => IsEnter);
                }
            }
        }

        /// <summary>
        /// is Exit attribute.
        /// </summary>
        public bool IsExit 
        {
            get { return _isExit; }
            set
            {
                if (_isExit != value)
                {
                    _isExit = value;
                    OnPropertyChanged(() => IsExit);
                }
            }
        }

        #endregion // /Public properties

        #region Overrides
        
        public override string ToString()
        {
            return String.Format("Enabled - {0}, IsEnter - {1}, IsExit - {2}", Enabled, _isEnter, _isExit);
        }

        #endregion // /Overrides

    }
}
