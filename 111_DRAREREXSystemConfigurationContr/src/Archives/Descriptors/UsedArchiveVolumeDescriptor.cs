/*
 * Represents a volume already belonging to an archive, either a whole partition or a file under an
 * optional root folder, with its space figures, live status and pending user requests. The private
 * constructor sets the name, archive type, size and initial read-only state for both forms, and
 * the public ones add space figures, which Update refreshes for the folder form. A pending delete
 * or format, or a ReadOnly value that differs from what the file's permissions imply, makes
 * HasChanges report Changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive.VolumeInformation;

using IArchiveTypeDescriptor = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog.ICommonArchiveTypeDescriptor;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
  public sealed class UsedArchiveVolumeDescriptor : BaseArchiveVolumeDescriptor, IUsedArchiveVolume
  {
    private readonly RemoteFolder _rootFolder;
    private bool _readOnly;

    #region IUsedArchiveVolume Members

    private UsedArchiveVolumeDescriptor(IArchiveTypeDescriptor archiveDescriptor, string name, RemoteFile archiveFile, ArchiveFileType archiveFileType, bool isFailoverMode)
      : base(String.IsNullOrEmpty(name) ? archiveFile.Path : name, archiveDescriptor, archiveFile, archiveFileType)
    {
      ArchiveType = (archiveFile.IsShared()) ? EArchiveType.RemoteArchive : EArchiveType.Raw;
      ArchiveSizeInBytes = archiveFile.GetSize();
      Status = VolumeStatus.Incomplete;
      // Permissions below ReadWrite start the volume as read-only; HasChanges later compares
      // ReadOnly against this same test.
      _readOnly = File.Permissions < FSPermissions.ReadWrite;
      IsFailoverMode = isFailoverMode;
    }

    public UsedArchiveVolumeDescriptor(IArchiveTypeDescriptor archiveDescriptor, RemoteFile partition, bool isFailoverMode)
      : this(archiveDescriptor, partition.GetName(), partition, ArchiveFileType.Partition, isFailoverMode)
    {
      // A partition counts as fully used: for a 500 GB partition, used and total are both 500 GB
      // and free is 0.
      UsedSpace = partition.GetSize();
      FreeSpace = 0;
      TotalSpace = UsedSpace;
    }

    public UsedArchiveVolumeDescriptor(IArchiveTypeDescriptor archiveDescriptor, RemoteFolder rootFolder, RemoteFile archiveFile, bool isFailoverMode)
      : this(archiveDescriptor, (rootFolder != null) ? rootFolder.GetName() : archiveFile.Path, archiveFile, ArchiveFileType.File, isFailoverMode)
    {
      _rootFolder = rootFolder;

      // Without a root folder the space figures are not set here, and Update leaves them unchanged
      // too.
      if (_rootFolder != null)
      {
        UsedSpace = rootFolder.GetUsedSpace();
        FreeSpace = rootFolder.GetFreeSpace();
        TotalSpace = rootFolder.GetTotalSpace();
      }
    }

    public bool ShouldBeDeleted
    {
      get; private set;
    }

    public bool CanBeDeleted
    {
      get
      {
        // Reads the archive descriptor's flag, which RequestToRemoveVolume asks it to recompute.
        return ArchiveDescriptor.IsDeleteVolumeAvailable;
      }
    }

    public bool ReadOnly
    {
      get { return _readOnly; }
      set
      {
        if (_readOnly == value) { return; }
        _readOnly = value;
        // Listeners must watch for the name "VolumeReadOnly", not "ReadOnly".
        OnPropertyChanged("VolumeReadOnly");
        UpdateEditingStatus();
      }
    }

    public bool IsFailoverMode { get; private set; }

    public VolumeStatus Status { get; private set; }

    public double StatusProgress { get; private set; }

    public int StatusUsage { get; private set; }

    public void SetStatus(VolumeStatus status, double statusProgress = 0, double usage = 0)
    {
      // A call with the same status, an equal progress and the same truncated usage raises no
      // event; usage is cut to an int, so 42.9 and 42.1 both store 42.
      if ((Status == status) && (StatusProgress.DoubleEqual(statusProgress)) && (StatusUsage == (int)usage)) { return; }
      Status = status;
      StatusProgress = statusProgress;
      StatusUsage = (int)usage;
      OnPropertyChanged("VolumeStatus");
    }

    public void RequestToRemoveVolume()
    {
      Log.Info("[UsedArchiveVolumeDescriptor]: RequestToRemoveVolume - User request delete volume <{0}>", Name);
      ShouldBeDeleted = true;
      ArchiveDescriptor.UpdateDeleteVolumeAvailability();
      UpdateEditingStatus();
    }

    public void RequestToFormatVolume()
    {
      Log.Info("[UsedArchiveVolumeDescriptor]: RequestToFormatVolume - User request format volume <{0}>", Name);
      ShouldBeFormatted = true;
      UpdateEditingStatus();
    }

    #endregion

    #region BaseArchiveVolumeDescriptor Members

    protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
    {
      return null;
    }

    public override IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory)
    {
      return winFormsControlsFactory.CreateUsedArchiveVolumeEditor();
    }

    protected override void Update()
    {
      base.Update();

      if (_rootFolder != null)
      {
        UsedSpace = _rootFolder.GetUsedSpace();
        FreeSpace = _rootFolder.GetFreeSpace();
        TotalSpace = _rootFolder.GetTotalSpace();
      }
    }

    protected override EditingStatus HasChanges()
    {
      EditingStatus baseResult = base.HasChanges();
      if (baseResult == EditingStatus.Invalid) { return baseResult; }
      // Changed when a format or delete is pending, or when ReadOnly differs from what the file's
      // current permissions imply; for example, a ReadWrite file marked read-only counts as a
      // change.
      if ( ShouldBeFormatted || ShouldBeDeleted || (ReadOnly != File.Permissions < FSPermissions.ReadWrite))
      {
	      return EditingStatus.Changed;
      }
      return baseResult;
    }

    #endregion
  }
}
