/*
 * Parameter holding one state string, empty by default and serialized as State; the setter
 * notifies listeners only when the text changes.
 */
using System;
using DRAREREX.Framework.Utility;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    [Serializable]
    public class StateParameter : SerializableParameter
    {
        [Serialize("State")] private string _state = string.Empty;

        public StateParameter()
        {
        }

        public StateParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public string State
        {
            get { return _state; }
            set
            {
                // String inequality compares by value, so assigning the same text raises no
                // notification.
                if (_state != value)
                {
                    _state = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
