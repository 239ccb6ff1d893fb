namespace DRAREREX.Intellect.DataTypes
{
    /// <summary>
    /// Zone with a link to its parent zone for building a hierarchy.
    /// </summary>
    public class RegionWithParent
    {
        /// <summary>
        /// Идентификатор зоны
        /// </summary>
        public string Id { set; get; }
        /// <summary>
        /// Имя зоны
        /// </summary>
        public string Name { set; get; }
        /// <summary>
        /// Идентификатор родительской зоны
        /// </summary>
        public string ParentId { set; get; }
    }
}
