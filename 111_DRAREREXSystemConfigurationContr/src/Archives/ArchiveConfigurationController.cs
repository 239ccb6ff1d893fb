/*
 * Drives the archive section of the configuration dialog: it builds one archive tree per root
 * domain the user may configure, handles requests from the view to create or delete archives and
 * volumes, and saves the changes after asking the user to confirm them. Start connects the root
 * object, loads the configuration once, and only then starts the base controller, the camera
 * previews and the view event handlers. Suspend and Resume pause and restart the volume state
 * updates and the previews, and the trees already built are kept. Saving asks up to three
 * questions in a fixed order (empty archives, drive formatting, smaller volume sizes) and cancels
 * at the first refusal.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DynamicData;
using DynamicData.Binding;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects;
using DRAREREX.System.Video.Contracts.Model;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Configuration.Controllers.Archives
{
	public partial class ArchiveConfigurationController : BaseConfigurationController<IArchiveConfigurationDialog>
	{
		/// <summary>
		/// Caps how many volume names the size reduction warning lists. For example, five names
		/// show the first three and then one "and more" line that carries the count 2.
		/// </summary>
		private const int MAX_DISPLAYED_VOLUME_NAMES = 3;

		/// <summary>
		/// Maps a domain name to its tree builder. A root that passes the permission filter adds an
		/// entry, and disposing that root's subscription removes it. A later root with the same
		/// domain name replaces the entry.
		/// </summary>
		private readonly ConcurrentDictionary<string, DomainArchiveTreeBuilder> _builders =
			new ConcurrentDictionary<string, DomainArchiveTreeBuilder>();

		private readonly CameraPreviewManager _cameraPreviewManager;
		private DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IDisplayableObject _lastSelectedElement;
		/// <summary>
		/// Disposing a CancellationDisposable cancels its token, so replacing this field stops the
		/// creation menu build that was requested before it.
		/// </summary>
		private CancellationDisposable _buildMenuCancellation;
		private readonly IProgressTracker _progressTracker;


		/// <summary>
		/// Assigning a new value to Disposable disposes the previous one, which cancels the token
		/// handed to the earlier save.
		/// </summary>
		private SerialDisposable _saveTokenSource = new SerialDisposable();

		public ArchiveConfigurationController(IBusinessLayerProvider businessLayerProvider,
			IArchiveConfigurationDialog archiveConfigurationDialog,
			IVideoMonitorModelProxy videoMonitorModel,
			IProgressTracker progressTracker)
			: base(businessLayerProvider, archiveConfigurationDialog, true)
		{
			_progressTracker = Guard.ArgumentNotNull(progressTracker, nameof(progressTracker));

			_cameraPreviewManager = new CameraPreviewManager(businessLayerProvider, videoMonitorModel);
			// Other code that resolves ICameraPreviewManager through the locator gets this
			// instance. Dispose unregisters and disposes it.
			DependencyInjector.ServiceLocator.RegisterInstance<ICameraPreviewManager>(_cameraPreviewManager);
		}

		public override void Dispose()
		{
			_saveTokenSource?.Dispose();
			_saveTokenSource = null;
			_buildMenuCancellation?.Dispose();

			DependencyInjector.ServiceLocator.UnregisterAndDispose(_cameraPreviewManager);
			base.Dispose();
		}

		/// <summary>
		/// This is async void, so the caller gets control back at the first await. The base start,
		/// the previews and the view handlers run only after loading has finished.
		/// </summary>
		public override async void Start()
		{
			if (IsStarted)
				return;
			
			ConnectRootConfigurableObject();

			// The configuration is loaded only on the first start. Later starts reuse the
			// subscriptions made then.
			if (!IsLoadInitialized)
			{
				await loadConfigurationAsync();
			}

			base.Start();

			_cameraPreviewManager.Start();

			subscribeToViewEvents();
		}

		public override void Resume()
		{
			if (!IsSuspended)
				return;

			base.Resume();
			_cameraPreviewManager.Start();

			// Suspend cleared _lastSelectedElement, so the editor opens again even when the same
			// object is still selected.
			if (View.SelectedObject != null)
				OnDisplayableObjectSelected(View.SelectedObject);

			this.RootConfigurableObject.GetItemCollectionBy(DisplayableObjectType.ArchiveType)
				.OfType<ArchiveConfigurableObject>()
				.ForEach(item => item.ResumeVolumeStatesUpdate());
			subscribeToViewEvents();
		}

		public override void Suspend()
		{
			if (!IsStarted)
				return;

			// Cleared so that the next selection after Resume counts as new and shows the editor.
			_lastSelectedElement = null;
			unsubscribeFromViewEvents();
			View.HideEditor();

			this.RootConfigurableObject.GetItemCollectionBy(DisplayableObjectType.ArchiveType)
				.OfType<ArchiveConfigurableObject>()
				.ForEach(item => item.SuspendVolumeStatesUpdate());

			base.Suspend();
			_cameraPreviewManager.Stop();
		}

		public override void Stop()
		{
			if (IsStarted)
			{
				_cameraPreviewManager.Stop();
				unsubscribeFromViewEvents();
			}

			base.Stop();
		}

		private void subscribeToViewEvents()
		{
			View.NewDisplayableObjectRequested += view_NewDisplayableObjectRequestedAsync;
			View.DisplayableObjectsCollectionDeleted += view_DisplayableObjectsDeleted;
		}

		private void unsubscribeFromViewEvents()
		{
			View.NewDisplayableObjectRequested -= view_NewDisplayableObjectRequestedAsync;
			View.DisplayableObjectsCollectionDeleted -= view_DisplayableObjectsDeleted;
		}

		protected override void OnDisplayableObjectSelected(DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IDisplayableObject selectedElement)
		{
			base.OnDisplayableObjectSelected(selectedElement);

			// Selecting the current element again does not reopen the editor. A null selection
			// keeps the last element.
			if (selectedElement != null && selectedElement != _lastSelectedElement)
			{
				_lastSelectedElement = selectedElement;
				processConfigurableObjectSelection(selectedElement);
			}
		}

		private async Task loadConfigurationAsync()
		{
			// Task.Run moves the connect and subscribe work off the calling thread.
			// IsLoadInitialized is set only after that work returns.
			await Task.Run(() =>
			{
				// Roots are filtered by the archives setup feature permission. SubscribeMany
				// builds one tree per permitted root and disposes it when that root leaves the
				// collection or stops passing the filter.
				Cleanup.Add(BusinessLayerProvider.RootCollection.Roots.Connect(root =>
					{
						return SecurityPermissionChecker
							.CheckFeatureAccess(Norvivio.Bl.Security.EFeatureAccess.FeatureAccessArchivesSetup, root.SecurityManager);
					})
					.SubscribeMany(buildDomainArchiveTree)
					.Subscribe());
			});
			IsLoadInitialized = true;
		}

		/// <summary>
		/// Runs once for each permitted root. The returned disposable is what SubscribeMany
		/// disposes when the root leaves; it removes the dictionary entry, disposes the builder and
		/// stops the progress reporting.
		/// </summary>
		private IDisposable buildDomainArchiveTree(IRootContainer root)
		{
			var builder = new DomainArchiveTreeBuilder(root, RootConfigurableObject, View);
			var inProgressSubscription = builder.InProgress.Subscribe(DoProgress);
			var domain = root.DomainName;
			_builders[domain] = builder;

			var cleanup = global::System.Reactive.Disposables.Disposable.Create(() =>
			{
				_builders.TryRemove(domain, out _);
			});

			return new CompositeDisposable(cleanup, builder, inProgressSubscription);
		}

		protected override async Task ExecuteApplyChanges(CancelEventArgs eventArgs)
		{
			await ApplyChanges(eventArgs);
		}

		/// <summary>
		/// The &amp;&amp; chain skips every later question once one is refused. For example,
		/// declining the empty archive question shows neither the formatting nor the size dialog
		/// and sets Cancel.
		/// </summary>
		protected override async Task ApplyChanges(CancelEventArgs args)
		{
			var userHasCreateEmptyArchive = await checkUserConfirmationForCreationEmptyArchive();
			var userHasFormattedDrivesIfNeed = userHasCreateEmptyArchive && await checkUserConfirmationForFormattingDrivesIfRequired();
			var userHasAcceptedVolumeReductions = userHasFormattedDrivesIfNeed && await confirmReducedVolumes();

			if (!userHasAcceptedVolumeReductions)
			{
				args.Cancel = true;
				return;
			}

			// Replacing the serial disposable cancels any earlier save that has not finished
			// before this one starts.
			var tokenSource = new CancellationDisposable();
			_saveTokenSource.Disposable = tokenSource;
			var saveTask = new SaveArchivesTask(BusinessLayerProvider, RootConfigurableObject, View);

			await saveTask.SaveAsync(tokenSource.Token);

		}

		private async Task<bool> confirmReducedVolumes()
		{
			var reducedVolumeNames = new List<string>();

			// Only archives in the Modified state are checked. A domestic volume counts when its
			// size is editable and its configured capacity is below its unit's capacity, for
			// example 500 GB set on a 1 TB unit.
			foreach (var archive in RootConfigurableObject.GetItemCollectionBy(DisplayableObjectType.ArchiveType).OfType<ArchiveConfigurableObject>().Where(a => a.CurrentState == ConfigurableObjectState.Modified))
			{
				foreach (var volume in archive.BusinessObject.VolumeCollection)
				{
					// Проверка для доменных томов - используем интерфейс IUsedArchiveDomesticVolume
					if (volume is IUsedArchiveDomesticVolume domesticVolume && domesticVolume.IsVolumeSizeEditable
						&& domesticVolume.CapacityBytes < domesticVolume.Unit.CapacityBytes)
					{
						reducedVolumeNames.Add(getVolumeDisplayPath(domesticVolume));
					}
					else if (volume is IArchiveCloudVolume cloudVolume)
					{
						// Для облачных томов проверяем только модифицированные (не новые)
						if (cloudVolume.IsCreating)
							continue;

						if (cloudVolume.CapacityBytes < cloudVolume.Unit.CapacityBytes)
						{
							reducedVolumeNames.Add(cloudVolume.Name);
						}
					}
				}
			}

			if (reducedVolumeNames.Count == 0)
				return true;

			// The warning is shown on the UI thread, because the awaits above may have resumed on
			// another thread.
			return await CallHelper.AsyncMarshalToUiIfRequired(() => showVolumeSizeReductionConfirmation(reducedVolumeNames));
		}

		private bool showVolumeSizeReductionConfirmation(List<string> volumeNames)
		{
			var namesList = formatNamesList(volumeNames);
			var message = string.Format(StringResources.ArchiveVolume_SizeReduction_Warning, namesList);

			return ExtendedMessageBox.ShowWarning(View.Control.FindForm(), message, MessageBoxButtons.OKCancel) == DialogResult.OK;
		}

		private static string getVolumeDisplayPath(IArchiveDomesticVolume volume)
		{
			// Falls back to the volume name when there is no file or the file has no display path.
			return volume.File?.DisplayPath ?? volume.Name;
		}

		private static string formatNamesList(List<string> names)
		{
			// Sorts the caller's list in place, so the names shown follow the current culture's
			// order.
			names.Sort(StringComparer.CurrentCulture);

			if (names.Count <= MAX_DISPLAYED_VOLUME_NAMES)
			{
				return string.Join(Environment.NewLine, names.Select(n => "    - " + n));
			}
			else
			{
				var displayed = names.Take(MAX_DISPLAYED_VOLUME_NAMES).Select(n => "    - " + n);
				var remaining = names.Count - MAX_DISPLAYED_VOLUME_NAMES;
				return string.Join(Environment.NewLine, displayed) + Environment.NewLine + "    - " + string.Format(StringResources.Global_AndMore, remaining);
			}
		}

		private void processConfigurableObjectSelection(DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IDisplayableObject selectedElement)
		{
			View.ShowEditor(selectedElement);
		}

		private void view_DisplayableObjectsDeleted(object sender,
														DataEventArgs<IEnumerable<DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IDisplayableObject>> e)
		{
			foreach (var item in e.Data)
			{
				Log.Debug($"Deleting displayable object '{item}'");

				// Items of any other type are logged and skipped, and the rest of the batch is
				// still processed.
				if (item.Type != DisplayableObjectType.ArchiveType &&
					item.Type != DisplayableObjectType.ArchiveVolumeType)
				{
					Log.Error("Removed object must be of archive type.");
					continue;
				}

				var relatedConfigurableObject = RootConfigurableObject.GetItemByGuid(item.Guid);

				if (relatedConfigurableObject == null)
				{
					Log.Error("Can not get configurable object with display text " + item.FullDisplayName + " from root object.");
					continue;
				}

				// Finds the enclosing archives container, or the object itself if it is one.
				var hostObject = RootConfigurableObject.GetItemOrParentOfType(relatedConfigurableObject.Guid, DisplayableObjectType.ArchivesType);

				if (hostObject == null)
				{
					Log.Error("Host configurable object is null.");
					// This return ends the loop, so items after this one in the batch are not
					// processed.
					return;
				}

				// A volume is removed from its host at once. An archive is only marked Removing,
				// and only after the user confirms.
				if (relatedConfigurableObject.Type == DisplayableObjectType.ArchiveVolumeType)
				{
					hostObject.RemoveChild(relatedConfigurableObject, true);
				}
				else
				{
					// When the user declines, the archive keeps its state and child creation
					// availability is not refreshed for this item.
					if (!confirmArchiveDeletion(relatedConfigurableObject as ArchiveConfigurableObject))
						continue;

					relatedConfigurableObject.CurrentState = ConfigurableObjectState.Removing;
				}

				hostObject.UpdateChildCreationAvailability();
			}
		}

		private bool confirmArchiveDeletion(ArchiveConfigurableObject archiveObject)
		{
			// An object that is not an ArchiveConfigurableObject arrives here as null and is
			// removed without a prompt.
			if (archiveObject == null)
				return true;

			var archiveName = archiveObject.DisplayName;

			var message = StringResources.Archive_DeleteArchive_Warning
						  + Environment.NewLine + Environment.NewLine + StringResources.Archive_DeleteArchive_Recommendation
						  + Environment.NewLine + Environment.NewLine + StringResources.Archive_DeleteArchive_Question + " '" +
						  archiveName + "'?";

			var checkboxText = StringResources.Archive_DeleteArchive_Checkbox;

			var messageBoxResult = ConfirmationMessageBox.ShowWarning(View.Control.FindForm(), message, checkboxText, out var isChecked);

			if (messageBoxResult != DialogResult.OK)
				return false;

			// The checkbox decides whether the archive's volume files are removed along with it.
			archiveObject.RemoveVolumeFiles = isChecked;
			return true;
		}

		/// <summary>
		/// Processed is set before any await, so the view sees that the request was taken while the
		/// menu is still being built.
		/// </summary>
		private async void view_NewDisplayableObjectRequestedAsync(object sender, NewDisplayableObjectRequestedEventArgs e)
		{
			var parent = e.Parent;
			if (!(parent is IConfigurableObject configurableObject))
				return;

			e.Processed = true;

			_buildMenuCancellation?.Dispose();
			_buildMenuCancellation = new CancellationDisposable();
			var token = _buildMenuCancellation.Token;

			await _progressTracker.Run(async () =>
			{
				try
				{
					// The token is taken when the request is queued, so a newer request that
					// replaces the field still cancels this build.
					var menu = await configurableObject.BuildCreationMenuAsync(token);

					View.SetContextMenu(menu);
				}
				catch (Exception exc)
				{
					// A build cancelled by a newer request surfaces as an RpcException with status
					// Cancelled and is ignored. Any other error is logged, and the context menu is
					// not set.
					if (!(exc is RpcException rpcException) || rpcException.StatusCode != StatusCode.Cancelled)
					{
						Log.Error(exc, nameof(configurableObject.BuildCreationMenuAsync));
					}
				}
			});
		}

		private async Task<bool> checkUserConfirmationForFormattingDrivesIfRequired()
		{
			var attentionMessageForArchive = getAttentionMessage();

			// With no formatting message there is nothing to confirm, so no dialog is shown.
			if (string.IsNullOrEmpty(attentionMessageForArchive))
				return true;

			return await CallHelper.AsyncMarshalToUiIfRequired(() => View.AskUserConfirmationForFormattingDrives(attentionMessageForArchive));
		}
		
		private async Task<bool> checkUserConfirmationForCreationEmptyArchive()
		{
			var emptyArchives =
				RootConfigurableObject.GetItemCollectionBy(DisplayableObjectType.ArchiveType)
					.OfType<ArchiveConfigurableObject>()
					.Where(configObject => configObject.IsCreatingArchiveEmpty).Select(configObject => configObject.DisplayName).ToList();
			
			// With no empty archives being created, no dialog is shown.
			if (!emptyArchives.Any())
				return true;

			return await CallHelper.AsyncMarshalToUiIfRequired(() => View.AskUserConfirmationForCreatingEmptyArchive(emptyArchives.ToArray()));
		}

		/// <summary>
		/// Joins the non-empty formatting messages of items being added or modified, one per line,
		/// with no trailing newline. For example, messages "A" and "B" give "A", a newline, then
		/// "B". With no messages the result is an empty string.
		/// </summary>
		private string getAttentionMessage()
		{
			var sb = new StringBuilder();

			var firstLine = true;
			RootConfigurableObject.GetAllItemCollection()
				.Where(item => item.CurrentState == ConfigurableObjectState.Adding
							|| item.CurrentState == ConfigurableObjectState.Modified)
				.OfType<IAttentionFormattingMessage>()
				.Select(archiveObject => archiveObject.AttentionFormattingMessage())
				.Where(message => !message.IsNullOrEmpty())
				.ForEach(message =>
				{
					if (firstLine)
					{
						firstLine = false;
					}
					else
					{
						sb.Append(Environment.NewLine);
					}

					sb.Append(message);
				});

			return sb.ToString();
		}
	}
}
