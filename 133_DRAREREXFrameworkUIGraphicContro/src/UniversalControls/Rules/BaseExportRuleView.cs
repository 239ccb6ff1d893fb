/*
 * Edits an export rule through a set of property views. FillProperties declares which views are
 * offered. CreateRequiredParameters then calls SetValuesOfProperties to load Rule's stored values
 * into the views, adding any view whose value is present. OnModifiedChanged copies view values
 * back into Rule and refreshes the archive and track lists whenever the camera selection changes.
 * The archive and track lists read Rule.Camera when they are queried, so they follow the current
 * camera choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public class BaseExportRuleView<T> : ActionRuleView<T> where T : GuiBaseExportRule
	{
		/// <summary>
		/// When overridden to false, the agent, file name and comment properties are not offered,
		/// and OnModifiedChanged leaves Rule.Agent, FileName and Comment untouched.
		/// </summary>
		protected virtual bool IsAgentNeeded => true;
		/// <summary>
		/// When overridden to false, the tracks property is not offered, and Rule.Tracks is neither
		/// restored into a view nor written back.
		/// </summary>
		protected virtual bool TrackDetectorsSupported => true;

		protected override void FillProperties()
		{
			base.FillProperties();

			if (IsAgentNeeded)
				this.AddProperty<ExportAgentPropertyView>(1, 1);

			this.AddProperty<CameraPropertyView>(1, 1);
			this.AddProperty<ArchivePropertyView>(1, 1);

			if (IsAgentNeeded)
			{
				this.AddProperty<FileNameFormatPropertyView>();
				this.AddProperty<CommentFormatPropertyView>();
			}

			this.AddProperty<OffsetPropertyView>();

			if (TrackDetectorsSupported)
				this.AddProperty<TracksPropertyView>();
		}

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			// Runs after the base has created the required parameters, so views it created can be
			// filled from Rule.
			SetValuesOfProperties();
		}

		protected virtual void SetValuesOfProperties()
		{
			// Loading needs Source, because the child data sources query Source.Provider.
			if (Source == null)
				return;

			ExportAgentPropertyView agent = PropertyControls<ExportAgentPropertyView>().FirstOrDefault();

			if (IsAgentNeeded)
			{
				// The agent view is restored only when the rule already stores an agent. Once an
				// agent view exists, the camera, archive and offset properties are registered and
				// the camera and archive views are shown too.
				if (agent == null && !Rule.Agent.IsNullOrEmpty())
				{
					AddPropertyView(typeof(ExportAgentPropertyView), true);
					agent = PropertyControls<ExportAgentPropertyView>().FirstOrDefault();
				}

				if (agent != null)
				{
					agent.Caption = StringResources.Rules_ExportAgent;
					SetPropertyViewValue(agent, ref Rule.Agent);

					if (!Properties.Any(o => o.Type == typeof(CameraPropertyView)))
						this.AddProperty<CameraPropertyView>(1, 1);
					if (!Properties.Any(o => o.Type == typeof(ArchivePropertyView)))
						this.AddProperty<ArchivePropertyView>(1, 1);
					if (!Properties.Any(o => o.Type == typeof(OffsetPropertyView)))
						this.AddProperty<OffsetPropertyView>();

					if (PropertyControls<CameraPropertyView>().FirstOrDefault() == null)
						AddPropertyView(typeof(CameraPropertyView), true);

					if (PropertyControls<ArchivePropertyView>().FirstOrDefault() == null)
						AddPropertyView(typeof(ArchivePropertyView), true);
				}
			}

			CameraPropertyView camera = PropertyControls<CameraPropertyView>().FirstOrDefault();
			// The camera view is restored from stored cameras only when an agent view exists.
			if (agent != null && camera == null && !Rule.Camera.IsNullOrEmpty())
			{
				AddPropertyView(typeof(CameraPropertyView), true);
				camera = PropertyControls<CameraPropertyView>().FirstOrDefault();
			}

			if (camera != null)
			{
				SetPropertyViewValue(camera, ref Rule.Camera);
				camera.ShowCheckBoxes = true;
			}

			ArchivePropertyView archive = PropertyControls<ArchivePropertyView>().FirstOrDefault();
			if (agent != null && archive == null && !Rule.Archive.IsNullOrEmpty())
			{
				AddPropertyView(typeof(ArchivePropertyView), true);
				archive = PropertyControls<ArchivePropertyView>().FirstOrDefault();
			}

			// Archive selection is enabled only for exactly one camera whose path has more than
			// one '/'.
			bool singleCameraSelected = isSingleCameraSelected();
			if (archive != null)
			{
				// The item refresh and SetArchiveValidState are not awaited, so the valid mark
				// appears when the archive query completes.
				archive.UpdateItemsAsync();
				archive.Caption = StringResources.Rules_Archive;
				archive.SetValue(ref Rule.Archive);
				archive.IsEnabled = singleCameraSelected;
				SetArchiveValidState(archive);
			}

			// The file name and comment views are added whenever the rule carries a value,
			// independent of the agent checks above.
			if (!Rule.FileName.IsNullOrEmpty())
			{
				AddPropertyView(typeof(FileNameFormatPropertyView), true);
				FileNameFormatPropertyView format = PropertyControls<FileNameFormatPropertyView>().FirstOrDefault();
				format!.Caption = StringResources.FileBrowser_FileNameColumnHeader_Text;
				format.Value = Rule.FileName;
			}

			if (!Rule.Comment.IsNullOrEmpty())
			{
				AddPropertyView(typeof(CommentFormatPropertyView), true);
				CommentFormatPropertyView format = PropertyControls<CommentFormatPropertyView>().FirstOrDefault();
				format!.Caption = StringResources.MessageBoardEditor_Rules_Comment;
				format.Value = Rule.Comment;
			}

			// The offset view is shown only for a positive offset: zero or a negative span keeps
			// it hidden.
			if (Rule.Offset.TotalSeconds > 0)
			{
				AddPropertyView(typeof(OffsetPropertyView), true);
				updateTimeout();
			}

			if (TrackDetectorsSupported && Rule.Tracks != null && Rule.Tracks.Length != 0)
				AddPropertyView(typeof(TracksPropertyView), true);
		}

		protected virtual async Task SetArchiveValidState(ArchivePropertyView archive)
		{
			// Valid only when the view is enabled, has a value, and Rule.Archive (not the view's
			// value) is among the archives with replicas for the first selected camera.
			bool isValidView = archive.IsEnabled
				&& !archive.Value.IsNullOrEmpty()
				&& (await GetArchivesWithReplicasAsync(Rule.Camera?.FirstOrDefault())).Any(cameraArchive => cameraArchive.Value == Rule.Archive);

			archive.SetValidState(isValidView);
		}

		private void updateTimeout()
		{
			if (PropertyControls<OffsetPropertyView>().FirstOrDefault() is { } offsetView)
				offsetView.Value = Rule.Offset;
		}

		private bool isSingleCameraSelected()
		{
			// Example: a single camera "a/b/c" has two slashes, giving true. A single "a/b", two
			// cameras, or no camera view all give false.
			if (PropertyControls<CameraPropertyView>().FirstOrDefault()?.Value is { Length: 1 } cameraValue)
			{
				return cameraValue.First().Count(c => c == '/') > 1;
			}

			return false;
		}

		private void updateTracksAvailability()
		{
			if (PropertyControls<TracksPropertyView>().FirstOrDefault() is { } tracks)
				tracks.CanSelectTracks = isSingleCameraSelected();
		}

		protected override void OnAddParameter(object sender, EventArgs e)
		{
			// After the base adds a parameter view, refills the offset from Rule and re-evaluates
			// whether tracks can be selected.
			base.OnAddParameter(sender, e);
			updateTimeout();
			updateTracksAvailability();
		}

		protected override async Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();

			if (IsModified)
			{
				if (IsAgentNeeded)
				{
					ExportAgentPropertyView agentView = PropertyControls<ExportAgentPropertyView>().FirstOrDefault();
					Rule.Agent = agentView?.Value ?? string.Empty;
				}

				CameraPropertyView cameraView = PropertyControls<CameraPropertyView>().FirstOrDefault();
				string[] camera = cameraView?.Value;
				// Compares array references, not contents, so an equal selection held in a
				// different array instance counts as a change.
				bool cameraChanged = Rule.Camera != camera;

				Rule.Camera = camera;

				ArchivePropertyView archiveView = PropertyControls<ArchivePropertyView>().FirstOrDefault();

				if (archiveView != null && cameraChanged)
				{
					try
					{
						// A cancelled refresh returns early, leaving Archive and every later Rule
						// field unwritten for this change.
						await archiveView.UpdateItemsAsync();
					}
					catch (OperationCanceledException)
					{
						return;
					}

					// A new camera selection resets the archive to that camera's default, and the
					// view is enabled only for a single qualifying camera.
					archiveView.Value = await GetArchiveDefaultValue(cameraView);
					archiveView.IsEnabled = isSingleCameraSelected();
				}

				// A disabled archive view, or none at all, stores an empty archive.
				Rule.Archive = archiveView is { IsEnabled: true } ? archiveView.Value : string.Empty;
				SetArchiveValidState(archiveView);

				if (IsAgentNeeded)
				{
					FileNameFormatPropertyView nameFormatView = PropertyControls<FileNameFormatPropertyView>().FirstOrDefault();
					Rule.FileName = nameFormatView?.Value ?? string.Empty;

					CommentFormatPropertyView commentFormatView = PropertyControls<CommentFormatPropertyView>().FirstOrDefault();
					Rule.Comment = commentFormatView?.Value ?? string.Empty;
				}

				OffsetPropertyView offsetView = PropertyControls<OffsetPropertyView>().FirstOrDefault();
				Rule.Offset = offsetView?.Value ?? default;

				if (TrackDetectorsSupported)
				{
					TracksPropertyView tracks = PropertyControls<TracksPropertyView>().FirstOrDefault();
					if (tracks != null && cameraChanged)
					{
						try
						{
							await tracks.UpdateItemsAsync();
						}
						catch (OperationCanceledException)
						{
							return;
						}

						updateTracksAvailability();
					}

					// Stores the export track names resolved from the checked detectors. With zero
					// or several cameras this is an empty array.
					Rule.Tracks = await getExportVmdaTracksAsync(Rule.Camera?.Length == 1 ? Rule.Camera.First() : null, tracks?.SelectedTracks?.ToArray());
				}
			}
		}

		protected virtual async Task<string> GetArchiveDefaultValue(CameraPropertyView camera)
		{
			// The default archive is looked up only when exactly one camera is selected; otherwise
			// null is passed.
			return await GetCameraDefaultArchiveAsync(camera?.Value?.Length == 1 ? camera.Value.First() : null);
		}

		/// <summary>
		/// The lambda reads Rule.Camera at query time, so the archive list follows the camera
		/// stored by OnModifiedChanged.
		/// </summary>
		protected virtual ComponentPropertyView.ComponentDataSource GetArchiveDataSource() =>
			new ComponentPropertyView.ComponentDataSource
			{
				SelectAsync = (token) => GetArchivesWithReplicasAsync(Rule.Camera?.Length == 1 ? Rule.Camera?.First() : null, token)
			};

		protected virtual ComponentPropertyView.ComponentDataSource GetExportAgentDataSource() =>
			new ComponentPropertyView.ComponentDataSource
			{
				SelectAsync = (token) => GetComponentsAsync(DRAREREX.BusinessLayer.Contracts.Domain.Component.ComponentType.ExportAgent, token)
			};

		/// <summary>
		/// Maps each child view type to its data source. Without Source, every view falls back to
		/// the base source.
		/// </summary>
		protected override object GetChildDataSource(ViewWithProperties view)
		{
			if (Source == null)
				return base.GetChildDataSource(view);

			switch (view)
			{
				case ExportAgentPropertyView:
					return GetExportAgentDataSource();
				case ArchivePropertyView:
					return GetArchiveDataSource();
				case CameraPropertyView:
					return GetCamerasWithArchivesOnlyDataSource();
				case TracksPropertyView:
					return getTracksDataSource();
				default:
					return base.GetChildDataSource(view);
			}
		}

		/// <summary>
		/// Joins the statuses of the camera, archive, offset and zone-or-duration views with " | ",
		/// skipping views that are absent.
		/// </summary>
		public override string GetStatus()
		{
			var statuses = new List<string>();

			CameraPropertyView camera = PropertyControls<CameraPropertyView>().FirstOrDefault();
			if (camera != null)
				statuses.Add(camera.GetStatus());

			ArchivePropertyView archive = PropertyControls<ArchivePropertyView>().FirstOrDefault();
			if (archive != null)
				statuses.Add(archive.GetStatus());

			OffsetPropertyView offset = PropertyControls<OffsetPropertyView>().FirstOrDefault();
			if (offset != null)
				statuses.Add($"{StringResources.Rules_Offset} {offset.Value.ToString()}");

			ZoneOrDurationPropertyView zoneOrDuration = PropertyControls<ZoneOrDurationPropertyView>().FirstOrDefault();
			if (zoneOrDuration != null)
				statuses.Add(zoneOrDuration.GetStatus());

			return StringHelper.Join(statuses, " | ", true);
		}

		private ComponentPropertyView.ComponentDataSource getTracksDataSource() =>
			new ComponentPropertyView.ComponentDataSource
			{
				SelectAsync = (token) => getTracksDetectorsAsync(Rule.Camera?.Length == 1 ? Rule.Camera?.First() : null, Rule.Tracks, token)
			};

		/// <summary>
		/// Builds a checkable list of the camera's activated detectors that feed at least one
		/// output-track source. An entry is checked when any matching source's UnqualifyName is in
		/// selectedTracks.
		/// </summary>
		private async Task<IEnumerable<MacroComponentNamedValue<string>>> getTracksDetectorsAsync(string camera, string[] selectedTracks, CancellationToken token = default)
		{
			if (camera == null)
				return Array.Empty<MacroComponentNamedValue<string>>();

			ICameraAdapter cameraAdapter = await Source.Provider.GetCameraAdapterAsync(camera, Source.Root, token);
			// A cancelled lookup yields an empty list rather than a partial one.
			if (token.IsCancellationRequested)
				return Array.Empty<MacroComponentNamedValue<string>>();

			if (cameraAdapter == null)
				return Array.Empty<MacroComponentNamedValue<string>>();

			IEnumerable<IVmdaSource> vmdaSources = cameraAdapter.GetAvailableVmdaSources()
				.Where(source => source.Type == VmdaSourceType.OutputTrack);

			IObjectNamingService namingService = ServiceLocator.GetInstance<IObjectNamingService>();

			var trackers = new List<MacroComponentNamedValue<string>>();

			cameraAdapter.Camera.Detectors.Traverse()
				.Where(detector => detector.IsActivated)
				.ForEach(detector =>
				{
					var matchedTracks = vmdaSources.Where(src => src.IsSourceFor(detector)).ToList();
					if (!matchedTracks.Any())
						return;

					bool matchSel = selectedTracks != null && matchedTracks.Any(s => selectedTracks.Contains(s.UnqualifyName));

					trackers.Add(new MacroComponentNamedValue<string>
					{
						DisplayName = namingService.GetDisplayName(detector),
						Value = detector.Name,
						Checkable = true,
						Checked = matchSel,
					});
				});

			// A blank first entry is always inserted, even when no detector matched.
			trackers.Insert(0, new MacroComponentNamedValue<string>
			{
				DisplayName = string.Empty,
				Value = string.Empty
			});

			return trackers;
		}

		/// <summary>
		/// Turns the selected detector names into export track names through the camera adapter. It
		/// returns empty on a null camera, an empty selection, a cancellation or a missing adapter.
		/// </summary>
		private async Task<string[]> getExportVmdaTracksAsync(string camera, string[] trackDetectors, CancellationToken token = default)
		{
			if (camera == null || trackDetectors == null || !trackDetectors.Any())
				return Array.Empty<string>();

			var cameraAdapter = await Source.Provider.GetCameraAdapterAsync(camera, Source.Root, token);

			if (token.IsCancellationRequested)
				return Array.Empty<string>();

			return cameraAdapter?.GetExportVmdaTracks(trackDetectors).ToArray() ?? Array.Empty<string>();
		}
	}
}
