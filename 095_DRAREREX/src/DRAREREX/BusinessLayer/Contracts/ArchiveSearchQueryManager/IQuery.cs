namespace DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager
{
    /// <summary>
    /// Saved archive search query; Clone gives a separate instance to edit without touching the
    /// stored one.
    /// </summary>
    public interface IQuery
    {
        string Id { get; set; }
        string Name { get; set; }
        ICriterion Criterion { get; set; }

        IQuery Clone();

        /// <summary>
        /// A read-only query's criterion is shown but not edited (073's MqController).
        /// </summary>
        bool IsReadOnly { get; }
    }
}
