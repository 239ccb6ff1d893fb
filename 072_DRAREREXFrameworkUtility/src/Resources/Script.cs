using System;

namespace DRAREREX.Framework.Utility.Resources
{
    /// <summary>
    /// Resource ID.
    /// </summary>
    [Serializable]
    public class ResourceId
    {
        /// <summary>
        /// Serialization stores these fields by name, so renaming them breaks previously stored
        /// data.
        /// </summary>
        public Guid Id;
        public string Name;
    }

    /// <summary>
    /// Lua script description.
    /// </summary>
    [Serializable]
    public class Script: ResourceId
    {

        /// <summary>
        /// Lua script content.
        /// </summary>
        public string Text;
    }
}
