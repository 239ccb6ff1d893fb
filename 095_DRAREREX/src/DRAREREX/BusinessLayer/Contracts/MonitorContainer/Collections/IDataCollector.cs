/*
 * Something that fills itself from an app-data reader through Load.
 */
namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.Collections
{
    public interface IDataCollector
    {
        void Load(IAppDataReader reader);
    }
}
