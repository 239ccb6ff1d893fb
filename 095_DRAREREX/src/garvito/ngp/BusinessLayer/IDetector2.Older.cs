namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The older members of a detector that the journal (111 SystemJournalMessageConverter, 119's journal filters)
    /// reads: its index on its detector engine, which a system message's DetectorIndex parameter gives, and its
    /// automatic rules.
    /// </summary>
    public partial interface IDetector2
    {
        int Id { get; }

        DetectorAutoRules AutomaticRules { get; }
    }
}
