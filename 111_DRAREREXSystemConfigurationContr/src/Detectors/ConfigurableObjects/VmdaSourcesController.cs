/*
 * Keeps a detector's VMDA source in step with the camera's archive bindings and with the Sources
 * list in the host's VMDA database, driven by values on a property descriptor. Setting Descriptor
 * subscribes to its property changes, and a modified ShouldWriteVmdaData marks the database
 * settings for saving. TrySave adds or removes the source as an archive channel according to
 * Enabled on every call. Only when marked does it also add or remove the source name in the
 * database settings and save them. CancelChanges reverts those settings, and both methods clear
 * the mark. Dispose detaches from the descriptor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using garvito.ngp.BusinessLayer;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects
{
	public class VmdaSourcesController : IDisposable
	{
		private const string VMDA_SOURCES = "Sources";
		private const string VMDA_ENABLED = "Enabled";
		private IBaseObjectDescriptor _descriptor;
		private readonly ICamera _camera;
		private readonly IVmdaDatabase _vmdaDatabase;
		/// <summary>
		/// Set only by the descriptor handler and cleared by TrySave and CancelChanges, so the
		/// database is written at most once per marked edit.
		/// </summary>
		private bool _shouldSaveVmdaSettings;
		private readonly IDetector2 _detector;

		public VmdaSourcesController(IDetector2 detector)
		{
			_detector = detector;
			_camera = detector.Camera;
			// Takes the first database on the host; when the host has none this is null and every
			// save call on it fails.
			_vmdaDatabase = _camera.Host.VmdaDatabases.FirstOrDefault();
		}

		/// <summary>
		/// Write-only. It detaches the handler from the previous descriptor before attaching to the
		/// new one, and assigning null just detaches.
		/// </summary>
		public IBaseObjectDescriptor Descriptor
		{
			set
			{
				if (_descriptor != null)
				{
					_descriptor.ObjectPropertyChanged -= descriptor_ObjectPropertyChanged;
				}

				_descriptor = value;

				if (_descriptor != null)
				{
					_descriptor.ObjectPropertyChanged += descriptor_ObjectPropertyChanged;
				}
			}
		}

		public void TrySave()
		{
			// Without a descriptor nothing is saved and the pending mark is left as it is.
			if (_descriptor == null)
			{
				return;
			}

			try
			{
				if (_descriptor.GetPropertyValue<bool>(VMDA_ENABLED))
				{
					addArchive();
				}
				else
				{
					RemoveArchive();
				}

				// Archive channels are updated on every save, but the database list only after a
				// ShouldWriteVmdaData edit.
				if (_shouldSaveVmdaSettings == false)
				{
					return;
				}

				if (_descriptor.GetPropertyValue<bool>("ShouldWriteVmdaData"))
				{
					addSource();
				}
				else
				{
					RemoveSource();
				}

				_vmdaDatabase.GetSettings().Save();
			}
			catch (Exception e)
			{
				Log.Error(e, "[VmdaSourcesController] An exception occurred while saving the VMDA database.");
			}

			_shouldSaveVmdaSettings = false;
		}

		public void CancelChanges()
		{
			// This path tolerates a host without a VMDA database, unlike the save path.
			var settings = _vmdaDatabase != null ? _vmdaDatabase.GetSettings() : null;
			// Only settings that are both modified and persistent are reloaded; others are left
			// untouched.
			if (settings != null && settings.IsModified && settings.IsPersistent)
			{
				settings.Update();
			}

			_shouldSaveVmdaSettings = false;
		}


		public void RemoveSource()
		{
			// A detector with no VMDA source on its camera is logged as info and skipped, not
			// treated as an error.
			IVmdaSource vmdaSource = _camera.GetSourceFor(_detector);
			if (vmdaSource == null)
			{
				Log.Info("[VmdaSourcesController] RemoveSource - source is null.");
				return;
			}
			try
			{
				// ObservableCollection.Remove returns false rather than throwing when the name is
				// absent, so removing twice is harmless.
				_vmdaDatabase.GetSettings().GetPropertyValue<ObservableCollection<string>>(VMDA_SOURCES).Remove(vmdaSource.Name);
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[VmdaSourcesController] RemoveSource on ShouldWriteVmdaData exception");
			}
		}

		public void Dispose()
		{
			if (_descriptor != null)
			{
				_descriptor.ObjectPropertyChanged -= descriptor_ObjectPropertyChanged;
			}
		}

		#region NGPMM-10968 NGPMM-11126 NGPMM-11127
		private void descriptor_ObjectPropertyChanged(object sender, ObjectPropertyChangedEventArgs e)
		{
			// Both conditions are needed: the change must be to ShouldWriteVmdaData and the
			// descriptor must report that property as modified.
			if (e.PropertyName == "ShouldWriteVmdaData" && e.PropertyDescriptor.IsModified())
			{
				_shouldSaveVmdaSettings = true;
			}
		}

		public void addSource()
		{
			IVmdaSource vmdaSource = _camera.GetSourceFor(_detector);
			if (vmdaSource == null)
			{
				Log.Info("[VmdaSourcesController] addSource - source is null.");
				return;
			}
			try
			{
				_vmdaDatabase.GetSettings().GetPropertyValue<ObservableCollection<string>>(VMDA_SOURCES).Add(vmdaSource.Name);
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[VmdaSourcesController] addSource on ShouldWriteVmdaData exception");
			}
		}

		public void RemoveArchive()
		{
			IVmdaSource vmdaSource = _camera.GetSourceFor(_detector);
			if (vmdaSource == null)
			{
				Log.Info("[VmdaSourcesController] RemoveArchive - source is null.");
				return;
			}
			try
			{
				var archiesToSave = new Dictionary<string, IArchive>();
				// Bindings are gathered across all of the camera's archives by camera name. Each
				// archive is saved right after its binding loses the channel, so an exception
				// stops the remaining bindings while earlier saves stand.
				foreach (var archiveBinding in _camera.Archives.SelectMany(archive => archive.GetBindings<IArchiveBinding>(_camera.Name)))
				{
					archiesToSave[archiveBinding.Archive.Name] = archiveBinding.Archive;
					
					archiveBinding.RemoveChannel(vmdaSource.Name);

					archiesToSave[archiveBinding.Archive.Name].Save();
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[VmdaSourcesController] RemoveArchive exception");
			}
		}


		private void addArchive()
		{
			IVmdaSource vmdaSource = _camera.GetSourceFor(_detector);
			if (vmdaSource == null)
			{
				Log.Info("[VmdaSourcesController] addArchive - source is null.");
				return;
			}
			try
			{
				// Both binding lists are built with ToList before any channel is added, so the
				// loops do not enumerate the archives while changing them.
				List<IStorageArchiveBinding> sab = _camera.Archives.SelectMany(archive => archive.GetBindings<IStorageArchiveBinding>(_camera.Name)).ToList();
				List<IReplicationArchiveBinding> rab = _camera.Archives.SelectMany(archive => archive.GetBindings<IReplicationArchiveBinding>(_camera.Name)).ToList();

				foreach (var binding in sab)
				{
					binding.AddChannel(vmdaSource.Name);
					binding.Archive.Save();
				}
				foreach (var binding in rab)
				{
					// Replication bindings get the channel only when their source archive is not
					// one of the device's embedded storages; a null storage list counts as none.
					// Storage bindings above get it unconditionally.
					if (_camera.IpDevice.Equipment.EmbeddedStorages == null || !_camera.IpDevice.Equipment.EmbeddedStorages.Any(es => es.Name == binding.SourceArchiveName))
					{
						binding.AddChannel(vmdaSource.Name);
						binding.Archive.Save();
					}
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[VmdaSourcesController] addArchive exception");
			}
		}
		#endregion
	}
}
