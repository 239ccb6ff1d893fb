/*
 * Describes a new archive template for the archive configuration dialog. It exposes the settings'
 * Name and Color plus a fixed ArchiveType of Raw as grid properties, and builds candidate volumes
 * from the host's file system. Raw candidates are usable files that no existing archive already
 * lists among its volume files, folder candidates are folders that pass the host-aware check, and
 * there are no shared candidates. The template stays invalid until an unused volume is selected,
 * and picking a color while the name is still null fills in a name derived from that color.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using DRAREREX.BusinessLayer.NGP;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;
using System.Linq;
using System.Threading.Tasks;

using IArchiveVolume = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog.Older.IArchiveVolume;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
  public sealed class ArchiveTemplateTypeDescriptor : BaseCommonArchiveDescriptor, ICommonArchiveTypeDescriptor
  {
    public const String VOLUME_SETTINGS = "Volumes";

    private readonly ISettings _settingsObject;

    public ArchiveTemplateTypeDescriptor(ISettings settingsObject, IHost host)
      : base(true, settingsObject)
    {
      Host = Guard.ArgumentNotNull(host, "host");
      _settingsObject = Guard.ArgumentNotNull(settingsObject, "settingsObject");
      // Runs after Host and _settingsObject are assigned, so any override it reaches, such as
      // GetObjectPropertiesCollection reading _settingsObject, sees them set.
      InitializePropertyDescriptors();
    }

    /// <summary>
    /// The three properties below read and write the descriptors keyed "Name", "Color" and
    /// "ArchiveType" that GetObjectPropertiesCollection builds.
    /// </summary>
    public override String ArchiveName
    {
      get { return GetPropertyValue<String>("Name"); }
      set { SetPropertyValue("Name", value); }
    }

    public override Color ArchiveColor
    {
      get { return GetPropertyValue<Color>("Color"); }
      set { SetPropertyValue("Color", value); }
    }

    public override EArchiveType ArchiveType
    {
      get { return GetPropertyValue<EArchiveType>("ArchiveType"); }
      set { SetPropertyValue("ArchiveType", value); }
    }

    public override IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory)
    {
      return winFormsControlsFactory.CreateArchiveTemplateEditor();
    }

    protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
    {
      var result = new List<PropertyDescriptor>();
      // Only the settings keys Name and Color get a descriptor; every other key of the settings
      // descriptor is left out of the grid.
      foreach (var templateProperty in _settingsObject.SettingsDescriptor.Properties)
      {
        switch (templateProperty.Key)
        {
          case "Name":
            result.Add(getNamePropertyDescriptor(templateProperty.Value));
            break;
          case "Color":
            result.Add(getColorPropertyDescriptor(templateProperty.Value));
            break;
        }
      }

      // ArchiveType is not a setting but a plain value descriptor that starts as Raw.
      result.Add(new ValuePropertyDescriptor("ArchiveType", EArchiveType.Raw));
      return result;
    }

    protected override IEnumerable<IArchiveVolume> CreateSharedVolumes()
    {
      return Enumerable.Empty<IArchiveVolume>();
    }

    protected override IEnumerable<IArchiveVolume> CreateRawVolumes()
    {
      var result = new ConcurrentBag<IArchiveVolume>();

      // Files are checked in parallel, up to one worker per processor, and gathered in a
      // ConcurrentBag, so the returned order does not follow the file system's order.
      Parallel.ForEach(Host.FileSystem.GetFiles(true, null), new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount }, file =>
      {
        if (!file.CanVolumeBeUsedForArchive()) return;
        // Skips a file already listed in any existing archive's VolumeFiles, so it is not offered
        // as a new volume.
        if (Host.Archives.Any(o => o.VolumeFiles.Contains(file))) return;

        var volumeType = new ArchiveVolumeTypeDescriptor(this, file);
        result.Add(volumeType);
      });

      return result;
    }

    protected override IEnumerable<IArchiveVolume> CreateFolderVolumes()
    {
      var result = new ConcurrentBag<IArchiveVolume>();

      Parallel.ForEach(Host.FileSystem.GetFolders(true, null), new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount }, (folder) =>
      {
        if (!folder.CanVolumeBeUsedForArchive(Host)) return;

        var volumeType = new ArchiveVolumeTypeDescriptor(this, folder);
        result.Add(volumeType);
      });

      return result;
    }

    protected override EditingStatus HasChanges()
    {
      EditingStatus baseResult = base.HasChanges();
      // Even an otherwise valid template stays Invalid while no unused volume is selected; for
      // example, with three candidates and none ticked, the result is Invalid.
      if (baseResult == EditingStatus.Invalid ||
        !Volumes.OfType<IUnusedArchiveVolume>().Any(volume => volume.IsSelected)) { return EditingStatus.Invalid; }
      return baseResult;
    }

    protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
    {
      base.OnObjectPropertyChanged(args);
      // A default name is set only while the name is still null, so a name the user already
      // entered is not replaced by later color changes.
      if (args.PropertyName == "Color" && ArchiveName == null)
      {
        ArchiveName = ObjectNamingService.GetArchiveDisplayNameForTemplate(String.Empty, ArchiveColor);
      }
    }

    private SettingsPropertyDescriptor getColorPropertyDescriptor(ISettingsProperty colorSetting)
    {
      return new SettingsPropertyDescriptor(_settingsObject, colorSetting);
    }

    private SettingsPropertyDescriptor getNamePropertyDescriptor(ISettingsProperty nameSetting)
    {
      return new SettingsPropertyDescriptor(_settingsObject, nameSetting);
    }
  }
}
