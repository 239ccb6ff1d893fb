/*
 * Carries three boolean report switches that are set only in the constructor. The private setters
 * let callers read them, and nothing shown here changes them afterwards.
 */
namespace DRAREREX.Intellect.CommonPluginDataSource.Common
{
    public class CommonPluginConfigSettings
    {
        public CommonPluginConfigSettings(bool parseLevels, bool combineLevelsColumns, bool addPermanentLevelsAccessColumn)
        {
            ParseLevels = parseLevels;
            CombineLevelsColumns = combineLevelsColumns;
            AddPermanentLevelsAccessColumn = addPermanentLevelsAccessColumn;
        }

        public bool ParseLevels { get; private set; }

        public bool CombineLevelsColumns { get; private set; }

        public bool AddPermanentLevelsAccessColumn { get; private set; }
    }
}
