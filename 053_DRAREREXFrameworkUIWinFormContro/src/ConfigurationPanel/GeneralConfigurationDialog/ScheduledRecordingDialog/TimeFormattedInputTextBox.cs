using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog
{
    /// <summary>
    /// The time box of UpDownTimer: a masked box without a mask (the time format follows the culture), typed over in
    /// Overwrite mode; UpDownTimer formats and parses its text.
    /// </summary>
    public class TimeFormattedInputTextBox : MaskedTextBox
    {
    }
}
