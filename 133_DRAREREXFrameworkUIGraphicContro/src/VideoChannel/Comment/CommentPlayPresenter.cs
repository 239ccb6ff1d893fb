/*
 * Shows two sets of comment views over a video through a shared editor: unsaved new comments drawn
 * by the user, which can be closed, and played comments built from stored user comments.
 * PlayComments compares the stored list with what is shown, then removes and adds views on the UI
 * thread. SetCurrentTime fades each played view in and out around its comment's time range and
 * marks it highlighted near that range. Mask primitives follow a privacy flag through AllowHide.
 * Clicking a played view asks the host to seek to its comment; closing a new view drops it and
 * raises NewCommentRemoved.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.Utility;
using CommentPrimitiveType = DRAREREX.BusinessLayer.Contracts.LogicalObjects.CommentPrimitiveType;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment
{
    public class CommentPlayPresenter: IDisposable
    {
        public const string COMMENT_VIEW_SKIN_ID = "{34F1A33B-310F-49F0-AFF2-0F3264E235A2}";
        /// <summary>
        /// Fade length: outside the padded window, alpha falls linearly to zero over this many
        /// milliseconds.
        /// </summary>
        private const int TRANSPARENT_INTERVAL_IN_MILLISECONDS = 4000;
        /// <summary>
        /// Padding before Begin and after End in which a played view stays at full alpha.
        /// </summary>
        private const int NONTRANSPARENT_INTERVAL_IN_MILLISECONDS = 1000;
        /// <summary>
        /// Narrower padding around Begin and End in which the view is highlighted.
        /// </summary>
        private const int HIGHLIGHTINH_INTERVAL_IN_MILLISECONDS = 100;
        private const byte TRANSPARENT_ALPHA = 0;
        private const byte NONTRANSPARENT_ALPHA = 255;

        private readonly ICommentPrimitiveEditor _editor;
        private readonly ConcurrentDictionary<IComment, ICommentView> _newComments;
        /// <summary>
        /// Keyed by the stored UserComment so PlayComments can match incoming items; the pair holds
        /// the IComment built from it and its view.
        /// </summary>
        private readonly ConcurrentDictionary<UserComment, Pair<IComment, ICommentView>> _playComments;
        private readonly IGraphicControlsFactory _factory;
        private readonly CommentPrimitiveBuilder _commentPrimitiveBuilder;
        /// <summary>
        /// MinValue means no time has been set yet, and setCommentParamsByTime then leaves views
        /// unchanged.
        /// </summary>
        private DateTime _currentPlayTime;

        /// <summary>
        /// Only mask views use this, as their AllowHide value.
        /// </summary>
        private bool _showPrivacyVideo;

        public CommentPlayPresenter(ICommentPrimitiveEditor editor, IGraphicControlsFactory factory, CommentPrimitiveBuilder commentPrimitiveBuilder)
        {
            _editor = editor.ArgumentNotNull("editor");
            _factory = factory.ArgumentNotNull("factory");
            _commentPrimitiveBuilder = commentPrimitiveBuilder.ArgumentNotNull("commentPrimitiveBuilder");
            _newComments = new ConcurrentDictionary<IComment, ICommentView>();
            _playComments = new ConcurrentDictionary<UserComment, Pair<IComment, ICommentView>>();
            _currentPlayTime = DateTime.MinValue;
        }
        public event DataEventHandler<DateTime> GoToCommentTimeRequested;
        public event EventHandler NewCommentRemoved;


        /// <summary>
        /// PlayComments treats null as an empty list, so every played view is removed, through the
        /// UI marshalling step.
        /// </summary>
        public void Dispose()
        {
            ClearNewComments();
            PlayComments(null);
        }


        public void SetShowPrivacyVideoEnablement(bool showPrivacyVideo)
        {
            _showPrivacyVideo = showPrivacyVideo;
            // Covers both new and played views, touching only mask views with a primitive whose
            // AllowHide differs from the new value.
            _newComments.Values.Concat(_playComments.Values.Select(v=>v.Second)).Where(v => (v.Primitive != null) && v.AllowHide != showPrivacyVideo && isCommentPrimitiveMask(v)).ForEach(
                comment =>  
                {
                    comment.AllowHide = showPrivacyVideo;
                });
        }

        private static bool isCommentPrimitiveMask(ICommentView view)
        {
            if (view.Primitive != null)
            {
                var info = view.Primitive.Info;
                return info.Type == CommentPrimitiveType.RectangleMask || info.Type == CommentPrimitiveType.EllipseMask;
            }
            return false;
        }
        public IEnumerable<IComment> GetNewComments()
        {
            return _newComments.Keys;
        }

        public bool HasNewComments
        {
            get { return !_newComments.IsEmpty; }
        }

        public void ClearNewComments()
        {
            if (!HasNewComments)
                return;

            // TryRemove makes sure a view that has already left the dictionary is not removed and
            // disposed a second time.
            _newComments.Keys.ForEach(
                k =>
                    {
                        ICommentView view;
                        if (_newComments.TryRemove(k, out view))
                        {
                            removeCommentView(view);
                        }
                    }
                );
            _newComments.Clear();
        }

        public void AddNewComment(IComment comment)
        {
            // The view is already in the editor before TryAdd, so if the comment is already
            // present, this spare view is removed again.
            var view = createCommentView(comment, true);
            if (_newComments.TryAdd(comment, view))
            {
                // New comments show at their own alpha with full opacity and no highlighting,
                // whatever the play time.
                view.SetAlpha(comment.Alpha, NONTRANSPARENT_ALPHA, false);
                view.CloseRequested += view_CloseRequested;
            }
            else
                removeCommentView(view);
        }

        public void PlayComments(IEnumerable<UserComment> commentList)
        {
             IEnumerable<UserComment> comments = commentList ?? Enumerable.Empty<UserComment>();

             // ToList takes a snapshot, and the result maps each stale UserComment to its view;
             // Contains uses UserComment equality.
             var toRemove = _playComments
                 .ToList()
                 .Where(pair => !comments.Contains(pair.Key))
                 .ToDictionary(key => key.Key, value => value.Value.Second);

             var toAdd = comments.Where(comment => !_playComments.ContainsKey(comment)).ToList();

             // Nothing is marshalled to the UI when the set of shown comments is unchanged.
             if (!toRemove.Any() && !toAdd.Any())
                 return;

             // Both lists are computed on the calling thread, but the changes are applied on the
             // UI thread, possibly later.
             CallHelper.AsyncMarshalToUiIfRequired(() =>
              {
                  toRemove.ForEach(
                      pair =>
                      {
                          Pair<IComment, ICommentView> delComment;
                          if (_playComments.TryRemove(pair.Key, out delComment))
                          {
                              removeCommentView(delComment.Second);
                          }
                      });

                  
                  toAdd.ForEach(
                      comment =>
                      {
                          var newComment = createCommentByUserComment(comment);
                          var view = createCommentView(newComment, false);

                          // If the same UserComment was added in the meantime, the newly built
                          // view is discarded.
                          if (_playComments.TryAdd(comment, new Pair<IComment, ICommentView>(newComment, view)))
                          {
                              view.MouseClick += view_MouseClick;
                              // Applies the current fade at once; it is skipped while no play time
                              // is set.
                              setCommentParamsByTime(newComment, view);
                          }
                          else
                              removeCommentView(view);
                      });
              });          
        }

        private void view_MouseClick(object sender, EventArgs e)
        {
            // Tag holds the IComment, as set by createCommentView.
            var comment = ((ICommentView) sender).Tag as IComment;
            if (comment != null)
                onGoToCommentTimeRequested(comment.Begin);
        }

        public void SetCurrentTime(DateTime time)
        {
            _currentPlayTime = time;
            // Only played comments change with time; new comments keep the alpha set in
            // AddNewComment.
            _playComments.Values.ForEach(comment => setCommentParamsByTime(comment.First, comment.Second));
  
        }

        private void setCommentParamsByTime(IComment comment, ICommentView view)
        {
            if(_currentPlayTime == DateTime.MinValue)
                return;

            bool highlighting;
            // The pair gives the comment's own alpha scaled by the fade, then the full 255 scaled
            // the same way.
            var ticks = getAlphaByTimeRange(comment, _currentPlayTime, out highlighting);
            view.SetAlpha(ticks.First, ticks.Second, highlighting);
            if (view.Primitive != null)
                view.Primitive.UpdatePrimitiveByCurrentTime(_currentPlayTime);
        }

        private IComment createCommentByUserComment(UserComment userComment)
        {
            // The stored geometry is deserialized once and gives both the primitive and the
            // comment's alpha.
            var info = new CommentPrimitiveSerializationInfo(userComment.Geometry);
            var primitive = _commentPrimitiveBuilder.BuildPrimitive(info);
            IComment comment = new Comment(userComment.Boundary, userComment.CommentText, 
                primitive, info.Alpha, userComment.User);
            comment.Begin = userComment.BeginsAt;
            comment.End = userComment.EndsAt;
            return comment;
        }

        /// <summary>
        /// Both handlers are detached whichever one was attached, so one path serves both new and
        /// played views.
        /// </summary>
        private void removeCommentView(ICommentView view)
        {
            view.MouseClick -= view_MouseClick;
            view.CloseRequested -= view_CloseRequested;
            _editor.Remove(view);
            view.Dispose();
        }

        private ICommentView createCommentView(IComment comment, bool isClosable)
        {
            var view = _factory.CreateCommentView(
                COMMENT_VIEW_SKIN_ID, comment.User, comment.Text,
                comment.Primitive, isClosable);

            // Mask views get the privacy flag when created, so SetShowPrivacyVideoEnablement only
            // has to change views that differ.
            if (isCommentPrimitiveMask(view))
            {
                view.AllowHide = _showPrivacyVideo;
            }

            view.Tag = comment;
            _editor.Add(view);

            return view;
        }

        private void view_CloseRequested(object sender, EventArgs e)
        {
            var view = sender as ICommentView;
            if (view != null)
            {
                // The view leaves the editor and is disposed before its entry is dropped from
                // _newComments.
                removeCommentView(view);

                // UserComment wasn't committed at this time
                var comment = view.Tag as IComment;
                if (comment != null)
                {
                    ICommentView v;
                    _newComments.TryRemove(comment, out v);
                }

                // Raised even when the comment was no longer in _newComments.
                onNewCommentRemoved();
            }
        }

       

        /// <summary>
        /// Example: Begin 10:00:10, End 10:00:20, alpha 200. At 10:00:07 the time is 2000 ms before
        /// the padded start 10:00:09, which gives (100, 127). Any time from 10:00:09 to 10:00:21
        /// gives (200, 255), with highlighting only from 100 ms before Begin to 100 ms after End.
        /// </summary>
        private static Pair<byte, byte> getAlphaByTimeRange(IComment comment, DateTime currentTime, out bool highlighting)
        {
            highlighting = false;
            var begin = comment.Begin.AddMilliseconds(-NONTRANSPARENT_INTERVAL_IN_MILLISECONDS);
            var end = comment.End.AddMilliseconds(NONTRANSPARENT_INTERVAL_IN_MILLISECONDS);
            if (currentTime < begin)
            {
                var interval = (begin - currentTime).TotalMilliseconds;
                return new Pair<byte, byte>(calculateAlphaByInterval(interval, comment.Alpha), calculateAlphaByInterval(interval, NONTRANSPARENT_ALPHA));
            }
            if(currentTime > end)
            {
                var interval = (currentTime - end).TotalMilliseconds;
                return new Pair<byte, byte>(calculateAlphaByInterval(interval, comment.Alpha), calculateAlphaByInterval(interval, NONTRANSPARENT_ALPHA));
            }
                        
            var highlightingInterval = new TimeRange(comment.Begin.AddMilliseconds(-HIGHLIGHTINH_INTERVAL_IN_MILLISECONDS),
                                                     comment.End.AddMilliseconds(HIGHLIGHTINH_INTERVAL_IN_MILLISECONDS));
            highlighting = highlightingInterval.IsInRange(currentTime);
            return new Pair<byte, byte>(comment.Alpha, NONTRANSPARENT_ALPHA);
        }

        private static byte calculateAlphaByInterval(double interval, byte maxAlpha)
        {
            // More than 4000 ms from the padded window means fully transparent; at exactly 4000
            // the formula gives 0 as well.
            if(interval > TRANSPARENT_INTERVAL_IN_MILLISECONDS)
                return TRANSPARENT_ALPHA;

            // Linear fall-off: full maxAlpha at the window edge, zero at 4000 ms away.
            var value = maxAlpha*(1 - interval/TRANSPARENT_INTERVAL_IN_MILLISECONDS);
            // The cast truncates, so 127.5 becomes 127.
            return (byte) value;
        }

        private void onGoToCommentTimeRequested(DateTime time)
        {
            // Raised from a click on a played view, with the comment's Begin, so the host can seek
            // there.
            GoToCommentTimeRequested.Call(this, time);
        }

        private void onNewCommentRemoved()
        {
            NewCommentRemoved.Call(this);
        }
    }
}
