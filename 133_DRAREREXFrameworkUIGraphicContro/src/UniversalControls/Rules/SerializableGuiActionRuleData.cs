/*
 * Base for serializable rule data. The deserializing constructor passes VersionCheck.Minimum to
 * SerializableObject, and Serialize turns the object into a string through SerializeHelper, so
 * subclasses such as SearchArchiveRuleData get a string form without extra code.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    using global::System.Runtime.Serialization;

    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.Utility;

    [global::System.Serializable]
    public abstract class SerializableGuiActionRuleData : SerializableObject
    {
        protected SerializableGuiActionRuleData()
        {
        }
        protected SerializableGuiActionRuleData(SerializationInfo info, StreamingContext context)
            : base(info, context, VersionCheck.Minimum)
        {
        }

        public string Serialize()
        {
            return SerializeHelper.SerializeToString(this);
        }
    }
}
