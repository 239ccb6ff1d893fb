/*
 * Holds the folder for imported video; Save keeps changes, CancelChanges drops them.
 */
namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IImportUserSettings
    {
        string PathToDirectoryOfImportingVideo { get; set; }
        void Save();
        void CancelChanges();
    }
}
