/*
 * Keeps one TitlesView overlay for each enabled text source linked to the camera shown in the
 * video frame. updateTextSources watches that camera and syncs the _textSources cache, keyed by
 * AccessPoint. For each cached item, SubscribeMany fetches display settings over gRPC, builds a
 * view, adds it to the frame and records it in _titlesWindows. The view is disposed when its item
 * is removed or replaced. Visibility choices are remembered separately, so views created later
 * honor them. A nested connector asks the video monitor model to connect text sources only after a
 * view exists and ConnectTextEventSources has been called.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using static Norvivio.Bl.Domain.TextEventSupportService;
using Norvivio.Bl.Events;
using DynamicData;
using garvito.ngp.Common;
using DynamicData.Kernel;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Titles;
using DRAREREX.Framework.UI.GraphicControls.VideoFrame.Titles;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
	public class TitlesController : ITitlesController, IDisposable
	{
		/// <summary>
		/// Used when the server returns a sample duration of zero or less.
		/// </summary>
		private const int DEFAULT_SAMPLE_DURATION_SECONDS = 10;

		private readonly CompositeDisposable _cleanup;
		private IVideoData _videoData;
		private readonly IVideoFrame _videoFrame;
		private readonly IConfigurationStorage _configStorage;
		private string _searchText;
		/// <summary>
		/// Keyed by AccessPoint, so a source with the same key replaces the earlier one.
		/// </summary>
		private readonly SourceCache<ITextSource, string> _textSources;
		private IRootContainer _root;
		/// <summary>
		/// Written from async continuations, hence the concurrent map.
		/// </summary>
		private readonly ConcurrentDictionary<string, TitlesView> _titlesWindows = new ConcurrentDictionary<string, TitlesView>();
		private readonly TextEventSourcesToMonitorContainerConnector _textSourcesToMonitorContainerConnector;
		/// <summary>
		/// Remembered visibility per AccessPoint, kept whether or not a view exists.
		/// </summary>
		private readonly ConcurrentDictionary<string, bool> _textSourcesVisibility = new ConcurrentDictionary<string, bool>();
		/// <summary>
		/// Assigning a new camera watch disposes the previous one.
		/// </summary>
		private readonly SerialDisposable _textSourcesUpdate = new SerialDisposable();

		public TitlesController(IVideoFrame videoFrame)
		{
			_videoFrame = videoFrame;
			_videoData = videoFrame.VideoData;
			_configStorage = ServiceLocator.GetInstance<IConfigurationStorage>();
			_textSources = new SourceCache<ITextSource, string>(item => item.AccessPoint);

			_cleanup = new CompositeDisposable(_textSourcesUpdate);
			// Must exist before updateTextSources, which calls Reset on it.
			_textSourcesToMonitorContainerConnector = new TextEventSourcesToMonitorContainerConnector(this);
			// Connect replays the current items, so sources added here still get views when the
			// subscription below is made.
			updateTextSources();

			_cleanup.Add(
				_textSources.Connect()
					.SubscribeMany(subscribeTitlesView)
					.Subscribe()
			);
			_cleanup.Add(

				// ReSharper disable once CoVariantArrayConversion
				Disposable.Create(() =>
				{
					_videoFrame.VideoDataChanged -= videoFrame_VideoDataChanged;
					_videoFrame.SizeChanged -= videoFrame_SizeChanged;
				})
			);
			_cleanup.Add(
				Disposable.Create(() =>
				{
					// Clearing before the cache is disposed emits removals to its remaining
					// subscribers, such as the connector.
					_textSources.Clear();
				})
			);
			_cleanup.Add(_textSources);

			_videoFrame.VideoDataChanged += videoFrame_VideoDataChanged;
			_videoFrame.SizeChanged += videoFrame_SizeChanged;
		}

		public string SearchText
		{
			set
			{
				_searchText = value;
#pragma warning disable CC0031, CC0022
				// Updates the existing views. Views created later take _searchText when they are
				// built.
				_titlesWindows.Values.ForEach(editor => editor.SearchText = value);
#pragma warning restore CC0031, CC0022
			}
		}

		public void Dispose()
		{
			_cleanup.Dispose();
		}

		public void ConnectTextEventSources()
		{
			_textSourcesToMonitorContainerConnector.ConnectionRequested();
		}

		public bool IsTextSourceVisible(ITextSource textSource)
		{
			// Returns false when no view has been created yet, even if visibility was remembered
			// as true.
			return _titlesWindows.TryGetValue(textSource.AccessPoint, out var titlesWindow) && titlesWindow.IsVisible;
		}

		public void SetTextSourceVisibility(ITextSource textSource, bool visible)
		{
			if (_titlesWindows.TryGetValue(textSource.AccessPoint, out var titlesWindow))
			{
				titlesWindow.IsVisible = visible;
			}

			// Stored even without a view, so a view created later starts with this visibility.
			_textSourcesVisibility[textSource.AccessPoint] = visible;
		}

		private void updateTextSources()
		{
			// After a camera change, a connection has to be requested again.
			_textSourcesToMonitorContainerConnector.Reset();

			// With no camera or no collections, the watch is dropped and the sources are cleared,
			// which disposes their views.
			if (_videoData.CameraAdapter.IsEmpty || _videoData.CameraAdapter.Root.DomainComponentCollections == null)
			{
				_textSourcesUpdate.Disposable = null;
				_textSources.Clear();
				_root = null;
			}
			else
			{
				_root = _videoData.CameraAdapter.Root;
				_textSourcesUpdate.Disposable = _root.DomainComponentCollections
					.WatchCamera(_videoData.CameraAdapter.Name)
					.ObserveOnMain()
					.Subscribe
					(camera =>
						{
							// Except compares with ITextSource equality, not by the AccessPoint
							// key.
							var textSources = camera.Camera.LinkedTextSources.Where(source => source.Enabled).ToArray();
							var removed = _textSources.Items.Except(textSources);

							_textSources.Edit(
								updater =>
								{
									updater.Remove(removed);
									updater.AddOrUpdate(textSources);
								}
							);
						}
					);
			}
		}

		private IDisposable subscribeTitlesView(ITextSource textSource)
		{
			// Holds the view's cleanup once the async creation finishes. Disposing the composite
			// cancels FromAsync through its token and disposes any view that was created.
			var disposable = new SingleAssignmentDisposable();
			var subscription = Observable
				.FromAsync(token => createTitlesViewAsync(textSource, _root, token, _videoData))
				.Subscribe(titlesView => disposable.Disposable = titlesView);

			return new CompositeDisposable(disposable, subscription);
		}

		private async Task<IDisposable> createTitlesViewAsync(ITextSource textSource, IRootContainer root, CancellationToken token, IVideoData videoData)
		{
			// The application name of the source, used to filter config-change notifications.
			var configName = ObjectName.Parse(textSource.AccessPoint).FederalApplicationName;
			string[] beginWords;
			string[] endWords;
			Color colorBackground;
			bool eraseAfterEnd;
			int sampleDurationInSeconds;
			float opacity;

			try
			{
				var reply = await _root.Grpc.ExecuteAsync<TextEventSupportServiceClient, GetTextEventResponse>(client => client.GetTextEventAsync(
					new GetTextEventRequest { AccessPoint = textSource.AccessPoint },
					deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.Read),
					cancellationToken: token));
				colorBackground = (Color)reply.BackgroundColor;
				beginWords = parseWordsArray(reply.BeginWords);
				endWords = parseWordsArray(reply.EndWords);
				eraseAfterEnd = reply.EraseAfterEnd;
				// Example: a SampleDuration of 0 becomes 10, and 15 stays 15.
				sampleDurationInSeconds = reply.SampleDuration > 0 ? reply.SampleDuration : DEFAULT_SAMPLE_DURATION_SECONDS;
				opacity = (float)reply.Opacity;
			}
			catch (RpcException ex)
			{
				// Cancellation is not logged. Any failure produces no view, so the source shows
				// nothing until it is re-added or updated.
				if (ex.StatusCode != StatusCode.Cancelled)
					Log.Error(ex, "");
				return Disposable.Empty;
			}
			catch (TaskCanceledException)
			{
				return Disposable.Empty;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return Disposable.Empty;
			}

			// Checked after the await so that a subscription disposed during the call does not add
			// a view.
			if (token.IsCancellationRequested)
				return Disposable.Empty;

			var cleanup = new CompositeDisposable();

			// ReSharper disable once AccessToDisposedClosure
			var titleWindow = new TitlesView
			{
				VideoData = videoData,
				Layer = _videoFrame.Layer,
				ShowTime = _configStorage.IsShowTitlesTime,
				ColorBackground = colorBackground,
				SearchText = _searchText,
				BeginWords = beginWords,
				EndWords = endWords,
				EraseAfterEnd = eraseAfterEnd,
				SampleDurationInSeconds = sampleDurationInSeconds,
				Opacity = opacity
			};

			_videoFrame.Controls.Add(titleWindow);

			// Overwrites any earlier entry for the same AccessPoint.
			_titlesWindows[textSource.AccessPoint] = titleWindow;
#pragma warning disable CC0031
			// Reverses the registration: removes the view from the frame, disposes it and drops
			// the map entry.
			cleanup.Add(Disposable.Create(() =>
			{
				_videoFrame.Controls.Remove(titleWindow);
				titleWindow.Dispose();
				_titlesWindows.TryRemove(textSource.AccessPoint, out _);
			}));
#pragma warning restore CC0031

			titleWindow.Bounds = _videoFrame.Bounds;
			// Applies the remembered visibility value as it was stored.
			if (_textSourcesVisibility.TryGetValue(textSource.AccessPoint, out var isNotVisible))
			{
				titleWindow.IsVisible = isNotVisible;
			}

			// A config change for this source re-adds its cached item, which makes SubscribeMany
			// rebuild the view with fresh settings. The one-second throttle turns a burst of five
			// changes within a second into a single rebuild.
			cleanup.Add(
				root.NotificationService.ConfigChanged
					.Connect(new[] { configName })
					.Throttle(TimeSpan.FromMilliseconds(1000))	// We would like to reduce frequent events Updated.....
					.ObserveOnMain()
					.Subscribe(
						event_ =>
						{
							// ReSharper disable once AccessToDisposedClosure
							_textSources.Lookup(textSource.AccessPoint)
								.IfHasValue(updated => _textSources.AddOrUpdate(updated));
						})
			);
			// Marks that a view exists, which may trigger the connection.
			_textSourcesToMonitorContainerConnector.NeedConnection = true;

			cleanup.Add(new MonitorContainerTextEventSourceSink(titleWindow, videoData, textSource.AccessPoint));

			return cleanup;
		}

		/// <summary>
		/// Returns an empty array for null, empty or "-". Any other text is deserialized as a
		/// string array.
		/// </summary>
		static string[] parseWordsArray(string words)
		{
			if (string.IsNullOrEmpty(words) || words == "-")
				return Array.Empty<string>();
			return SerializeHelper.DeserializeObject<string[]>(words);
		}

		private void videoFrame_VideoDataChanged(object sender, EventArgs e)
		{
			// Refreshes the cached video data before the camera is watched again.
			_videoData = _videoFrame.VideoData;
			updateTextSources();
		}

		private void videoFrame_SizeChanged(object sender, EventArgs e)
		{
#pragma warning disable CC0031
			// Every view is kept sized to the frame's bounds.
			_titlesWindows.Values.ForEach(o => o.Bounds = _videoFrame.Bounds);
#pragma warning restore CC0031
		}

		/// <summary>
		/// Connects sources only while both the need flag and the request flag are set, and
		/// rechecks on every cache change.
		/// </summary>
		private class TextEventSourcesToMonitorContainerConnector
		{
			private readonly TitlesController _controller;
			private bool _needConnection;
			private bool _isConnectionRequested;

			public TextEventSourcesToMonitorContainerConnector(TitlesController controller)
			{
				_controller = controller;

				_controller._textSources.Connect().Subscribe(_ => checkConnection());
			}

			public bool NeedConnection
			{
				set
				{
					// Setting the same value is ignored, so only a real change triggers a check.
					if (_needConnection == value)
						return;

					_needConnection = value;
					checkConnection();
				}
			}

			public void ConnectionRequested()
			{
				_isConnectionRequested = true;
				checkConnection();
			}

			public void Reset()
			{
				_isConnectionRequested = false;
				// Clears both flags without running a check.
				_needConnection = false;
			}

			private void checkConnection()
			{
				if (_needConnection && _isConnectionRequested)
				{
					connectTextEventSources();
				}
			}

			private void connectTextEventSources()
			{
				var model = ServiceLocator.GetInstanceOrDefault<IVideoMonitorModelProxy>()?.Model;
				// Resolves to -1 when the model service is absent or the video has no id. In that
				// case nothing happens.
				var videoInfoId = model?.GetInternalId(_controller._videoData) ?? -1;

				if (videoInfoId == -1)
				{
					return;
				}

				// A non-empty cache connects all current items. An empty cache disconnects the
				// video's sources.
				if (_controller._textSources.Count > 0)
				{
					model?.ConnectTextEventSources(videoInfoId, _controller._textSources.Items);
				}
				else
				{
					model?.DisconnectTextEventSources(videoInfoId, true);
				}
			}
		}
	}
}
