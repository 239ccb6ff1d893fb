namespace DRAREREX.Reporting.FacePlugin.Contract
{
    using System;

    /// <summary>
    /// Face categories a result page can be filtered by, as category Uids on the face servers. Warning is the
    /// watch-list category, the one the face-service mock (057) marks its watch-list faces with.
    /// </summary>
    public static class FaceFilterCriteriaCategory
    {
        public static readonly Guid Warning = new Guid("1e1f42f8-3951-4d5b-958b-3cd18dbac6dc");
    }
}
