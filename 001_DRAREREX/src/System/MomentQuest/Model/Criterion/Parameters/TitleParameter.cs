/*
 * Parameter holding one title string, empty by default and serialized as Title; the setter
 * notifies listeners only when the text changes.
 */
using System;
using DRAREREX.Framework.Utility;
using System.Runtime.Serialization;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    [Serializable]
    public class TitleParameter : SerializableParameter
    {
        [Serialize("Title")] private string _title = string.Empty;

        public TitleParameter()
        {
        }

        public TitleParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public string Title
        {
            get { return _title; }
            set
            {
                // String inequality compares by value, so assigning the same text raises no
                // notification.
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged();
                }
            }
        }
    }
}
