namespace DRAREREX.Reporting.FacePlugin.Contract
{
    using DRAREREX.Reporting.Plugin.Attributes;

    public enum FaceFilterCriteria
    {
        /// <summary>
        /// The localized name comes from the resource key; the enum member name itself is not shown
        /// to users.
        /// </summary>
        [LocalizedDisplayName("FaceFilterCriteria_Category", ResourceType = typeof(Resources))]
        /// <summary>
        /// Фильтр по категории лица
        /// </summary>
        Category,

        /// <summary>
        /// Фильтр по схожести кандидата
        /// </summary>
        Similarity
    }
}
