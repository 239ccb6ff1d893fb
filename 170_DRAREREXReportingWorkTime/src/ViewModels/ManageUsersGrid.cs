namespace DRAREREX.Reporting.WorkTime.ViewModels
{
    /// <summary>
    /// Carries the settings pages' tree (users, reports, external regions) as a single JSON string, as each plug-in's
    /// ManageUsersGrid does.
    /// </summary>
    public class ManageUsersGrid
    {
        public string Data { get; set; }
    }
}
