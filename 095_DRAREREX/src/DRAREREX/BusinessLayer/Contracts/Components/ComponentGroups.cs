namespace DRAREREX.BusinessLayer.Contracts.Components
{
    /// <summary>
    /// The groups a component (camera, ACFA or common device) belongs to; the root group is always among them.
    /// </summary>
    public class ComponentGroups
    {
        /// <summary>
        /// The component's access point.
        /// </summary>
        public string Name { get; set; }

        public string Accesspoint => Name;

        public string[] GroupIds { get; set; }
    }
}
