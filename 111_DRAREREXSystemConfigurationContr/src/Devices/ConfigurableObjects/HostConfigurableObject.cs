using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;

using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Norvivio.Bl.License;
using NGPConfiguration = Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;


namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
	public partial class HostConfigurableObject : BaseConfigurableObject<IHost>, IHostConfigurableObject
	{
		#region Types

		/// <summary>
		/// Prepended to a platform info key to form the resource name of its localized label, so
		/// key K is looked up as "PlatformInfoKeys_K".
		/// </summary>
		private const string PLATFORM_INFO_KEYS_PREFIX = "PlatformInfoKeys_";

		#endregion

		#region Fields

		/// <summary>
		/// Guards _licenseServiceStatus, which the license service event handler writes and the
		/// async status computation reads.
		/// </summary>
		private readonly object _lock = new object();
		private readonly IHost _host;
		/// <summary>
		/// Cached license service status; it is null until the first read or the first change
		/// event, and after that the client property is no longer queried.
		/// </summary>
		private LicenseServiceStatus? _licenseServiceStatus;

		/// <summary>
		/// Loaded in CreateDescriptorBy and null until then, which is why apply and cancel check it
		/// before use.
		/// </summary>
		private ISettings _webServerSettings;

		#endregion

		#region .ctor

		public HostConfigurableObject( IHost host, string id, string displayName, IGroupManagerAdapter groupManagerAdapter )
			: base( host, id, displayName, DisplayableObjectType.WithLicense )
		{
			_host = host.ArgumentNotNull( "host" );
			// Removed again in Dispose; while subscribed, the client holds a reference to this
			// object and keeps calling it.
			_host.LicenseServiceClient.LicenseServiceStatusChanged += host_LicenseServiceStatusChanged;
			// Starts as LsUnknown marked valid, so IsStarted reports true before the first real
			// status is fetched.
			LicenseStatus = new AsyncValueContainer<HostLicenseStatus>(
				getHostLicenseStatus, 
				new HostLicenseStatus { Status = LicenseServiceStatus.LsUnknown, IsValid = true } );
			LicenseStatus.ValueChanged += licenseStatus_ValueChanged;
			// Runs after ValueChanged is hooked, so the arrival of the real status raises the
			// change events.
			CheckLicenseStatus();
			setDomainName();
			setLicenseProductType();
			setClientVersion();
			setServerAndDriverPackVersionProperties();
			Copyright = StringResources.HostTypeDescriptor_CopyrightValueFormat("Belnorio");
		}

		#endregion

		#region Methods

		public override void Dispose()
		{
			_host.LicenseServiceClient.LicenseServiceStatusChanged -= host_LicenseServiceStatusChanged;
			base.Dispose();
		}

		#endregion

		#region IHostConfigurableObject Members

		public override bool IsStarted
		{
			get { 
				// LsUnknown counts as started, which covers the default value held while the real
				// status is still loading.
				return LicenseStatus.Value.Status == LicenseServiceStatus.LsOk || 
					LicenseStatus.Value.Status == LicenseServiceStatus.LsDemoActive ||
					LicenseStatus.Value.Status == LicenseServiceStatus.LsUnknown; }
		}

		public AsyncValueContainer<HostLicenseStatus> LicenseStatus;

		public string ObvetixDomain
		{
			get;
			private set;
		}

		public string ClientVersion
		{
			get;
			private set;
		}

		public string Domain => _host.DomainName;
		#endregion

		#region IDisplayableObject Members

		public event EventHandler HostLicenseStatusChanged;

		public string LicenceType
		{
			get;
			private set;
		}

		public string DriverPackVersion
		{
			get;
			private set;
		}

		public string ServerVersion
		{
			get;
			private set;
		}

		public string Copyright
		{
			get;
			private set;
		}

		public global::System.Data.DataTable FaceList
		{
			get;
			set;
		}

		public global::System.Data.DataTable LPRList
		{
			get;
			set;
		}

		#endregion

		#region Base member overrides

		protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
		{
			// The display name and the face and LPR lists are only pushed when this object is
			// modified; web server settings and archives are handled either way.
			var isModified = this.IsModified();

			if (isModified)
			{
				BusinessObject.DisplayName = this.DisplayName;

				// Ids still left in these lists after the loop had no matching row and are deleted
				// below.
				var existingFaceListIds = BusinessObject.FaceSearcher.GetFaceLists.Select(o => o.Id).ToList();
				var existingExternalFaceRecognizers = BusinessObject.ExternalFaceRecognizers.ToList();
				if (FaceList != null)
				{
					foreach (global::System.Data.DataRow row in FaceList.Rows)
					{
						// Columns are read by position: 0 is the name, 1 the id (empty for a new
						// list), 2 the minimal score in percent as a string, and 3 the address.
						// Rows with a blank name are skipped.
						var name = row[0] as string;
						var id = row[1] as string;
						var score = 90;
						// TryParse sets score to 0 on failure, so a missing, non-numeric or zero
						// value falls back to 90, which becomes 0.9 once divided by 100.
						int.TryParse(row[2] as string, out score);
						if (score == 0)
						{
							score = 90;
						}
						var url = row[3] as string;
						if (!string.IsNullOrEmpty(name))
						{
							Uri curl;
							// An absolute URL marks the row as an external recognizer; any other
							// address makes it a local face list.
							if (Uri.TryCreate(url, UriKind.Absolute, out curl))
							{
								if (string.IsNullOrEmpty(id))
								{
									// external new
									var factory = BusinessObject.ExternalFaceRecognizers.CreateFactoryMethod();
									setExternalRecognizerSettings(factory.CreateParameters, name, curl, score);
									factory.Create();
								}
								else
								{
									// external update
									var recognizer = BusinessObject.ExternalFaceRecognizers.FirstOrDefault(r =>
										{
											// Finds the existing recognizer whose ListId setting
											// equals the row's id.
											var settings = r.GetSettings();
											return settings.PropertiesValue[settings.GetPropertyByName("ListId")].Value as string == id;
										});
									// If no recognizer carries that id, the row changes nothing
									// and no recognizer is spared from deletion.
									if (recognizer != null)
									{
										var parameters = recognizer.GetSettings();
										setExternalRecognizerSettings(parameters, name, curl, score);
										parameters.Save();
										existingExternalFaceRecognizers.Remove(recognizer);
									}
								}
							}
							else
							{
								if (string.IsNullOrEmpty(id))
								{
									// local new
									BusinessObject.FaceSearcher.SetOnlineMinimalScore(BusinessObject.FaceSearcher.CreateFaceList(name), score / 100.0f);
								}
								else
								{
									// local update
									var faceListId = new Guid(id);
									// The id must parse as a Guid; otherwise the constructor above
									// throws a FormatException and apply stops.
									BusinessObject.FaceSearcher.RenameFaceList(faceListId, name);
									BusinessObject.FaceSearcher.SetOnlineMinimalScore(faceListId, score / 100.0f);
									existingFaceListIds.Remove(faceListId);

								}
							}
						}

					}
				}

				// Deletes every local list and external recognizer that no row kept, so a null
				// FaceList deletes all of them.
				existingFaceListIds.ForEach(o => BusinessObject.FaceSearcher.RemoveFaceList(o));
				existingExternalFaceRecognizers.ForEach(r => BusinessObject.ExternalFaceRecognizers.Delete(r));

				// The variable is reused for LPR list ids, with the same keep-or-delete scheme.
				existingFaceListIds = BusinessObject.LPRSearcher.GetLPRLists.Select(o => o.Id).ToList();
				if (LPRList != null)
				{
					foreach (global::System.Data.DataRow row in LPRList.Rows)
					{
						var name = row[0] as string;
						var id = row[1] as string;

						if (!string.IsNullOrEmpty(name))
						{
							if (string.IsNullOrEmpty(id))
							{
								// local new
								BusinessObject.LPRSearcher.CreateLPRList(name);
							}
							else
							{
								// local update
								var listId = new Guid(id);
								BusinessObject.LPRSearcher.RenameLPRList(listId, name);
								existingFaceListIds.Remove(listId);

							}
						}
					}
				}

				existingFaceListIds.ForEach(o => BusinessObject.LPRSearcher.RemoveLPRList(o));
			}
			// Save failures are logged and swallowed so the rest of the apply still runs.
			if (_webServerSettings != null && _webServerSettings.IsModified)
			{
				try
				{
					_webServerSettings.Save();
				}
				catch (Exception exc)
				{
					Guard.RegisterException(exc, "[HostConfigurableObject] ApplyChanges: failed to keep changing web server settings.");
				}
			}

			// Archives are gathered from children in the Removing state before the base apply
			// runs; the modified ones are saved after it.
			var archives = getArchivesLinkedToRemovingCameras();

			await base.ProcessApplyChanges(progressTracker);

			archives.Where(arc => arc.IsModified).ForEach(arc => arc.Save());

			EditingStatus = EditingStatus.Unchanged;
		}

		/// <summary>
		/// Copies one row into recognizer settings: host and port from the URL, and the score as a
		/// fraction (85 becomes 0.85). The recognizer type is parsed from the URL path with every
		/// slash removed, so "/X/" is tried as "X". A path that matches no enum value leaves the
		/// type unchanged.
		/// </summary>
		private static void setExternalRecognizerSettings(ISettings parameters, string name, Uri url, int score)
		{
			parameters.PropertiesValue[parameters.GetPropertyByName("ListName")].Value = name;
			parameters.PropertiesValue[parameters.GetPropertyByName("Address")].Value = url.Host;
			parameters.PropertiesValue[parameters.GetPropertyByName("Port")].Value = url.Port.ToString();
			parameters.PropertiesValue[parameters.GetPropertyByName("ListMinimalScore")].Value = score / 100.0f;
			
			NGPConfiguration.RecognizerExternalType recognizerType;
			if (Enum.TryParse<NGPConfiguration.RecognizerExternalType>(url.AbsolutePath.Replace("/", string.Empty), out recognizerType))
			{
				parameters.PropertiesValue[parameters.GetPropertyByName("RecognizerType")].Value = recognizerType;
			}
		}

		/// <summary>
		/// Each child being removed contributes archives: a camera its own, and an IP device those
		/// of all its cameras. Distinct drops archives shared by several of them.
		/// </summary>
		private IEnumerable<garvito.ngp.BusinessLayer.IArchive> getArchivesLinkedToRemovingCameras()
		{
			var archives = new List<IArchive>();

			foreach (var ch in Children.Where(ch => ch.CurrentState == ConfigurableObjectState.Removing))
			{

				var cameraConfigurableObject = ch.BusinessObject as garvito.ngp.BusinessLayer.ICamera;
				var ipDeviceConfigurableObject = ch.BusinessObject as garvito.ngp.BusinessLayer.IIpDevice;

				if (cameraConfigurableObject != null)
				{
					archives.AddRange(cameraConfigurableObject.Archives);
				}
				else if (ipDeviceConfigurableObject != null)
				{
					archives.AddRange(ipDeviceConfigurableObject.GetCameras().SelectMany(cm => cm.Archives));
				}
			}

			return archives.Distinct();
		}

		/// <summary>
		/// Restores the display name from the host. If reloading the web settings fails, the state
		/// becomes Modified and the base cancel is skipped, so the edits stay pending.
		/// </summary>
		public override void CancelChanges()
		{
			this.DisplayName = _host.GetDisplayName();

			try
			{
				if (_webServerSettings != null && _webServerSettings.IsModified)
				{
					_webServerSettings.Update();
				}
			}
			catch (Exception exc)
			{
				Guard.RegisterException(exc, "[HostConfigurableObject] Unable to update configuration.");
				CurrentState = ConfigurableObjectState.Modified;
				return;
			}
			base.CancelChanges();

			EditingStatus = EditingStatus.Unchanged;
		}

		#endregion

		public void CheckLicenseStatus()
		{
			LicenseStatus.Update();
		}

		/// <summary>
		/// Removes the host, by name, from the domain of the matching root-collection host if one
		/// exists, then marks this object Removing in either case.
		/// </summary>
		public void RemoveHostFromDomain(IBusinessLayerProvider businessLayerProvider)
		{
			businessLayerProvider.ArgumentNotNull("businessLayerProvider");

			var hostFromRoot = businessLayerProvider.RootCollection.GetHostBy(BusinessObject.Name);
			if (hostFromRoot != null)
			{
				hostFromRoot.Domain.RemoveHostFromDomain(BusinessObject.Name);
			}

			CurrentState = ConfigurableObjectState.Removing;
		}

		protected override IBaseObjectDescriptor CreateDescriptorBy(string name)
		{
			// Settings are read again each time a descriptor is built, replacing any earlier
			// unsaved instance.
			_webServerSettings = _host.WebServerEx.GetSettings();
			Guard.Verify(_webServerSettings != null, "_webServerSettings is null");

			// Adds a file browser attribute with the "*.*" filter, tied to the business object.
			var patternsCreator =
				new AdditionalAttributesCreatorComposite(
					new AdditionalAttributesCreator[] {
						new FileBrowserAttributeCreator(
							"*.*",
							new[] { "*" },
							BusinessObject ) });

			return SettingsTypeDescriptor.Create( _webServerSettings, patternsCreator );
		}

		/// <summary>
		/// Valid statuses get empty text; invalid ones get a localized message and IsValid set to
		/// false.
		/// </summary>
		private HostLicenseStatus getHostLicenseStatus()
		{
			var licenseStatus = getCurrentLicenseServiceStatus();

			string licenseStatusText = string.Empty;
			bool isCurrentLicenseStatusValid = true;
			if (!licenseStatus.IsValid())
			{
				licenseStatusText = StringResources.LicenseChecking_InvalidLicenseStateFormat(licenseStatus.ToLocalizedString());
				isCurrentLicenseStatusValid = false;
			}

			return new HostLicenseStatus() { Status = licenseStatus, IsValid = isCurrentLicenseStatusValid, StatusText = licenseStatusText };
		}

		/// <summary>
		/// Reads the cache under the lock, and on a miss queries the client outside the lock and
		/// stores the result. Two concurrent misses may both query the client, and the last write
		/// wins.
		/// </summary>
		private LicenseServiceStatus getCurrentLicenseServiceStatus()
		{
			LicenseServiceStatus? licenseStatus;
			lock (_lock)
			{
				licenseStatus = _licenseServiceStatus;
			}
			if (!licenseStatus.HasValue)
			{
				licenseStatus = _host.LicenseServiceClient.LicenseServiceStatus;
				lock (_lock)
				{
					_licenseServiceStatus = licenseStatus;
				}
			}
			return licenseStatus.Value;
		}

		private void licenseStatus_ValueChanged(object sender, EventArgs e)
		{
			// The event may arrive on any thread, so the UI work is marshaled through the resolved
			// ISynchronizeInvoke service.
			Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<global::System.ComponentModel.ISynchronizeInvoke>().AsyncMarshalToUIThreadIfRequired(new Action(() =>
				{
					OnReinitializeObjectTreeRequested(this);
					HostLicenseStatusChanged.Call(this);
				}));
		}

		/// <summary>
		/// The pushed status is cached first, so the refresh below uses it instead of querying the
		/// client.
		/// </summary>
		private void host_LicenseServiceStatusChanged(object sender, LicenseServiceStatusArgs e)
		{
			lock (_lock)
			{
				_licenseServiceStatus = e.Current;
			}

			CheckLicenseStatus();
		}

		/// <summary>
		/// A failure to read the domain name is logged, and ObvetixDomain stays null.
		/// </summary>
		private void setDomainName()
		{
			try
			{
				ObvetixDomain = _host.Domain.Name;
			}
			catch (Exception exc)
			{
				Logging.Log.Error(exc, "[HostTypeDescriptor]: addDomainName - can't get domain friendly name");
			}
		}

		private void setLicenseProductType()
		{
			this.LicenceType = _host.GetProductType().ToLocalizedString();
		}

		private void setClientVersion()
		{
			// GetEntryAssembly can return null, and ClientVersion then stays null.
			if (global::System.Reflection.Assembly.GetEntryAssembly() != null)
			{
				this.ClientVersion = global::System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
			}
		}

		/// <summary>
		/// ServerVersion is set only when the NgpVersion key also has a localized resource name,
		/// though that name itself is not used. A repeated key overwrites the earlier value.
		/// </summary>
		private void setServerAndDriverPackVersionProperties()
		{
			foreach (var version in getHostPlatformInfo())
			{
				string localizedName;
				if (version.Key == PlatformInfoKeys.NgpVersion &&
					tryGetLocalizedPlatfromInfoPropertyName(version.Key, out localizedName))
				{
					this.ServerVersion = version.Value;
				}

				if (version.Key == "addon__IPDriverPack")
				{
					this.DriverPackVersion = version.Value;
				}
			}
		}

		/// <summary>
		/// On failure the exception is registered and an empty set is returned, so both version
		/// properties stay null.
		/// </summary>
		private IEnumerable<KeyValuePair<string, string>> getHostPlatformInfo()
		{
			try
			{
				return _host.PlatformInfo.ToKeyValuePairs();
			}
			catch (Exception exc)
			{
				Guard.RegisterException(exc, "[HostTypeDescriptor] Can`t get host platform information.");
			}
			return new Dictionary<string, string>();
		}

		/// <summary>
		/// A missing or empty resource string logs a warning and returns false.
		/// </summary>
		private static bool tryGetLocalizedPlatfromInfoPropertyName(string key, out string localizedName)
		{
			var resourceKey = PLATFORM_INFO_KEYS_PREFIX + key;
			localizedName = StringResources.ResourceManager.GetString(resourceKey, StringResources.Culture);
			if (string.IsNullOrEmpty(localizedName))
			{
				Logging.Log.Warn("[HostTypeDescriptor] Unable to get localized string for platform info key '{0}'.", key);
				return false;
			}
			return true;
		}
	}
}
