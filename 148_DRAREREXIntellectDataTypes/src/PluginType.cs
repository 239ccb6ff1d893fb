namespace DRAREREX.Intellect.DataTypes
{
    public enum PluginType
    {
        /// <summary>
        /// ALL and Common are distinct values, not bit unions of the others.
        /// </summary>
        AccessManager = 1,
        PeopleCounter = 2,
        WorkTime = 3,
        ALL = 4,
        /// <summary>
        /// Общие плагины
        /// </summary>
        Common = 5,
        /// <summary>
        /// Section a person-tree report starts with until it is given its own.
        /// </summary>
        StateAnalytics = 6
    }
}
