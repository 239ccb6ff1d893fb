using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
   /// <summary>
   /// Entry of ArchiveSelectorView's archive list: shows the archive's name (or "not selected" for
   /// the empty entry, a null archive) and is equal to any entry for the same archive.
   /// </summary>
   public class ArchiveAdapter
   {
      public ArchiveAdapter(IArchive archiveUnit)
      {
         ArchiveUnit = archiveUnit;
      }

      public IArchive ArchiveUnit { get; }

      public override bool Equals(object obj)
      {
         return obj is ArchiveAdapter other && Equals(ArchiveUnit, other.ArchiveUnit);
      }

      public override int GetHashCode()
      {
         return ArchiveUnit?.GetHashCode() ?? 0;
      }

      public override string ToString()
      {
         return ArchiveUnit == null ? StringResources.DiscoveredIpDeviceManager_ArchiveSelectorView_ArchiveNotSelected : ArchiveUnit.DisplayName;
      }
   }
}
