/*
 * Localizes and wires up a panel for the client log controls and the statistics collection
 * controls. The constructor fills the log-level list and sets the captions. Public events pass
 * subscriptions straight to the inner controls. Callers push state back in through the Update and
 * Set methods and through StatisticPort.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public partial class LoggingParametersEditor : BaseGeneralSettingsEditor
    {
        public LoggingParametersEditor()
        {
            InitializeComponent();

            // Each public static field of LogLevel is added in turn, except those marked
            // Browsable(false); a field without the attribute is kept. This runs after
            // InitializeComponent because the combo box is created there.
            typeof(LogLevel)
                .GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                .Where(fieldInfo =>
                {
                    var browsableAttribute = fieldInfo
                        .GetCustomAttributes(true)
                        .OfType<System.ComponentModel.BrowsableAttribute>()
                        .FirstOrDefault();

                    return (null == browsableAttribute) || (browsableAttribute.Browsable);
                })
                .Select(fieldInfo => (LogLevel)fieldInfo.GetValue(null))
                .ForEach(level => _logLevelClientComboBox.Items.Add(level));

            // These localized captions replace the bracketed placeholder texts set by the
            // designer.
            _openClientLogs.Text = StringResources.Global_Open;
            _dropClientLogs.Text = StringResources.SystemJournal_Button_Clear;
            _startStopCollectingStatistics.Text = StringResources.ExportSettingsEditor_StartCollectClientStatistics;
            _clientLabel.Text = StringResources.ExportSettingsEditor_ClientLabel;
            _dropClientLogLabel.Text = StringResources.ExportSettingsEditor_DropClientLogLabel;
            _openClientLogLabel.Text = StringResources.LoggingParametersEditor_OpenClientLogLabel;
            _logLevelClientLabel.Text = StringResources.ExportSettingsEditor_LogLevelClientLabel;
            _statisticsLabel.Text = StringResources.ExportSettingsEditor_StatisticsLabel;
            _toolTip.SetToolTip(_startStopCollectingStatistics, StringResources.ExportSettingsEditor_ToolTip_StartStopClientStatisticsCollecting);

            WinFormControlAppearanceSetter.SetAppearance(this);
        }

        /// <summary>
        /// Handlers are attached to the inner button itself, so the sender they receive is that
        /// button, not this editor.
        /// </summary>
        public event EventHandler OpenClientLogsClicked
        {
            add
            {
                _openClientLogs.Click += value;
            }
            remove
            {
                _openClientLogs.Click -= value;
            }
        }

        /// <summary>
        /// This forwards MouseUp rather than Click, so handlers get the mouse button and position
        /// but are not raised by keyboard activation.
        /// </summary>
        public event MouseEventHandler DropClientLogsMouseUp
        {
            add
            {
                _dropClientLogs.MouseUp += value;
            }
            remove
            {
                _dropClientLogs.MouseUp -= value;
            }
        }

        public event EventHandler StartStopCollectStatisticsClicked
        {
            add
            {
                _startStopCollectingStatistics.Click += value;
            }
            remove
            {
                _startStopCollectingStatistics.Click -= value;
            }
        }

        /// <summary>
        /// This also fires when UpdateLogLevelClient changes the selection in code, not only on
        /// user choice.
        /// </summary>
        public event EventHandler LogLevelClientSelectedItemChanged
        {
            add
            {
                _logLevelClientComboBox.SelectedValueChanged += value;
            }
            remove
            {
                _logLevelClientComboBox.SelectedValueChanged -= value;
            }
        }

        private void statisticsPort_ValueChanged(object sender, EventArgs e)
        {
            var statisticsPort = sender as NumericUpDown;
            if (null == statisticsPort)
                return;

            // The tooltip shows the port one above the current value, e.g. a value of 5000 shows
            // 5001.
            _toolTip.SetToolTip(_statisticsPort, StringResources.ExportSettingsEditor_ToolTip_StatisticPortFormat(statisticsPort.Value+1));
        }

        private void statisticsPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and Backspace reach the control; any other key is marked handled and
            // dropped.
            if (!Char.IsDigit(e.KeyChar) && (e.KeyChar != (char)Keys.Back))
                e.Handled = true;
        }

        public int StatisticPort
        {
            get
            {
                // This reads the text rather than Value, and an empty box yields 0.
                return !String.IsNullOrEmpty(this._statisticsPort.Text) ? Convert.ToInt32(this._statisticsPort.Text)
                                                                        : 0;
            }
            set
            {
                this._statisticsPort.Text = value.ToString();
            }
        }

        public void UpdateStatisticsState(bool isSopped)
        {
            // True shows the "start" caption and false the "stop" caption, so the button offers
            // the action opposite to the current state.
            _startStopCollectingStatistics.Text = isSopped ? StringResources.ExportSettingsEditor_StartCollectClientStatistics
                                                           : StringResources.ExportSettingsEditor_StopCollectClientStatistics;
        }

        public void UpdateLogLevelClient(LogLevel logLevel)
        {
            _logLevelClientComboBox.SelectedItem = logLevel;
        }

        public void SetStatisticsEnabled(bool enabled)
        {
            // The header and its panel are shown or hidden together.
            _statisticsLabel.Visible = _statisticsPanel.Visible = enabled;
        }
    }
}
