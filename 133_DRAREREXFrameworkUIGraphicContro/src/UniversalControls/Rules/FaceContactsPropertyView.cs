/*
 * Face-matching rule view that adds a contact-interval time editor below the inherited similarity,
 * file, image and add controls. FillControls loads the stored interval before the base fill. Each
 * edit is range-checked, then written to both the rule parameter and the source filter.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class FaceContactsPropertyView : FacePropertyView
    {
        private readonly Label _contactLabel = new(StringResources.ArchiveFragmentsSearch_FindContactsWithInterval);
        private readonly TimeEdit _contactSpin = new();

        /// <summary>
        /// The first index is 2 for the spin, browse button and add button, and the second index
        /// runs 0 to 3, one per row. The file name box and the image each span two cells.
        /// </summary>
        public FaceContactsPropertyView() : base(false)
        {
            var layout = new TableLayout();

            Sort.IsEnabled = false;

            Add.Margin = new Padding(4, 0, 0, 72);

            _contactSpin.SetMinutesSeconds();
            _contactSpin.ValueChanged += contactSpin_valueChanged;
            _contactSpin.FixedSize = new Size(72, _contactSpin.MinimumSize.Height);

            layout.Add(new Label(StringResources.ArchiveFragmentsSearch_Similarity), 1, 0, null);
            layout.Add(Spin, 2, 0, null);
            layout.Add(FileNameTextBox, 0, 1, 2, 1, null);
            layout.Add(Button, 2, 1, null);
            layout.Add(Image, 0, 2, 2, 1, null);
            layout.Add(Add, 2, 2, null);

            layout.Add(_contactLabel, 1, 3, null);
            layout.Add(_contactSpin, 2, 3, null);

            Layout = layout;
        }

        protected override async Task FillControls()
        {
            _contactSpin.Duration = Parameter.ContactDuration;
            await base.FillControls();
        }

        private void contactSpin_valueChanged(object sender, EventArgs e)
        {
            // The handler detaches itself while it may correct the value, so the corrective
            // assignment below does not re-enter it.
            _contactSpin.ValueChanged -= contactSpin_valueChanged;

            // Only 1 to 59 seconds is kept; anything else resets to 1 second, e.g. 75 s or 0.5 s
            // becomes 1 s, while 30 s stays.
            if (_contactSpin.Duration.TotalSeconds < 1 ||
                _contactSpin.Duration.TotalSeconds > 59)
            {
                _contactSpin.Duration = TimeSpan.FromSeconds(1);
            }
            _contactSpin.ValueChanged += contactSpin_valueChanged;
            Parameter.ContactDuration = _contactSpin.Duration;
            Source.Filter.SliceInterval = _contactSpin.Duration;
        }
    }
}
