using System;
using System.Runtime.Serialization;

using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// The ages, in years, a face search looks for (the face query's AgeSpan).
    /// </summary>
    [Serializable]
    public class AgeSpanParameter : SerializableParameter
    {
        public AgeSpanParameter()
        {
        }

        public AgeSpanParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        [Serialize("From")]
        private int _from;

        [Serialize("To")]
        private int _to;

        public int From
        {
            get { return _from; }
            set
            {
                if (_from != value)
                {
                    _from = value;
                    OnPropertyChanged(() => From);
                }
            }
        }

        public int To
        {
            get { return _to; }
            set
            {
                if (_to != value)
                {
                    _to = value;
                    OnPropertyChanged(() => To);
                }
            }
        }
    }
}
