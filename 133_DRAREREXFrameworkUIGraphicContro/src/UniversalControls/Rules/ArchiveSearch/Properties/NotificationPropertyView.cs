/*
 * Shows a fixed notice as an icon beside a multi-line label. The label starts with the
 * biometric-data-disabled message, and derived views swap it through SetText. ValidateLayout
 * centres the icon vertically against the label after each layout pass.
 */
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    public class NotificationPropertyView : ArchiveSearchPropertyView
    {
        private readonly Label _label = new Label();
        private readonly UniversalWidget _icon = new UniversalWidget();

        public NotificationPropertyView()
        {
            _label.MultiLine = true;
            _label.Text = StringResources.FaceSearch_NotificationMessageBiometricDataDisabled;
            _icon.BackgroundImage = new WidgetResourceImage("Rules.RemoveItem_normal");
            _icon.FixedSize = _icon.BackgroundImage.MinSize;
            var layout = BoxLayout.Horizontal;
            layout.Items.Add(_icon);
            layout.Items.Add(_label);
            Layout = layout;
        }

        /// <summary>
        /// Protected, so only derived views can replace the message; they call it from their
        /// constructors.
        /// </summary>
        protected void SetText(string text)
        {
            _label.Text = text;
        }

        public override void ValidateLayout()
        {
            base.ValidateLayout();

            // Runs after the base pass so both heights are current. Example: a label 40 high and
            // an icon 16 high give a top margin of (40 - 16) / 2 = 12.
            _icon.Margin = new Padding(0, (_label.Height - _icon.Height)/2, 8, 0);
        }
    }
}
