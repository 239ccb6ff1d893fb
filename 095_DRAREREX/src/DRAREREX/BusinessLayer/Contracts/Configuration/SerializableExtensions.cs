/*
 * Adds a Clone extension for reference types that rejects null through Guard.ArgumentNotNull and
 * returns SerializeHelper.DeepCopy of the object.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public static class SerializableExtensions
    {
        public static T Clone<T>(this T serializableObject) where T : class
        {
            Guard.ArgumentNotNull(serializableObject, nameof(serializableObject));
            return SerializeHelper.DeepCopy(serializableObject);
        }
    }
}
