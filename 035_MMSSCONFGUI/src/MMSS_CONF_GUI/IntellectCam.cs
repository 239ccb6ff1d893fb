/*
 * Edits one camera's settings as a panel bound to IntellectCam_Config, and the constructor fills
 * the event channel list from the manager. ConfigToWindow loads a config into the controls.
 * WindowToConfig builds a new config from them and also adds a raw video offer. Every control edit
 * reports a change through RaiseConfigChanged. Across the two directions an empty text box and the
 * string "-" stand for each other, and -1 in Compressed means compression is off.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ConfiguratorInterface;

namespace MMSS_CONF_GUI
{
    public partial class IntellectCam : BasicBSConfigurator<IntellectCam_Config>
    {
        public IntellectCam(IManager mgr, String uid)
        {
            InitializeComponent();
            eventChannelCtrl.InitNameConverter(uid);
            eventChannelCtrl.Services = mgr.FindObjects("EventConsumer","expandable or 'IDL:garvito.ru/Equipment/IOEvent:1.0' in event_types");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void ConfigToWindow(IntellectCam_Config conf)
        {
            // A "-" in the config shows as an empty box, and WindowToConfig turns an empty box
            // back into "-", so the two methods round-trip.
            hostBox.Text = (conf.CamHost == "-") ? "" : conf.CamHost;
            typeBox.Text = (conf.ObjType == "-") ? "" : conf.ObjType;
            idBox.Text = String.Format("{0}", conf.ObjId);
            speedBox.Text = String.Format("{0}", conf.Speed);
            // Setting Checked fires checkCompressed_CheckedChanged, which resets the level to "0".
            // The stored level must therefore be written after this line, not before it, or it
            // would be overwritten.
            checkCompressed.Checked = (conf.Compressed == -1) ? false : true;
            compressionComboBox.Enabled = checkCompressed.Checked;
            if (checkCompressed.Checked)
            {
                compressionComboBox.Text = String.Format("{0}", conf.Compressed);
            }
            eventChannelCtrl.SelectedServiceId = conf.EventChannel;
        }

        protected override IntellectCam_Config WindowToConfig(IList<string> dependencies, IList<OfferBase> offers, Dictionary<String, int> licensedFeatures)
        {
            IntellectCam_Config conf = new IntellectCam_Config();
            conf.CamHost = (hostBox.Text == "") ? "-" : hostBox.Text;
            // The object type is always stored in upper case, so "cam" typed in the box is saved
            // as "CAM".
            conf.ObjType = ((typeBox.Text == "") ? "-" : typeBox.Text).ToUpper();
            // An empty id becomes 1 and an empty speed becomes 0. Any other text must parse as an
            // unsigned 16-bit number, or UInt16.Parse throws.
            conf.ObjId = UInt16.Parse((idBox.Text == "") ? "1" : idBox.Text);
            conf.Speed = UInt16.Parse((speedBox.Text == "") ? "0" : speedBox.Text);
            conf.Compressed = (checkCompressed.Checked) ? UInt16.Parse(compressionComboBox.Text) : -1;
            conf.EventChannel = eventChannelCtrl.SelectedServiceId;
            // The raw video offer is flagged as compressed for every value except -1
            // (compression off).
            Offers.VideoSource videoOffer = new Offers.VideoSource("video/raw", (conf.Compressed == -1 ? false : true), String.Empty);
            offers.Add(videoOffer);
            return conf;
        }

        private void OnChange(object sender, EventArgs e)
        {
            RaiseConfigChanged(true);
        }

        private void checkCompressed_CheckedChanged(object sender, EventArgs e)
        {
            if (checkCompressed.Checked)
            {
                compressionComboBox.Enabled = true;
                // Turning compression on starts at the first listed level, "0".
                compressionComboBox.Text = (String)compressionComboBox.Items[0];
            }
            else
            {
                compressionComboBox.Enabled = false;
            }
            RaiseConfigChanged(true);
        }
    }
}
