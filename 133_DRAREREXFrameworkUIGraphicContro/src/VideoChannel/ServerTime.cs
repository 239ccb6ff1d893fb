/*
 * Shows the server time as an icon followed by a text label and sizes itself to fit them. SetTime
 * formats and shows the time, and DateTime.MinValue hides it. The widget is visible only while
 * CanBeVisible is true and a non-empty time is set. setControlSize recalculates width from the
 * padding, icon and label text, and sets height to zero while hidden, restoring the last non-zero
 * height when shown again.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    using global::System;
    using global::System.Drawing;
    using global::System.Windows.Forms;
    using Contracts.Factories;
    using Contracts.GraphicControls;
    using Contracts.GraphicControls.VideoChannel;
    using Contracts.GraphicControls.Label;
    using Contracts.GraphicControls.ImageBox;
    using Layouts;
    using Widget;
    using GraphicControls.TimeBox;
    using Utility;

    public class ServerTime : GraphicControls.Widget.Widget, IServerTime
    {
        public const string TIME_LABEL_SKIN_ID = "{CDE0AB1D-7695-41BD-B898-4368C7F9C7B1}";
        public const string TIME_ICON_SKIN_ID = "{92F52DDF-B3F7-4561-AE22-F1C4FA2D7344}";

        private readonly ILabel _serverTimeLabel;
        private readonly IImageBox _serverTimeIcon;

        private bool _canBeVisible;
        private int _cachedHeight;
        private DateTime _currentTime = DateTime.Now;

        public ServerTime(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer)
            : base(skinId, renderer, factory.LayerFactory)
        {
            _serverTimeIcon = factory.CreateImageBox(TIME_ICON_SKIN_ID);
            _serverTimeIcon.SkinApplied += control_SkinApplied;
            Controls.Add(_serverTimeIcon);

            _serverTimeLabel = factory.CreateLabel(TIME_LABEL_SKIN_ID);
            _serverTimeLabel.SkinApplied += control_SkinApplied;
            Controls.Add(_serverTimeLabel);

            // Gives the label an initial text so GetMaximumWidth has something to measure before
            // the first SetTime.
            _serverTimeLabel.Text = "21:21:21";

            Padding = new Padding(4, 0, 0, 0);
            Layout = new SpringLayout();
            _canBeVisible = true;
            IsVisible = false;

            SetConstraintsOnControl();
        }

        public bool CanBeVisible
        {
            get => _canBeVisible;
            set
            {
                if (_canBeVisible != value)
                {
                    _canBeVisible = value;
                    setControlSize();
                    // Applies the new permission right away, and still keeps the widget hidden
                    // while no time is set.
                    IsVisible = _canBeVisible && !IsTimeEmpty;
                }
            }
        }

        private bool IsTimeEmpty => _currentTime == DateTime.MinValue;

        public void SetTime(DateTime time, bool withMilliseconds)
        {
            // DateTime.MinValue means no time: it is stored so IsTimeEmpty becomes true, the
            // widget is hidden, and formatting is skipped.
            if (time == DateTime.MinValue)
            {
                _currentTime = time;
                IsVisible = false;
                return;
            }

            // Compared before _currentTime is overwritten, because afterwards the old hour is
            // lost.
            var isHourChanged = time.Hour != _currentTime.Hour;

            _currentTime = time;

            var timeFormat = TimeBox.GetTimeFormat(withMilliseconds);

            var text = _currentTime.ToString(timeFormat);
            if (_serverTimeLabel.Text != text)
            {
                _serverTimeLabel.Text = text;

                // Width is re-measured only when the text changed and the hour differs, for
                // example 09:59:59 to 10:00:00, so ticks within the same hour keep the previous
                // width.
                if (isHourChanged)
                {
                    setControlSize();
                }
            }

            IsVisible = CanBeVisible && !IsTimeEmpty;
        }

        private void control_SkinApplied(object sender, EventArgs e)
        {
            setControlSize();
        }

        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            setControlSize();
        }

        protected override void OnSkinApplied()
        {
            setControlSize();
            base.OnSkinApplied();
        }

        private void SetConstraintsOnControl()
        {
            // Removes both children from the layout and then attaches them by explicit
            // constraints: the icon fills the widget's height starting 3 pixels above its top, and
            // the label runs from 1 pixel above the icon's vertical centre down to the icon's
            // bottom.
            var layout = (SpringLayout)Layout;
            layout.RemoveLayoutControl(_serverTimeIcon);
            layout.RemoveLayoutControl(_serverTimeLabel);

            layout.SetConstraint(Contracts.LayoutManager.Edge.Top, _serverTimeIcon, -3, Contracts.LayoutManager.Edge.Top, this);
            layout.SetConstraint(Contracts.LayoutManager.Edge.Bottom, _serverTimeIcon, 0, Contracts.LayoutManager.Edge.Bottom, this);
            layout.SetConstraint(Contracts.LayoutManager.Edge.Top, _serverTimeLabel, -1, Contracts.LayoutManager.Edge.VerticalCenter, _serverTimeIcon);
            layout.SetConstraint(Contracts.LayoutManager.Edge.Bottom, _serverTimeLabel, 0, Contracts.LayoutManager.Edge.Bottom, _serverTimeIcon);
        }

        private void setControlSize()
        {
            // Caches only a non-zero height, so a visible height of 20 survives hiding (height 0)
            // and is restored when shown.
            if (Height != 0)
            {
                _cachedHeight = Height;
            }

            Size = new Size(GetMaximumWidth(), IsVisible ? _cachedHeight : 0);
        }

        private int GetMaximumWidth()
        {
            // Example: left padding 4, a 16-pixel icon plus a 2-pixel gap and a 50-pixel label
            // give a width of 72.
            var width = Padding.Horizontal;
            if (_serverTimeIcon?.Image != null)
            {
                width += ResourceManager.GetResourceSize(_serverTimeIcon.Image).Width + 2;
            }

            width += _serverTimeLabel.GetRequiredWidth(_serverTimeLabel.Text);

            return width;
        }
    }
}
