/*
 * Tracks the archive search state for one video channel: the query selected on the camera's query
 * manager, whether that query's criterion can be searched, and the current event filter. The
 * constructor subscribes to query selection changes and to the channel's video source changes. A
 * source change re-subscribes to the selection event, and Dispose removes both subscriptions. Both
 * a filter validity change and a query selection change are raised as SelectedQueryChanged.
 * SearchAvailabilityChanged fires only when IsValidParams actually changes.
 * ApplySelectedDetectorTracks narrows the shown detector tracks to the one chosen through the
 * filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Contract.VideoChannel;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.System.Video.Contracts.Controllers.Archive;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
	public class ArchiveDataSource : IDisposable
	{
		public event EventHandler SelectedQueryChanged;
		public event EventHandler SearchAvailabilityChanged;

		public IVideoChannel Channel { get; }

		public IEnumerable<ICameraAdapter> Cameras { get; }

		public SearchFragmentEventFilter Filter { get; private set; }

		public ICriterionEditorController EditorController { get; set; }

		public IPrimitiveView EditorView { get; set; }

		public IArchiveController ArchiveController { get; set; }

		public bool IsValidParams
		{
			get => _validParams;
			set
			{
				// Assigning the current value is ignored, so SearchAvailabilityChanged is raised
				// only on a real transition.
				if (_validParams == value)
					return;

				_validParams = value;
				this.Call(SearchAvailabilityChanged);
			}
		}

		public bool SearchAvailable
		{
			get
			{
				// Cases are tried in order: a MomentQuest criterion needs IsMqEnabled, and face,
				// LPR and vehicle criteria need _validParams. Any other criterion is available
				// whenever one is selected. For example, a FaceCriterion with IsValidParams false
				// gives false.
				return SelectedCriterion switch
				{
					MqCriterion _ when !IsMqEnabled => false,
					FaceCriterion _ when !_validParams => false,
					LPRCriterion _ when !_validParams => false,
					VehicleCriterion _ when !_validParams => false,
					_ => SelectedCriterion != null
				};
			}
		}

		public bool ZoomOnObjectAvailable => SelectedCriterion != null && !(SelectedCriterion is TimeCriterion);

		/// <summary>
		/// Without a query manager this is the default pair, whose null Value makes
		/// SelectedCriterion null.
		/// </summary>
		public KeyValuePair<ICameraAdapter, IQuery> SelectedQuery => QueryManager?.SelectedQuery ?? default;

		public ICriterion SelectedCriterion => SelectedQuery.Value?.Criterion;

		/// <summary>
		/// A null LPRText means no LPR constraint. When it is set, it must be non-empty and the
		/// vehicle speed must also be valid. The similarity, title, comment and barcode checks
		/// apply in every case.
		/// </summary>
		public bool IsFilterValid => Filter != null && (Filter.LPRText == null || (Filter.LPRText != string.Empty && SearchFragmentEventFilter.SpeedValid(Filter.VehicleSpeed))) && SearchFragmentEventFilter.FilterSimilarityValid(Filter.FaceSimilarity) && SearchFragmentEventFilter.FilterTextValid(Filter.TitleText) && SearchFragmentEventFilter.FilterTextValid(Filter.CommentText) && SearchFragmentEventFilter.FilterBarcodeTextValid(Filter.BarcodeText);

		public IQueryManager QueryManager => Channel?.Camera?.QueryManager;

		public bool IsMqEnabled
		{
			get
			{
				var cameraAdapter = Channel?.Camera;
				// The camera adapter is cast to IBaseComponent to reach its root, so the adapter
				// must also implement that interface.
				return cameraAdapter != null && cameraAdapter.CanAccessToMomentQuest && !isEmbeddedStorage && ((IBaseComponent)Channel.Camera).Root.IsDomainAlive;
			}
		}

		/// <summary>
		/// A missing channel or camera yields null, which `!= false` turns into true. All also
		/// returns true when there are no face detectors.
		/// </summary>
		public bool IsBiometricDataDisabledForFaceDetectors => Channel?.Camera?.Camera.NblDetectors
			.Where(d => d.IsFaceDetector())
			.All(d => d.IsBiometricRecognitionEnabled == false) != false;

		public bool ReportImageDescriptorDisabled => Channel?.Camera?.Camera.NblDetectors
			.Where(d => d.IsBlipDetector())
			.All(d => d.ReportImageDescriptor == false) != false;

		private bool isEmbeddedStorage
		{
			get
			{
				var source = Channel;
				// All returns true for an empty selection, so no selected archives counts as
				// embedded storage. A null channel gives false.
				return source?.SelectedArchives.All(o => o is IEmbeddedStorage) == true;
			}
		}

		public ArchiveDataSource(IVideoChannel channel, IEnumerable<ICameraAdapter> cameras)
		{
			Channel = channel;
			Cameras = cameras;
			if (Channel != null)
			{
				var camera = Channel.Camera;
				if (camera?.QueryManager != null)
					camera.QueryManager.SelectedQueryChanged += queryManager_SelectedQueryChanged;

				Channel.VideoSourceChanged += channel_VideoSourceChanged;
			}

			// Creating the filter here means Filter is non-null once construction finishes.
			ResetFilter();
		}

		public void Dispose()
		{
			if (Channel == null)
				return;

			Channel.VideoSourceChanged -= channel_VideoSourceChanged;
			var camera = Channel.Camera;
			if (camera?.QueryManager != null)
				camera.QueryManager.SelectedQueryChanged -= queryManager_SelectedQueryChanged;
		}

		public void ResetFilter()
		{
			// The old filter is unhooked before it is replaced, so it can no longer raise
			// SelectedQueryChanged.
			if (Filter != null)
				Filter.ValidChanged -= filter_ValidChanged;

			Filter = new SearchFragmentEventFilter();
			Filter.ValidChanged += filter_ValidChanged;
		}

		public void ApplySelectedDetectorTracks()
		{
			if (Channel?.VideoData == null || !shouldApplySelectedDetectorTracks())
				return;

			var selectedTrackKey = getSelectedDetectorTrackKey();
			if (selectedTrackKey.IsNullOrEmpty())
				return;

			var tracks = new[] { selectedTrackKey };
			// Every other detector track is switched off before the selected one is switched on.
			// This leaves only that track visible.
			Channel.GetDetectorDataSources()
				.Except(tracks)
				.ForEach(trackKey => Channel.SetShowTrackEnabled(trackKey, false));

			Channel.SetShowTracksEnabled(tracks, true);
			if (Channel.VideoData.ShowDetectorsParams)
				Channel.VideoData.SetDetectorParams(Channel.VideoData.ShowDetectorsParams, tracks, Filter.DetectorTypeName);
		}

		private string getSelectedDetectorTrackKey()
		{
			// The parent detector of a VMDA source takes priority. Otherwise the first detector in
			// the traversed tree whose TypeName matches the filter is used. The result is null
			// when neither applies.
			return Filter == null || Channel == null ? null
				: Filter.VmdaSource?.ParentDetector != null ? Filter.VmdaSource.ParentDetector.Name
				: Filter.DetectorTypeName.IsNullOrEmpty() ? null
				: Channel.Camera.Camera.Detectors
					.Traverse()
					.FirstOrDefault(d => d.TypeName == Filter.DetectorTypeName)?.Name;
		}

		private bool shouldApplySelectedDetectorTracks()
		{
			// With a VMDA source, the decision follows ShowDetectorsParams. Otherwise only LPR and
			// vehicle criteria qualify.
			return Filter?.VmdaSource != null ? Channel.VideoData.ShowDetectorsParams
				: SelectedCriterion is LPRCriterion || SelectedCriterion is VehicleCriterion;
		}

		private void channel_VideoSourceChanged(object sender, EventArgs e)
		{
			var camera = Channel.Camera;
			if (camera?.QueryManager == null)
				return;

			// Removing the handler before adding it keeps a single subscription when the camera's
			// query manager is unchanged.
			camera.QueryManager.SelectedQueryChanged -= queryManager_SelectedQueryChanged;
			camera.QueryManager.SelectedQueryChanged += queryManager_SelectedQueryChanged;
		}

		private void filter_ValidChanged(object sender, DataEventArgs<bool> e)
		{
			this.Call(SelectedQueryChanged);
		}

		private void queryManager_SelectedQueryChanged(object sender, EventArgs e)
		{
			this.Call(SelectedQueryChanged);
		}

		/// <summary>
		/// Starts true, so face, LPR and vehicle criteria count as searchable until IsValidParams
		/// is set to false.
		/// </summary>
		private bool _validParams = true;
	}
}
