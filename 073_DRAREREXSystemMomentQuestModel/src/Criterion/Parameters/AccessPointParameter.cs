/*
 * Holds one access point string as a serializable criterion parameter, saved under a Serialize
 * key. The setter compares by string value and raises a change notification only when the text
 * actually differs.
 */
namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    using global::System;
    using global::System.Runtime.Serialization;
    using Framework.Utility;

    [Serializable]
    public class AccessPointParameter : SerializableParameter
    {
        [Serialize("AccessPoint")]
        private string _accessPoint = string.Empty;

        public string AccessPoint
        {
            get => _accessPoint;
            set
            {
                if (_accessPoint != value)
                {
                    _accessPoint = value;
                    OnPropertyChanged();
                }
            }
        }

        public AccessPointParameter()
        {
        }

        /// <summary>
        /// Does no work of its own beyond the base deserialization constructor, so the default
        /// empty string holds until that constructor assigns something.
        /// </summary>
        public AccessPointParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
