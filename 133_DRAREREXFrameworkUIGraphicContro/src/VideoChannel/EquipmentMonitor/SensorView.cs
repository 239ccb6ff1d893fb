/*
 * Draws one equipment-monitor sensor as an SVG icon plus a text label on a video channel. The icon
 * is reloaded with a colour taken from Style for the current SensorDisplayState whenever the
 * state, enabled flag or skin changes, and nothing is loaded while Style is null. Outside editing
 * mode the label shows the sensor level, formatted through a placeholder in the link title when
 * one exists. Default sensors keep the style's icon size and cannot be scaled, relabelled or
 * dragged by their label.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.EquipmentMonitor
{
    /// <summary>Equipment monitor sensor</summary>
    public class SensorView : LinksView, ISensorView
    {
        private readonly ISvgImageBox _icon;
        private double _level;
        private SensorDisplayState _currentState;
        /// <summary>
        /// Matches a placeholder such as {0} or {0.00} (one to four zeros after the point); the
        /// "format" group captures the text after the opening brace, including the closing brace,
        /// e.g. "0.00}".
        /// </summary>
        private static readonly Regex LEVEL_FORMAT_REGEX = new Regex(@"\{(?<format>0(\.(0{1,4}))?\}){1}");

        /// <summary>SensorView constructor</summary>
        /// <param name="info">Sensor source.</param>
        /// <param name="isEditing">Is in Editing or Previewing</param>
        /// <param name="skinId">Skin Identifier</param>
        /// <param name="renderer">The renderer.</param>
        /// <param name="layerFactory">The factory for layer creation.</param>
        /// <param name="factory">The factory for graphic controls creation.</param>
        /// <param name="icon">Sensor icon image</param>
        public SensorView(
            LinkInfo info,
            bool isEditing,
            string skinId,
            IGraphicControlRenderer renderer,
            IGraphicControlLayerFactory layerFactory,
            IGraphicControlsFactory factory,
            ISvgImageBox icon)
            : base(info, isEditing, renderer, layerFactory, factory, skinId)
        {
            _icon = Guard.ArgumentNotNull(icon, nameof(icon));
            // Reloads the icon after the icon's own skin changes; this handler is detached in
            // Dispose.
            _icon.SkinApplied += icon_SkinApplied;
            Controls.Add(_icon);
            // In editing mode the label is not set here, and SetLevel ignores levels, so no level
            // text is ever written while editing.
            if (IsEditingMode == false)
            {
                setLabelText();
            }
        }

        /// <summary>Style</summary>
        public ISensorViewStyle Style { get; set; }

        /// <summary>Delete Button</summary>
        protected override bool DeleteAndRotateButtonsEnabled
        {
            get { return false; }
        }

        /// <summary>Scale buttons</summary>
        protected override bool ScaleButtonEnabled
        {
            // Default sensors keep a fixed size, so they get no scale button.
            get { return IsEditingMode && !LinkInfo.IsDefaultSensor; }
        }

        /// <summary>Label buttons</summary>
        protected override bool LabelButtonsEnabled
        {
            get { return IsEditingMode && !LinkInfo.IsDefaultSensor; }
        }

        /// <summary>Disables Y Label positioning correction</summary>
        protected override bool CorrectYLabelPositioning
        {
            get { return false; }
        }

        #region ISensorView Members

        /// <summary>Set the display state of the sensor</summary>
        /// <param name="state">The sensor state</param>
        public void SetSensorState(SensorDisplayState state)
        {
            // _currentState starts at the enum's default value, so setting that same value first
            // does not reload the icon.
            if (_currentState == state)
            {
                return;
            }

            _currentState = state;
            updateIcon();
        }

        /// <summary>Set the sensor level.</summary>
        /// <param name="level"> The level </param>
        public void SetLevel(double level)
        {
            // Levels are compared with a tolerance helper, so near-identical readings do not
            // rewrite the label.
            if (IsEditingMode || MathHelper.DoubleEqual(_level, level))
            {
                return;
            }

            _level = level;
            setLabelText();
        }

        #endregion

        /// <summary>Remove event subscribtions</summary>
        public override void Dispose()
        {
            _icon.SkinApplied -= icon_SkinApplied;
            base.Dispose();
        }

        /// <summary>Get current button</summary>
        /// <returns>The Button</returns>
        protected override IGraphicControl CurrentButton()
        {
            return _icon;
        }

        /// <summary>Gets current button size</summary>
        /// <returns>The icon size</returns>
        protected override Size CurrentButtonOriginalSize()
        {
            // Without a Style the size is empty, which UpdateButtonsSize then applies to the icon.
            return Style?.IconSize ?? Size.Empty;
        }

        /// <summary>Called when [link information location changed].</summary>
        protected override void OnLinkInfoLocationChanged()
        {
            // Clearing the location also clears the title location so the label is repositioned
            // with it.
            if (LinkInfo.Location == PointF.Empty)
            {
                LinkInfo.TitleLocation = PointF.Empty;
            }

            base.OnLinkInfoLocationChanged();
        }

        /// <summary>Update size of buttons</summary>
        protected override void UpdateButtonsSize()
        {
            // Stops sizing against an empty frame and avoids dividing by zero below.
            if (FrameSize.Height == 0)
            {
                return;
            }

            var currentButton = CurrentButton();
            if (LinkInfo.IsDefaultSensor)
            {
                // Default sensor: scale reset to 0 and icon forced to the style size; font size is
                // the icon height relative to the frame, e.g. 24 / 480 = 0.05.
                LinkInfo.Scale = 0;
                currentButton.Size = currentButton.MaximumSize = CurrentButtonOriginalSize();
                if (currentButton.Height != 0)
                {
                    LinkInfo.TitleFontSize = (float)currentButton.Height / FrameSize.Height;
                }
            }
            else
            {
                currentButton.Size = currentButton.MaximumSize = CalculateSize(CurrentButtonOriginalSize(), FrameSize);
            }

            base.UpdateButtonsSize();
        }

        /// <summary>Enable/disable button and refresh state</summary>
        protected override void OnEnabledChanged()
        {
            base.OnEnabledChanged();
            updateIcon();
        }

        /// <summary>Change button state and refresh scale</summary>
        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            _icon.MinimumSize = Style.IconSize;

            updateIcon();
        }

        /// <summary>Handles the label MouseDown event.</summary>
        protected override void OnLabelMouseDown(ChainedMouseEventArgs e)
        {
            // Default sensor labels cannot be dragged, so mouse down and move stop here.
            if (LinkInfo.IsDefaultSensor)
            {
                return;
            }

            base.OnLabelMouseDown(e);
        }

        /// <summary>Handles the label MouseMove event.</summary>
        protected override void OnLabelMouseMove(ChainedMouseEventArgs e)
        {
            if (LinkInfo.IsDefaultSensor)
            {
                return;
            }

            base.OnLabelMouseMove(e);
        }

        private void icon_SkinApplied(object sender, EventArgs e)
        {
            updateIcon();
        }

        private void updateIcon()
        {
            if (Style == null)
            {
                return;
            }

            _icon.LoadImage(Style.ResourceName, getCurrentStateColor());
        }

        private void setLabelText()
        {
            // Without a usable placeholder the raw level is shown with up to four decimals, e.g.
            // 3.14159 gives "3.1416" and 2 gives "2".
            Label.Text = getFormattedTitle() ?? _level.ToString("0.####");
        }

        private string getFormattedTitle()
        {
            // Returning null makes setLabelText fall back to the plain level text.
            if (LinkInfo.Title.IsNullOrEmpty())
            {
                return null;
            }

            var match = LEVEL_FORMAT_REGEX.Match(LinkInfo.Title);
            if (!match.Success)
            {
                return null;
            }

            // Rebuilds a composite format string, e.g. "Temp {0.0} C" matches "{0.0}", the group
            // is "0.0}", and the result is "Temp {0:0.0} C"; every copy of the matched text is
            // replaced.
            var format = LinkInfo.Title.Replace(match.Value, "{0:" + match.Groups["format"]);

            try
            {
                // With level 21.37 the example above yields "Temp 21.4 C".
                return string.Format(format, _level);
            }
            catch (FormatException exc)
            {
                // Other braces in the title, such as "{1}", make string.Format throw; the error is
                // logged and the plain level is shown instead.
                Log.Error(exc, "Title formatting error in '" + LinkInfo.Title + "'");
                return null;
            }
        }

        private Color? getCurrentStateColor()
        {
            // Values outside the five handled states fall back to the disarmed-normal colour.
            switch (_currentState)
            {
                case SensorDisplayState.DisarmedNormal:
                    return Style.DisarmedNormalColor;

                case SensorDisplayState.DisarmedTriggered:
                    return Style.DisarmedTriggeredColor;

                case SensorDisplayState.ArmedNormal:
                    return Style.ArmedNormalColor;

                case SensorDisplayState.ArmedTriggered:
                    return Style.ArmedTriggeredColor;

                case SensorDisplayState.Disabled:
                    return Style.DisabledColor;

                default:
                    return Style.DisarmedNormalColor;
            }
        }
    }
}
