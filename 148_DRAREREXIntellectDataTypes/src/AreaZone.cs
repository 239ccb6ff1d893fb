namespace DRAREREX.Intellect.DataTypes
{
    /// <summary>
    /// Same shape as RegionWithParent; the two are kept as separate types.
    /// </summary>
    public class AreaZone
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
