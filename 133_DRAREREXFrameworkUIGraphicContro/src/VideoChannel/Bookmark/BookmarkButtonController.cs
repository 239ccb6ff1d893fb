/*
 * Keeps a bookmark button's visibility in step with a video channel and turns button clicks into a
 * dialog request. The constructor attaches handlers to the channel, its state controller, its view
 * and the button, then queues a first visibility check. Most channel events push a signal into a
 * subject that is sampled every 500 ms and observed through ObserveOnMain, so a burst of events
 * leads to one recalculation. State and selection changes, and the public update method,
 * recalculate at once instead. One composite disposable owns the sampled subscription, the subject
 * and the handler-detach action, and once it is disposed further recalculations are ignored.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

// ReSharper disable once CheckNamespace
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark
{
	/// <summary>
	/// Контроллер кнопки добавления метки.
	/// </summary>
	public class BookmarkButtonController : IDisposable
	{
		#region Private properties

		/// <summary>
		/// Read through the service locator on every access, so the current configuration is used
		/// each time and nothing is cached.
		/// </summary>
		private IUIOptions uiOptions => ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions;

		#endregion

		#region Constructor

		/// <summary>
		/// Конструктор по умолчанию.
		/// </summary>
		/// <param name="videoChannel">Видеоканал.</param>
		/// <param name="bookmarkButton">Кнопка добавления метки.</param>
		public BookmarkButtonController(IVideoChannel videoChannel,
			ISimpleButton bookmarkButton)
		{
			_videoChannel =  videoChannel.ArgumentNotNull(nameof(videoChannel));
			_bookmarkButton = bookmarkButton.ArgumentNotNull(nameof(bookmarkButton));

			// Must run before the visibility update, because the non-forced path calls OnNext on
			// the subject that only exists after subscribing.
			subscribeToEvents();

			// Not forced, so the first visibility is applied at the next sample tick rather than
			// inside the constructor.
			updateButtonVisibility();
		}

		#endregion

		#region Public events

		/// <summary>
		/// Запрошен показ диалога добавления метки.
		/// </summary>
		public event EventHandler BookmarkDialogShowRequested;

		#endregion

		#region Public methods

		public void Dispose()
		{
			// A second call returns here, so Dispose can be called repeatedly.
			if (_cleanup.IsDisposed)
				return;
			
			_cleanup.Dispose();
		}

		/// <summary>
		/// Обновить видимость кнопки.
		/// </summary>
		public void UpdateCommentButtonVisibility()
		{
			// Forced, so it bypasses the 500 ms sampling and recalculates on the caller's thread.
			updateButtonVisibility(true);
		}

		#endregion

		#region Private event handler

		private void videoChannel_SelectedArchiveChanged(object sender, EventArgs e)
		{
			updateButtonVisibility();
		}

		private void videoChannel_VideoDataChanged(object sender, EventArgs e)
		{
			updateButtonVisibility();
		}

		#endregion

		#region Private methods

		// Подписывается на события.
		private void subscribeToEvents()
		{
			// Releases whatever the previous composite held before it is replaced, so handlers and
			// subscriptions are not attached twice.
			_cleanup.Dispose();

			_cleanup = new CompositeDisposable();

			_onButtonVisibilityUpdate = new Subject<Unit>();

			// Sample emits at most once per interval and only if a signal arrived in it; for
			// example, events at 10, 50 and 200 ms produce a single update at the 500 ms tick.
			_cleanup.Add(_onButtonVisibilityUpdate
				.Sample(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
				.ObserveOnMain()
				.Subscribe(_ => onUpdateButtonVisibility()));

			_cleanup.Add(_onButtonVisibilityUpdate);

			_bookmarkButton.Click += bookmarkButton_Click;

			_videoChannel.VideoDataChanged += videoChannel_VideoDataChanged;
			_videoChannel.StateController.StateChanged += videoChannel_StateChanged;
			_videoChannel.VideoSourceChanged += videoChannel_VideoSourceChanged;
			_videoChannel.VideoFrozenChanged += videoChannel_VideoFrozenChanged;
			_videoChannel.SelectedArchiveChanged += videoChannel_SelectedArchiveChanged;
			_videoChannel.ArchiveRecordingStatusChanged += videoChannel_ArchiveRecordingStatusChanged;
			_videoChannel.View.SelectedChanged += videoChannel_View_SelectedChanged;

			// Each removal mirrors an attach above; a handler added without its matching removal
			// here would stay attached after Dispose.
			_cleanup.Add(Disposable.Create(() =>
			{
				_bookmarkButton.Click -= bookmarkButton_Click;

				_videoChannel.VideoDataChanged -= videoChannel_VideoDataChanged;
				_videoChannel.StateController.StateChanged -= videoChannel_StateChanged;
				_videoChannel.VideoSourceChanged -= videoChannel_VideoSourceChanged;
				_videoChannel.VideoFrozenChanged -= videoChannel_VideoFrozenChanged;
				_videoChannel.SelectedArchiveChanged -= videoChannel_SelectedArchiveChanged;
				_videoChannel.ArchiveRecordingStatusChanged -= videoChannel_ArchiveRecordingStatusChanged;
				_videoChannel.View.SelectedChanged -= videoChannel_View_SelectedChanged;
			}));
		}

		private void bookmarkButton_Click(object sender, EventArgs e)
		{
			CallHelper.Call(this, BookmarkDialogShowRequested);
		}

		private void videoChannel_ArchiveRecordingStatusChanged(object sender, EventArgs e)
		{
			updateButtonVisibility();
		}

		private void videoChannel_VideoFrozenChanged(object sender, EventArgs e)
		{
			updateButtonVisibility();
		}

		private void videoChannel_VideoSourceChanged(object sender, EventArgs e)
		{
			updateButtonVisibility();
		}

		private void videoChannel_StateChanged(object sender, EventArgs e)
		{
			// Forced, because the state selects which branch of the visibility switch applies.
			updateButtonVisibility(true);
		}

		private void videoChannel_View_SelectedChanged(object sender, EventArgs e)
		{
			updateButtonVisibility(true);
		}
		
		/// <summary>
		/// With force set, the result is computed synchronously; otherwise only a signal is queued
		/// for the sampled pipeline.
		/// </summary>
		private void updateButtonVisibility(bool force = false)
		{
			if (force)
			{
				onUpdateButtonVisibility();
				return;
			}

			_onButtonVisibilityUpdate.OnNext(Unit.Default);
		}

		private void onUpdateButtonVisibility()
		{
			// Ignores a sampled tick or a forced call that arrives after disposal.
			if (_cleanup.IsDisposed)
				return;

			// Hidden first, so every early return below leaves the button hidden.
			_bookmarkButton.IsVisible = false;

			if (!isBookmarkAvailable())
				return;

			// In Archive the button shows only if an activated camera archive matches a selected
			// archive by name; in other states than the three listed the value stays false from
			// the reset above.
			_bookmarkButton.IsVisible = _videoChannel.State switch
			{
				VideoChannelStateType.Live => _videoChannel.View.Elements.IsRecordingActive,
				VideoChannelStateType.Archive => _videoChannel.VideoData.IsArchives && 
					_videoChannel.Camera.Camera.Archives.Any(o => o.IsActivated && 
					_videoChannel.SelectedArchives.Any(oo => oo.Name == o.Name)),
				VideoChannelStateType.Rollback => _videoChannel.Camera.Zone.ProcessedByCurrentUserAlert != null,
				_ => _bookmarkButton.IsVisible
			};
		}

		/// <summary>
		/// Проверяет, доступно ли добавление метки.
		/// </summary>
		private bool isBookmarkAvailable()
		{
			// All five conditions must hold. In the last one, when
			// ShowOnScreenControlsIfChannelSelected is false the selection does not matter; when
			// it is true the view must be selected.
			return _videoChannel.BookmarkController != null && 
				_videoChannel.CheckControlAccess(VideoChannelControlAccess.CommentButton) &&
				_videoChannel.Camera.HasActivatedArchive && 
				!_videoChannel.VideoData.TimeCompressorMode && 
				(_videoChannel.View.IsSelected || !uiOptions.ShowOnScreenControlsIfChannelSelected);
		}

		#endregion

		#region Private fields

		private CompositeDisposable _cleanup = new();

		/// <summary>
		/// Sampling interval, in milliseconds, for visibility signals.
		/// </summary>
		private const int WAIT_MILLISECONDS = 500;

		private readonly IVideoChannel _videoChannel;
		private readonly ISimpleButton _bookmarkButton;
		private Subject<Unit> _onButtonVisibilityUpdate;

		#endregion
	}
}
