namespace DRAREREX.Reporting.CustomerBehaviorPlugin.ViewModels
{
    /// <summary>
    /// The users grid of the report-rights page: the users as one JSON string.
    /// </summary>
    public class ManageUsersGrid
    {
        public string Data { get; set; }
    }
}
