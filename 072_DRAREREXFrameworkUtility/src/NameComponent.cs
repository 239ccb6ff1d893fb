namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Operates with String properties of Name object.
    /// </summary>
    public struct NameComponent
    {
        /// <summary>
        /// Holds an id and a kind as given; neither is checked, so either may be null or empty.
        /// </summary>
        public NameComponent(string id, string kind)
        {
            Id = id;
            Kind = kind;
        }
        public string Id { get; }
        public string Kind { get; }
    };
}
