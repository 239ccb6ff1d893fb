namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Undefined is the default value; the rest pick which searcher handles a query.
    /// </summary>
    public enum SearcherType
    {
        Undefined,
        LPR,
        Face,
        DetectorType,
        DetectorTypeEventInfo,
        Detector,
        DetectorEventInfo,
        // The search filters' name for no searcher (083 SearchFragmentDataFilter).
        None = Undefined
    }
}
