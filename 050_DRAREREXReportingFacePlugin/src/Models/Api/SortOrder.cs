namespace DRAREREX.Reporting.FacePlugin.Models.Api 
{ 
    using System; 
    using DRAREREX.Reporting.Plugin.Attributes;

    /// <summary> 
    /// Порядок сортировки 
    /// </summary> 
    [Serializable] 
    public enum SortOrder 
    { 
        /// <summary>
        /// Descending is 0, so an unset SortOrder means descending.
        /// </summary>
        [LocalizedDisplayName("SortOrder_Descending", ResourceType = typeof(Resources))]
        /// <summary> 
        /// По убыванию 
        /// </summary> 
        Descending,

        /// <summary>
        /// Adding members before these would shift their numeric values and change what already
        /// serialized values mean.
        /// </summary>
        [LocalizedDisplayName("SortOrder_Ascending", ResourceType = typeof(Resources))]
        /// <summary> 
        /// По возрастанию 
        /// </summary> 
        Ascending 
    } 
} 
