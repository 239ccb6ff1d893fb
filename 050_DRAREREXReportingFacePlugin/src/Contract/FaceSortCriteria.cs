namespace DRAREREX.Reporting.FacePlugin.Contract
{
    using DRAREREX.Reporting.Plugin.Attributes;

    /// <summary>
    /// Each criterion has its own resource key for its display name.
    /// </summary>
    public enum FaceSortCriteria
    {
        /// <summary>
        /// Time is the first member, so it is the default value of this enum.
        /// </summary>
        [LocalizedDisplayName("FaceSortCriteria_Time", ResourceType = typeof(Resources))]
        /// <summary>
        /// Сортировка по времени и дате
        /// </summary>
        Time,

        [LocalizedDisplayName("FaceSortCriteria_Similarity", ResourceType = typeof(Resources))]
        /// <summary>
        /// Сортировка по схожести
        /// </summary>
        Similarity,

        [LocalizedDisplayName("FaceSortCriteria_Camera", ResourceType = typeof(Resources))]
        /// <summary>
        /// Сортировка по камере
        /// </summary>
        Camera
    }
}
