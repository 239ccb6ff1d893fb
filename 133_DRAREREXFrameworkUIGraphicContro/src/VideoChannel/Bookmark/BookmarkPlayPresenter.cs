/*
 * Keeps the bookmark views shown during playback in step with the latest bookmark list, and passes
 * their user actions on as presenter events. PlayBookmarks compares the incoming list with the
 * views in _playBookmarks, keyed by bookmark Id. On the UI thread it then tears down stale views
 * and builds new ones through createBookmarkView, which also registers them with the primitive
 * editor. SetCurrentTime stores the play position and pushes it to each view's primitive. Click,
 * edit, remove, export and open-list events from a view are forwarded as presenter events, and
 * Dispose clears views through PlayBookmarks(null).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark
{
    /// <summary>
    /// Each view is registered with _editor when it is created and must leave through
    /// removeBookmarkView, so its handlers are detached and it is disposed.
    /// </summary>
    public class BookmarkPlayPresenter : IDisposable
	{
		private readonly IBookmarkPrimitiveEditor _editor;

        /// <summary>
        /// Views keyed by bookmark Id, holding one view per Id.
        /// </summary>
        private readonly ConcurrentDictionary<string, IBookmarkView> _playBookmarks;
		private readonly IGraphicControlsFactory _factory;
		private readonly BookmarkPrimitiveBuilder _primitiveBuilder;
		/// <summary>
		/// Stays DateTime.MinValue until SetCurrentTime is called; setBookmarkParamsByTime treats
		/// that value as meaning there is no position yet.
		/// </summary>
		public DateTime CurrentPlayTime { get; private set; }
		private readonly ICameraAdapter _camera;
		public event DataEventHandler<IBookmarkView> EditBookmarkRequest;		
		public event DataEventHandler<IBookmarkView> RemoveBookmarkRequest;
		public event DataEventHandler<IBookmarkView> ExportRequest;
		public event DataEventHandler<IBookmarkView> OpenListRequest;

		public event DataEventHandler<DateTime> GoToCommentTimeRequested;

		public BookmarkPlayPresenter(ICameraAdapter camera, IBookmarkPrimitiveEditor editor, IGraphicControlsFactory factory, BookmarkPrimitiveBuilder primitiveBuilder)
		{
			_camera = camera.ArgumentNotNull(nameof(camera));
            _editor = editor.ArgumentNotNull(nameof(editor));
			_factory = factory.ArgumentNotNull(nameof(factory));
			_primitiveBuilder = primitiveBuilder.ArgumentNotNull(nameof(primitiveBuilder));

			_playBookmarks = new ConcurrentDictionary<string, IBookmarkView>();
			CurrentPlayTime = DateTime.MinValue;
		}

        public void Dispose()
        {
			// With null, every view not in edit mode becomes stale and is removed, while views
			// whose bookmark is being edited stay.
			PlayBookmarks(null);
		}

        public void PlayBookmarks(IEnumerable<Norvivio.Bl.Bookmarks.Bookmark> bookmarks)
		{
			IEnumerable<Norvivio.Bl.Bookmarks.Bookmark> arrived = bookmarks ?? Enumerable.Empty<Norvivio.Bl.Bookmarks.Bookmark>();
            // Every view not in edit mode is removed on each call, even if its bookmark arrives
            // again, so that bookmark is rebuilt from the new data.
            List<KeyValuePair<string, IBookmarkView>> toRemove =
                _playBookmarks.ToList().Where(pair => !pair.Value.Bookmark.IsEdit).ToList();
			// A bookmark is added when its Id is unknown or its current view is about to be
			// removed. Example: views A (editing) and B, with arrival A, B, C, give toRemove B and
			// toAdd B, C, and A keeps its edited view.
			List<Norvivio.Bl.Bookmarks.Bookmark> toAdd =
				arrived.Where(b => !_playBookmarks.ContainsKey(b.Id) || toRemove.Exists(r => r.Key == b.Id)).ToList();

            if (!toRemove.Any() && !toAdd.Any()) return;

			// The lists are computed on the calling thread, but the dictionary and views change
			// only inside this UI-thread callback.
			CallHelper.AsyncMarshalToUiIfRequired(() =>
			{
				//rebuilding tracks when draw is done in UI thread
				toRemove.ForEach(pair =>
				{
					if (_playBookmarks.TryRemove(pair.Key, out var value))
					{
						removeBookmarkView(value);
					}
				});

				toAdd.ForEach(bookmark =>
				{
					bookmark.PrimaryCamera = _camera;
					var view = createBookmarkView(bookmark);
					// TryAdd fails when the Id was already added, as with a duplicate in the
					// arrived list; the fresh view is then torn down so it does not stay
					// registered with the editor.
					if (_playBookmarks.TryAdd(bookmark.Id, view))
					{
						view.MouseClick += view_MouseClick;
						view.EditRequest += view_EditRequest;
						view.RemoveRequest += view_RemoveRequest;
						view.ExportRequest += view_ExportRequest;
						view.OpenListRequest += view_OpenListRequest;
						// Applies the last known play time, so a new view starts at the current
						// position.
						setBookmarkParamsByTime(view);
					}
					else
					{
						removeBookmarkView(view);
					}
				});
			});
		}

		private void view_OpenListRequest(object sender, EventArgs e)
		{
			raiseEvent(OpenListRequest, sender);
		}

		private void view_MouseClick(object sender, EventArgs e)
		{
			if (sender is IBookmarkView bookmarkView)
			{
				// Clicking a bookmark asks to move playback to the start of its local time range.
				onGoToCommentTimeRequested(bookmarkView.Bookmark.LocalTimeRange.Begin);
			}
		}

		public void SetCurrentTime(DateTime time)
		{
			CurrentPlayTime = time;
			_playBookmarks.Values.ForEach(setBookmarkParamsByTime);
		}

		

		private void setBookmarkParamsByTime(IBookmarkView view)
		{
			// Until a real play time is known, primitives are left as built.
			if (CurrentPlayTime == DateTime.MinValue) return;

			view.Primitive?.UpdatePrimitiveByCurrentTime(CurrentPlayTime);
		}

		private void removeBookmarkView(IBookmarkView view)
		{
			view.MouseClick -= view_MouseClick;
			view.EditRequest -= view_EditRequest;
			view.RemoveRequest -= view_RemoveRequest;
			view.ExportRequest -= view_ExportRequest;
			view.OpenListRequest -= view_OpenListRequest;

			_editor.Remove(view);
			view.Dispose();
		}

		private IBookmarkView createBookmarkView(Norvivio.Bl.Bookmarks.Bookmark bookmark)
		{
			// A bookmark with a user but no title takes the user's name as both title and user
			// name, and new Guid throws if UserId is not a GUID string. Without a user, the
			// localized default title replaces any existing title.
			if (!bookmark.UserId.IsNullOrEmpty())
			{
				if (bookmark.Title.IsNullOrEmpty())
				{
					IUser user = _camera.Root.SecurityManager.Users.Lookup(new Guid(bookmark.UserId));
					if (user != null)
					{
						bookmark.UserName = bookmark.Title = user.Name;
					}
				}
			}
			else
			{
				bookmark.Title = LocalizableResources.StringResources.BookmarkView_Bookmark_Title;
			}

			var primitive = _primitiveBuilder.BuildTrack(_camera, bookmark);
			var view = _factory.CreateBookmarkView(bookmark, primitive, true);
			view.Tag = bookmark;

			_editor.Add(view);

			return view;
		}


		private void view_EditRequest(object sender, EventArgs e)
		{
			raiseEvent(EditBookmarkRequest, sender);
		}

		private void view_RemoveRequest(object sender, EventArgs e)
		{
			raiseEvent(RemoveBookmarkRequest, sender);
		}

		private void view_ExportRequest(object sender, EventArgs e)
		{
			raiseEvent(ExportRequest, sender);
		}

		private void raiseEvent(DataEventHandler<IBookmarkView> eventHandler, object sender)
		{
			// Senders that are not bookmark views are ignored and raise nothing.
			if (sender is IBookmarkView bookmarkView)
			{
				CallHelper.Call(eventHandler, this, bookmarkView);
			}
		}

		private void onGoToCommentTimeRequested(DateTime time)
		{
			CallHelper.Call(GoToCommentTimeRequested, this, time);
		}
	}
}
