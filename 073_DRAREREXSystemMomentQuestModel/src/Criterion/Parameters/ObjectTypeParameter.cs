using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Norvivio.Bl.Vmda;
using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    /// <summary>
    /// Represents parameter of object type for detector search criterion.
    /// </summary>
    [Serializable]
    public class ObjectTypeParameter : SerializableParameter
    {
        public ObjectTypeParameter()
        {
            // The default object type applies only to new instances: no particular type, so any
            // tracked object matches.
            _objectType = Norvivio.Bl.Vmda.ObjectType.Unspecified;
        }

        /// <summary>
        /// Constructor is used for deserilization
        /// </summary>
        public ObjectTypeParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #region Serializable fields

        private const string ENTRY_OBJECT_TYPE = "ObjectType";

        /// <summary>
        /// Stored as an int, so renumbering ObjectType values would change what saved criteria
        /// restore.
        /// </summary>
        [Serialize(ENTRY_OBJECT_TYPE, Type = typeof(int))]
        private ObjectType _objectType;
        
        #endregion // /Serializable fields

        #region Public properties

        /// <summary>
        /// Object type to search
        /// </summary>
        public Norvivio.Bl.Vmda.ObjectType ObjectType
        {
            get { return _objectType; }
            set
            {
                if (_objectType == value)
                {
                    return;
                }

                _objectType = value;
                // The notification names the property.
                OnPropertyChanged(() => ObjectType);
            }
        }

        #endregion // /Public properties

        #region Overrides

        public override string ToString()
        {
            return string.Format("Enabled - {0}, Object type - {1}", Enabled, _objectType);
        }

        #endregion // /Overrides
    }
}
