/*
 * A button-derived time display that shows formatted time text between a play-direction icon on
 * the left and a recording-status icon on the right. SetTime formats the time with GetTimeFormat
 * and updates the text only when the whole second changes. The width is recomputed through
 * setControlSize and GetMaximumWidth whenever an icon, the text mode or the text length changes.
 * Visibility combines CanBeVisible with whether a time is set, where DateTime.MinValue means
 * empty. Parts driven by TimeBoxStyle, such as the background, the record icon and the
 * constraints, do nothing while the style is null; they are refreshed when this control's skin or
 * the text label's skin is applied.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using ButtonState = DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ButtonState;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TimeBox;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Button;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.DependencyInjector;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.TimeBox
{
	public class TimeBox : SimpleButton, ITimeBox
	{
		/// <summary>
		/// The skin id handed to the base class for the inner text label.
		/// </summary>
		public const string TIME_LABEL_SKIN_ID = "{98765815-656E-480c-9347-AE2CC655B0E1}";

		/// <summary>
		/// The gap added after each icon when the width is computed.
		/// </summary>
		private const int TEXT_RIGHT_GAP = 2;
		
		private const int PLAY_ICON_TEXT_GAP = 7;

		private DateTime currentTime;
		private readonly IImageBox playDirectionIcon;
		private readonly IImageBox recordStatusIcon;
		/// <summary>
		/// Starts true, but the control itself starts hidden until a non-empty time is set.
		/// </summary>
		private bool canBeVisible;
		private bool isShort;
		private bool showLiveText;

		private RecordingStatus recordingStatus;

		public ITimeBoxStyle TimeBoxStyle { get; set; }

		public TimeBox(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer)
			: base(skinId, factory, renderer, TIME_LABEL_SKIN_ID)
		{
			playDirectionIcon = ((IGraphicControlsFactory)factory).CreateImageBox(string.Empty);
			playDirectionIcon.IsVisible = true;
			playDirectionIcon.IsEnabled = false;
			Controls.Add(playDirectionIcon);

			recordStatusIcon = ((IGraphicControlsFactory)factory).CreateImageBox(string.Empty);
			recordStatusIcon.IsVisible = true;
			recordStatusIcon.IsEnabled = false;
			Controls.Add(recordStatusIcon);

			this.TextLabel.SkinApplied += textLabel_SkinApplied;
			Padding = new Padding(4, 0, 0, 0);

			SetConstraintsOnControl();
			canBeVisible = true;
			IsVisible = false;
		}

		public DateTime Time { get { return currentTime; } }

		public string PlayDirectionIcon
		{
			get
			{
				return playDirectionIcon.Image;
			}
			set
			{
				// Acts only on a change. Setting an image also makes the icon visible and
				// recomputes the width.
				if (playDirectionIcon.Image != value)
				{
					playDirectionIcon.Image = value;
					playDirectionIcon.IsVisible = true;
					setControlSize();
				}
			}
		}

		public RecordingStatus RecordingStatus
		{
			get
			{
				return recordingStatus;
			}
			set
			{
				// An unchanged status returns early and skips the icon lookup.
				if (recordingStatus == value)
				{
					return;
				}
				recordingStatus = value;
				updateRecordingStatus();
			}
		}

		public bool ShowLiveText
		{
			get
			{
				return showLiveText;
			}
			set
			{
				if (showLiveText == value)
					return;

				showLiveText = value;
				// Switching modes lets the label resize, because the live indicator and the
				// formatted time can differ in width.
				TextLabel.ConstantSize = false;
				Text = showLiveText ? StringResources.VideoChannelElements_LiveIndicatorText : currentTime.ToString(GetTimeFormat());
				setControlSize();
			}
		}

		private void updateRecordingStatus()
		{
			// Without a style the icon is left as it is; updateControlProperties calls this again
			// when a skin is applied.
			if (TimeBoxStyle == null)
			{
				return;
			}

			var resourceName = string.Empty;
			// A status not listed here leaves resourceName empty, so the early return below keeps
			// the previous icon.
			switch (recordingStatus)
			{
				case RecordingStatus.NotAvailable:
					resourceName = TimeBoxStyle.RecordStatusNotAvailableIcon;
					break;
				case RecordingStatus.NoAccessToArchive:
					resourceName = TimeBoxStyle.RecordStatusNoAccessToArchiveIcon;
					break;
				case RecordingStatus.On:
					resourceName = TimeBoxStyle.RecordStatusOnIcon;
					break;
				case RecordingStatus.Off:
					resourceName = TimeBoxStyle.RecordStatusOffIcon;
					break;
			}

			if (resourceName == string.Empty || recordStatusIcon.Image == resourceName)
				return;

			// The icon is sized from the resource's dimensions before the image is assigned.
			recordStatusIcon.Size = ResourceManager.GetResourceSize(resourceName);
			recordStatusIcon.Image = resourceName;
		}

		public bool CanBeVisible
		{
			get
			{
				return canBeVisible;
			}
			set
			{
				if (canBeVisible != value)
				{
					canBeVisible = value;
					setControlSize();
				}
				// Visibility is re-evaluated on every set, even when the value is unchanged.
				IsVisible = canBeVisible && !IsTimeEmpty;
			}
		}

		public bool IsShort
		{
			get
			{
				return isShort;
			}
			set
			{
				if (isShort != value)
				{
					isShort = value;
					setControlSize();
					// In short mode the text is hidden, and GetMaximumWidth leaves out the text
					// width.
					TextLabel.IsVisible = !isShort;
				}
			}
		}

		public bool IsPlayDirectionIconVisible
		{
			get
			{
				return playDirectionIcon.IsVisible;
			}
			set
			{
				if (playDirectionIcon.IsVisible == value)
				{
					return;
				}
				playDirectionIcon.IsVisible = value;
				setControlSize();
			}
		}

		/// <summary>
		/// The width is built from the horizontal padding, plus the record icon width and a gap,
		/// plus the play icon resource width and a gap when max is true or the icon is hovered with
		/// an image, plus the text width unless the control is short. For example, padding 4, a
		/// 16-pixel record icon and 60 pixels of text give 4+16+2+60 = 82. Passing max true counts
		/// every part.
		/// </summary>
		public int GetMaximumWidth(bool max = false)
		{
			var width = Padding.Horizontal;
			if (max || recordStatusIcon != null)
			{
				width += recordStatusIcon.Width + TEXT_RIGHT_GAP;
			}
			if ((max || playDirectionIcon != null && playDirectionIcon.GetStateValue(ControlState.Hovered) && playDirectionIcon.Image != null))
			{
				width += ResourceManager.GetResourceSize(playDirectionIcon.Image).Width + TEXT_RIGHT_GAP;
			}
			if (max || !isShort)
			{
				width += TextLabel.GetRequiredWidth(TextLabel.Text);
			}
			return width;
		}

		public void SetTime(DateTime time, bool withMilliseconds)
		{
			// MinValue marks an empty time: it is stored and the control is hidden, while the text
			// is left unchanged.
			if (time == DateTime.MinValue)
			{
				currentTime = time;

				IsVisible = false;
				return;
			}
			// In live mode the time is tracked, but the text keeps showing the live indicator.
			if (showLiveText)
			{
				currentTime = time;
				return;
			}

			// Whole seconds since MinValue are compared, so a move from 12:00:00.2 to 12:00:00.9
			// causes no reformat.
			var time_was_changed = ((long)(time - DateTime.MinValue).TotalSeconds != (long)(currentTime - DateTime.MinValue).TotalSeconds);
			currentTime = time;
			if (time_was_changed)
			{
				string timeFormat = GetTimeFormat();
				string newTimeString = currentTime.ToString(timeFormat);
				if (Text != newTimeString)
				{
					// A change in string length turns off ConstantSize and triggers a resize. A
					// change of equal length keeps the label's size fixed.
					bool newIsEmpty = newTimeString.Length != Text.Length || time.Hour != currentTime.Hour;
                    TextLabel.ConstantSize = !newIsEmpty;
                    Text = newTimeString;

					OnTextChanged();

					if (newIsEmpty)
					{
						setControlSize();
					}
				}
				// Visibility is re-checked only when the second changes.
				IsVisible = CanBeVisible && !IsTimeEmpty;
			}
		}

		/// <summary>
		/// Returns the culture's long time pattern, prefixed by its short date pattern unless
		/// showDateAccordingToUiOptions is false or the UI option NoDateOnScreenControls is set.
		/// For example, "dd.MM.yyyy" with "HH:mm:ss" gives "dd.MM HH:mm:ss".
		/// </summary>
		public static string GetTimeFormat(bool showDateAccordingToUiOptions = true)
		{
			var timeFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongTimePattern;
			if (!showDateAccordingToUiOptions || ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.NoDateOnScreenControls)
			{
				return timeFormat;
			}
			if (Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern.EndsWith(".yyyy"))
			{
				// Length minus 5 strips the trailing ".yyyy", so the year is not shown.
				timeFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern.Substring(0,
																	Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern.Length - 5) + " " + timeFormat;
			}
			else
			{
				timeFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + timeFormat;
			}

			return timeFormat;
		}

		public bool IsTimeEmpty
		{
			get
			{
				return currentTime == DateTime.MinValue;
			}
		}

		protected override void OnSkinApplied()
		{
			// The control's own properties are updated before the base handles the skin.
			updateControlProperties();
			base.OnSkinApplied();
		}

		protected override void UpdateBackground()
		{
			if (TimeBoxStyle == null)
			{
				return;
			}

			var oldImage = CompositeBackgroundImage;

			// Pressed takes precedence, so when both flags are set the pressed image is used.
			if ((State & ButtonState.Pressed) == ButtonState.Pressed)
			{
				CompositeBackgroundImage = TimeBoxStyle.PressedBackgroundImage;
			}
			else if ((State & ButtonState.Hovered) == ButtonState.Hovered)
			{
				CompositeBackgroundImage = TimeBoxStyle.HoveredBackgroundImage;
			}
			else
			{
				CompositeBackgroundImage = TimeBoxStyle.NormalBackgroundImage;
			}


			// Layout is redone only when an image is missing or the minimum size differs; swapping
			// images of equal minimum size skips it.
			if (oldImage == null || CompositeBackgroundImage == null || oldImage.MinimumSize != CompositeBackgroundImage.MinimumSize)
			{
				InvalidateLayout();
			}
		}

		protected override void SetConstraintsOnControl()
		{
			// Does nothing until a style is set; updateControlProperties does not call this.
			if (TimeBoxStyle == null)
			{
				return;
			}

			var layout = (SpringLayout)Layout;

			// Existing constraints are removed first, so calling this again rebuilds them instead
			// of adding to them.
			layout.RemoveLayoutControl(TextLabel);
			layout.RemoveLayoutControl(recordStatusIcon);
			layout.RemoveLayoutControl(playDirectionIcon);
			
			// The play icon sits at the left edge. The text's right edge meets the record icon,
			// and the record icon sits RecordIconOffset from the right edge. The small negative
			// offsets lift each part slightly above the vertical center.
			layout.SetConstraint(Edge.Left, playDirectionIcon, 0, Edge.Left, this);
			layout.SetConstraint(Edge.VerticalCenter, playDirectionIcon, -1, Edge.VerticalCenter, this);

			layout.SetConstraint(Edge.Right, TextLabel, 0, Edge.Left, recordStatusIcon);
			layout.SetConstraint(Edge.VerticalCenter, TextLabel, -2, Edge.VerticalCenter, this);

			layout.SetConstraint(Edge.Right, recordStatusIcon, TimeBoxStyle.RecordIconOffset, Edge.Right, this);
			layout.SetConstraint(Edge.VerticalCenter, recordStatusIcon, -1, Edge.VerticalCenter, this);
		}

		private void setControlSize()
		{
			// Only the width changes; the height is kept.
			Size = new Size(GetMaximumWidth(), Height);
		}

		private int getTextWidth()
		{
			string timeFormat = GetTimeFormat();
			return Math.Max(
				GlobalConsts.WIDEST_TIME_MOMENTS.Max(moment => TextLabel.GetRequiredWidth(moment.ToString(timeFormat))),
				TextLabel.GetRequiredWidth(TextLabel.Text));
		}

		private void textLabel_SkinApplied(object sender, EventArgs e)
		{
			updateControlProperties();
		}

		private void updateControlProperties()
		{
			// The order matters: updateRecordingStatus sets the record icon size that
			// setControlSize then counts in the width.
			UpdateBackground();
			updateRecordingStatus();
			setControlSize();
		}

		public event EventHandler TextChanged;

		private void OnTextChanged()
		{
			CallHelper.Call(TextChanged, this);
		}
	}
}
