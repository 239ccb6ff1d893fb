/*
 * Shows a dialog that asks for a whole number of minutes and shows the camera name it applies to.
 * The constructor sets the caption and camera name and subscribes the input validator, which
 * Dispose unsubscribes again. InitControls styles the controls, places them through
 * UpdateConstraint and adds them to the content panel. Keystrokes are filtered by the validator.
 * Minutes turns the current text into a positive count or 0, and the OK path is refused while that
 * count is 0.
 */
using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using static DRAREREX.Framework.UI.GraphicControls.UniversalControls.Styles;
using DRAREREX.Framework.UI.LocalizableResources;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
    using TextBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.TextBox;
    using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
    public class DisarmForTimeDialog : BaseContextDialog, IDisarmForTimeDialog
    {
        public const string SKIN_ID = "{8D2F4B3C-9A1E-4F2D-B3C5-7E8F9A0B1C2D}";
        private const int WIDTH_PADDING = 70;
        private const int MAX_DIALOG_WIDTH = 400;

        private readonly TextBox _timeInput = new(true, true);
        private readonly Label _labelTime = new(null!);
        private readonly Label _labelCameraInfoText = new(null!);
        private readonly Label _labelCameraName = new(null!);

        /// <summary>
        /// Trims the text before parsing, so " 15 " gives 15, while "-3", "0", "abc", empty text or
        /// a value beyond int range all give 0.
        /// </summary>
        public int Minutes
        {
            get
            {
                if (int.TryParse(_timeInput.Text?.Trim(), out var minutes) && minutes > 0)
                {
                    return minutes;
                }
                return 0;
            }
        }

        public DisarmForTimeDialog(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer, string cameraName)
            : base(skinId, factory, renderer)
        {
            // The camera name is given only here and is never changed afterwards by this class.
            Caption = StringResources.Dialog_DisarmForTime_Title;
            _labelCameraName.Text = cameraName;
            _timeInput.ValidateInput += timeInput_ValidateInput;
        }

        protected override void InitControls()
        {
            base.InitControls();

            // The constraints name all four controls. They are set here, before the controls are
            // added to ContentPanel below.
            UpdateConstraint();

            _timeInput.SetImage("TextBox.LargeBox");
            _timeInput.SetFontParams(Fonts.LARGE_TEXTBOX_TEXT, TextFormatFlags.Default);

            _labelTime.Text = StringResources.Dialog_DisarmForTime_Label;
            _labelCameraInfoText.Text = StringResources.Dialog_DisarmForTime_CameraInfo;
            // With AutoSize off, the camera name is held to a 330 by 20 box, so a long name does
            // not widen the dialog.
            _labelCameraName.AutoSize = false;
            _labelCameraName.FixedSize = new Size(330, 20);

            ((ISimpleButton)ApplyButton).Text = StringResources.Global_Ok;
            ((ISimpleButton)CancelButton).Text = StringResources.Global_Cancel;

            ContentPanel.Controls.Add(_labelTime);
            ContentPanel.Controls.Add(_timeInput);
            ContentPanel.Controls.Add(_labelCameraInfoText);
            ContentPanel.Controls.Add(_labelCameraName);
        }

        public override void Show(IBaseRootPane? rootPane, ContentAlignment alignment, Point location)
        {
            base.Show(rootPane, alignment, location);
            // Focus is requested after base.Show, so the user can type minutes as soon as the
            // dialog appears.
            _timeInput.RequestFocus();
        }

        /// <summary>
        /// Stacks the time label, the input, the info label and the camera name from top to bottom,
        /// each 5 below the one above. All are aligned to the panel's right edge, and only the
        /// input is stretched across the full width. The buttons are then anchored below the camera
        /// name.
        /// </summary>
        protected override void UpdateConstraint()
        {
            ContentPanelLayout.SetConstraint(Edge.Top, _labelTime, 5, Edge.Top, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, _labelTime, 0, Edge.Right, ContentPanel);

            ContentPanelLayout.SetConstraint(Edge.Top, _timeInput, 5, Edge.Bottom, _labelTime);
            ContentPanelLayout.SetConstraint(Edge.Right, _timeInput, 0, Edge.Right, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Left, _timeInput, 0, Edge.Left, ContentPanel);

            ContentPanelLayout.SetConstraint(Edge.Top, _labelCameraInfoText, 5, Edge.Bottom, _timeInput);
            ContentPanelLayout.SetConstraint(Edge.Right, _labelCameraInfoText, 0, Edge.Right, ContentPanel);

            ContentPanelLayout.SetConstraint(Edge.Top, _labelCameraName, 5, Edge.Bottom, _labelCameraInfoText);
            ContentPanelLayout.SetConstraint(Edge.Right, _labelCameraName, 0, Edge.Right, ContentPanel);

            SetButtonsConstraint(_labelCameraName);
        }

        protected override void ApplyButtonClicked()
        {
            // With no positive Minutes the base apply handling is skipped. For example, "0" passes
            // the input validator but is refused here.
            if (Minutes <= 0)
            {
                return;
            }
            base.ApplyButtonClicked();
        }

        protected override Size GetPreferredSize(Size proposedSize)
        {
            var baseSize = base.GetPreferredSize(proposedSize);
            var titleSize = TextureManager.MeasureText(Caption, Fonts.THEME_SUB_HEADER, TextFormatFlags.Default);

            // Clamps the width between the base width, the caption width plus 70 and a cap of 400.
            // For example, a base width of 250 and a caption of 200 give max(250, 270) = 270. A
            // caption of 380 gives 450, which is capped to 400. The height is left as the base
            // computed it.
            return new Size(Math.Min(Math.Max(baseSize.Width, titleSize.Width + WIDTH_PADDING), MAX_DIALOG_WIDTH), baseSize.Height);
        }

        protected override void UpdateControlsVisibility()
        {
        }

        public override void Dispose()
        {
            _timeInput.ValidateInput -= timeInput_ValidateInput;
            base.Dispose();
        }

        private void timeInput_ValidateInput(object? sender, TextBox.ValidateInputEventArgs e)
        {
            // Empty input is accepted so the user can clear the box. Any other text must parse as
            // an int, so "12a" or "99999999999" is rejected, while "-5" is accepted here and later
            // yields Minutes = 0.
            var text = e.InputText?.Trim();
            if (string.IsNullOrEmpty(text) == false && int.TryParse(text, out var minutes) == false)
            {
                e.IsValid = false;
            }
        }
    }
}
