using global::System;
using global::System.Collections.Generic;
using global::System.Drawing;
using global::System.Linq;
using DynamicData;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.AlertPanel;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using Norvivio.Bl.Events;

namespace DRAREREX.System.Video.Controls.AlertPanel
{
    /// <summary>
    /// The main window's strip of alert thumbnails (declared nowhere; written from its callers: 128's
    /// VideoControlsFactory, 119's AlertPanelController, 133's AlertPanelContainer, 046's AlertPanelExtender).
    /// It shows the thumbnails of the bound change set in their order: on one line as many as fit at the panel's
    /// height or, in multiline mode, ControlCountInLine to a line on as many lines as fit; thumbnails that do not fit
    /// are hidden.
    /// </summary>
    public partial class AlertPanel : Widget, IAlertPanel
    {
        private readonly List<IAlertThumbnail> _thumbnails = new List<IAlertThumbnail>();
        private IDisposable _binding;
        private int _controlCountInLine;
        private bool _isMultiline;

        public AlertPanel(string skinId, IUIControlsFactory controlsFactory, IGraphicControlRenderer renderer)
            : base(skinId, renderer, Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory)).LayerFactory)
        {
            IsFocusable = false;
        }

        public event DataEventHandler<IAlertThumbnail> AlertSelected;

        public event DataEventHandler<IAlertThumbnail> ThumbnailStateChanged;

        public event EventHandler CountChanged;

        public int Count => _thumbnails.Count;

        public bool IsAnyActiveAlert => _thumbnails.Any(t => t.AlertInfo?.State?.State == AlertState.Types.EState.StWantReaction);

        public int ControlCountInLine
        {
            get => _controlCountInLine;
            set
            {
                _controlCountInLine = value;
                InvalidateLayout();
            }
        }

        public bool IsMultiline
        {
            get => _isMultiline;
            set
            {
                _isMultiline = value && _controlCountInLine > 0;
                InvalidateLayout();
            }
        }

        public void Bind(IObservable<IChangeSet<IAlertThumbnail, Guid>> changes)
        {
            _binding?.Dispose();
            _binding = changes.Subscribe(apply);
        }

        protected override void PerformLayout()
        {
            base.PerformLayout();
            // ControlCountInLine is the multiline mode's (IAlertPanel); a single line holds as many 4:3 thumbnails as fit.
            int inLine = _isMultiline ? Math.Max(1, _controlCountInLine) : Math.Max(1, Width / Math.Max(1, Height * 4 / 3));
            int width = Width / inLine;
            if (width <= 0 || Height <= 0)
            {
                return;
            }
            // Thumbnails keep the video's 4:3, but a single line takes the panel's height.
            int height = _isMultiline ? Math.Min(Height, width * 3 / 4) : Height;
            int lines = _isMultiline ? Math.Max(1, Height / Math.Max(1, height)) : 1;
            for (int i = 0; i < _thumbnails.Count; i++)
            {
                var thumbnail = _thumbnails[i];
                thumbnail.Location = new Point(i % inLine * width, i / inLine * height);
                thumbnail.Size = new Size(width, height);
                bool isVisible = i < inLine * lines;
                if (thumbnail.IsVisible != isVisible)
                {
                    thumbnail.IsVisible = isVisible;
                    ThumbnailStateChanged.Call(this, thumbnail);
                }
            }
        }

        public override void Dispose()
        {
            _binding?.Dispose();
            _thumbnails.ToList().ForEach(detach);
            base.Dispose();
        }

        private void apply(IChangeSet<IAlertThumbnail, Guid> changes)
        {
            int count = _thumbnails.Count;
            foreach (var change in changes)
            {
                switch (change.Reason)
                {
                    case ChangeReason.Add:
                        // 119's transforms carry no index (-1): an added thumbnail goes before the first it sorts after
                        // (IAlertInfo's order reversed: the highest priority, then the newest first, as 038's OrderedByTime).
                        attach(change.Current, change.CurrentIndex >= 0 ? change.CurrentIndex
                            : _thumbnails.FindIndex(t => change.Current.AlertInfo?.CompareTo(t.AlertInfo) > 0));
                        break;
                    case ChangeReason.Update:
                        if (!ReferenceEquals(change.Previous.Value, change.Current))
                        {
                            int index = _thumbnails.IndexOf(change.Previous.Value);
                            detach(change.Previous.Value);
                            attach(change.Current, index);
                        }
                        break;
                    case ChangeReason.Remove:
                        detach(change.Current);
                        break;
                    case ChangeReason.Moved:
                        _thumbnails.Remove(change.Current);
                        _thumbnails.Insert(Math.Min(Math.Max(change.CurrentIndex, 0), _thumbnails.Count), change.Current);
                        break;
                }
            }
            InvalidateLayout();
            if (count != _thumbnails.Count)
            {
                CountChanged.Call(this);
            }
        }

        private void attach(IAlertThumbnail thumbnail, int index)
        {
            _thumbnails.Insert(index >= 0 && index <= _thumbnails.Count ? index : _thumbnails.Count, thumbnail);
            Controls.Add(thumbnail);
            thumbnail.Click += thumbnail_Click;
            thumbnail.PlayClicked += thumbnail_PlayClicked;
        }

        private void detach(IAlertThumbnail thumbnail)
        {
            if (!_thumbnails.Remove(thumbnail))
            {
                return;
            }
            thumbnail.Click -= thumbnail_Click;
            thumbnail.PlayClicked -= thumbnail_PlayClicked;
            Controls.Remove(thumbnail);
        }

        private void thumbnail_Click(object sender, EventArgs e)
        {
            AlertSelected.Call(this, (IAlertThumbnail)sender);
        }

        private void thumbnail_PlayClicked(object sender, EventArgs e)
        {
            ThumbnailStateChanged.Call(this, (IAlertThumbnail)sender);
        }
    }
}
