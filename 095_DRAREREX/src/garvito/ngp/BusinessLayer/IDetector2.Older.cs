namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The older members of a detector that the journal (111 SystemJournalMessageConverter) reads: its index on its
    /// detector engine, which a system message's DetectorIndex parameter gives.
    /// </summary>
    public partial interface IDetector2
    {
        int Id { get; }
    }
}
