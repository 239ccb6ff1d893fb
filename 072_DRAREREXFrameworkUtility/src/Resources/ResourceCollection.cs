/*
 * A serializable list of ResourceId entries, written through the base serializer as a version
 * entry followed by the list.
 */
using System.Runtime.Serialization;

namespace DRAREREX.Framework.Utility.Resources
{
    /// <summary>
    /// Represents colletion of resources, that will need to be retreived.
    /// </summary>
    [Serializable]
    public class ResourceCollection : SerializableObject2
    {
        private const int SERIALIZATION_VERSION = 1;
        private const string ENTRY_RESOURCES = "Resources";

        private List<ResourceId> _resources;

        public ResourceCollection()
        {
            _resources = [];
        }

        protected ResourceCollection(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        protected override void Serialize(StreamingInfo info)
        {
            // Version 1 is set and written before the list, so a reader knows which layout
            // follows.
            info.Version = SERIALIZATION_VERSION;
            info.Serialize(GetVersionEntry(GetType()), ref info.Version, null);
            info.Serialize(ENTRY_RESOURCES, ref _resources);
        }

        public IEnumerable<T> GetResources<T>()
            where T : ResourceId
        {
            // Cast is lazy: an element that is not a T throws InvalidCastException only when
            // enumerated, and the result keeps the list that was present at call time.
            return _resources.Cast<T>();
        }

        public void SetResources<T>(IEnumerable<T> resources)
            where T : ResourceId
        {
            // Copies into a new list, so later changes to the source sequence don't affect the
            // collection.
            _resources = [.. resources.Cast<ResourceId>()];
        }
    }
}
