/*
 * A public-field record of one checklist entry: enabled and changed flags plus a name and a
 * description.
 */
namespace DRAREREX.Intellect.CommonPluginDataSource.Contracts
{
    public class CheckListWithDescriptionData
    {
        public bool IsEnabled;
        public bool IsChanged;
        public string Name;
        public string Description;
    }

}
