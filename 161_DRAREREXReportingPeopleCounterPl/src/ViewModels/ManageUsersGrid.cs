namespace DRAREREX.Reporting.PeopleCounterPlugin.ViewModels
{
    /// <summary>
    /// Grid с пользователями
    /// </summary>
    public class ManageUsersGrid
    {
        /// <summary>
        /// Открытый грид
        /// </summary>
        public string Data { get; set; }
    }
}
