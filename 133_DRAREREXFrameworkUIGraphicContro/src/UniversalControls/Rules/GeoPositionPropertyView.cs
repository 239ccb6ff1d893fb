/*
 * Editor for a geographic position with a zoom level, stored as a tuple whose point holds
 * longitude in X and latitude in Y and whose second item is the zoom. FillControls writes the
 * value into three text boxes on a single row. Each text change copies the boxes back through
 * FillData and refreshes the validation icon from IsThisValid.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class GeoPositionPropertyView : ValuePropertyView<Tuple<PointF, uint>>
    {
        private readonly Label _latlabel = new((string)null);
        private readonly TextBox _latbox = new(true, true);

        private readonly Label _lnglabel = new((string)null);
        private readonly TextBox _lngbox = new(true, true);

        private readonly Label _zoomlabel = new((string)null);
        private readonly TextBox _zoombox = new(true, true);

        [Caption("GeoLocation")]
        public GeoPositionPropertyView()
        {
            // The value starts empty, so the first fill shows 0 in all three boxes.
            ValueField = null;

            var layout = new TableLayout
                         {
                             Padding = LAYOUT_PADDING
                         };

            Label.AutoSize = false;
            layout.Add(Label, 0, 0, null);
            Label.MinimumSize = new Size(226, 0);
            Label.Padding = new Padding(0, 3, 0, 0);

            _latlabel.Text = StringResources.GeoLocation_Latitude;
            _lnglabel.Text = StringResources.GeoLocation_Longitude;
            _zoomlabel.Text = StringResources.MenuItem_DigitalZoom;

            layout.Add(ValidationIcon, 1, 0, null);

            layout.Add(_latlabel, 2, 0, null);
            layout.Add(_latbox, 3, 0, null);

            layout.Add(_lnglabel, 4, 0, null);
            layout.Add(_lngbox, 5, 0, null);

            layout.Add(_zoomlabel, 6, 0, null);
            layout.Add(_zoombox, 7, 0, null);

            _latbox.TextChanged += textBoxes_TextChanged;
            _lngbox.TextChanged += textBoxes_TextChanged;
            _zoombox.TextChanged += textBoxes_TextChanged;

            layout.ProcessInvisibleItems = true;
            Layout = layout;

            FillControls();
        }

        private void textBoxes_TextChanged(object sender, EventArgs e)
        {
            RefillData();
            UpdateValidationState();
        }

        /// <summary>
        /// The view is valid only when longitude parses within -180..180, latitude within -90..90
        /// and zoom as an unsigned integer. For example, 37.6, 55.7 and 12 pass, while a latitude
        /// of 95 or a zoom of -1 fails.
        /// </summary>
        protected override bool IsThisValid
        {
            get
              {
                  return float.TryParse(_lngbox.Text, out var temp_val1) && temp_val1 <= 180.0 && temp_val1 >= -180.0 &&
                      float.TryParse(_latbox.Text, out var temp_val2) && temp_val2 <= 90.0 && temp_val2 >= -90.0 &&
                      uint.TryParse(_zoombox.Text, out _);
              }
        }

        protected override async Task FillControls()
        {
            // A null value falls back to "0" in each box. Printing here and parsing in FillData
            // and IsThisValid both use the current culture, so the text round-trips.
            _lngbox.Text = ValueField?.Item1.X.ToString() ?? "0";
            _latbox.Text = ValueField?.Item1.Y.ToString() ?? "0";
            _zoombox.Text = ValueField?.Item2.ToString() ?? "0";

            UpdateValidationState();

            await base.FillControls();
        }

        protected override void FillData()
        {
            // The value is replaced only when all three boxes parse; otherwise the previous value
            // stays. Range limits are left to IsThisValid.
            if (float.TryParse(_lngbox.Text, out var lng) &&
                float.TryParse(_latbox.Text, out var lat) &&
                uint.TryParse(_zoombox.Text, out var zoom))
            {
                // Longitude goes to X and latitude to Y, the reverse of the on-screen order, which
                // shows latitude first.
                ValueField = new Tuple<PointF, uint>(new PointF(lng, lat), zoom);
            }
        }
    }
}
