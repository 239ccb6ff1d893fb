/*
 * Presents a drop-down of audio input devices that the caller fills through AudioSources and reads
 * back through SelectedDevice. Items are painted by hand: a selected item gets white text, and a
 * device whose IsDefault is true is drawn in a bold copy of the combo box font. That bold font is
 * built once in the constructor and released in Dispose. A selection change in the combo box
 * updates the cached device and is passed on through SelectedDeviceChanged. A fixed warning label
 * under the selector carries the localized restart-client text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
	public class AudioParametersEditor : BaseGeneralSettingsEditor
	{
		#region Fields

		/// <summary>
		/// Holds the sequence last assigned to AudioSources; it starts as an empty list, so the
		/// getter returns non-null before any assignment.
		/// </summary>
		private IEnumerable<IAudioDevice> _audioSources;
		/// <summary>
		/// Updated only by the SelectedIndexChanged handler; null when nothing is selected or the
		/// selected item is not an IAudioDevice.
		/// </summary>
		private IAudioDevice              _device;

		/// <summary>
		/// Bold font for default devices; this control owns it and disposes it in Dispose.
		/// </summary>
		private Font _defaultDeviceFont;

		private static readonly DRAREREX.Framework.BaseUtils.Logging.ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<AudioParametersEditor>();

		private System.ComponentModel.IContainer components = null;

		private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D   _captionLabel;
		private TableLayoutPanel                        _audioSourceLayoutPanel;
		private ComboBox                                _sourceComboBox;
		private Label3D                                 _audioSourceLabel;

		private NonFlickerTableLayoutPanel _warningGroupBox;
		private WarningLabel               _warningLabel;

		#endregion

		#region Ctor & Dtor & Init

		/// <summary>
		///   Creates new instance of <see cref = "AudioParametersEditor" />.
		/// </summary>
		public AudioParametersEditor()
		{
			this.InitializeComponent();
			// Copies family, size, unit and charset from the combo box font and changes only the
			// style, so default devices line up with the other items but stand out.
			_defaultDeviceFont = new Font(_sourceComboBox.Font.FontFamily, _sourceComboBox.Font.Size, FontStyle.Bold, _sourceComboBox.Font.Unit,
			                              _sourceComboBox.Font.GdiCharSet);
			_audioSources = new List<IAudioDevice>();
			_captionLabel.Text = LocalizableResources.StringResources.AudioParametersEditor_Caption;
			_audioSourceLabel.Text            = LocalizableResources.StringResources.AudioParametersEditor_AudioSource;
			_warningLabel.Text                = LocalizableResources.StringResources.AudioParametersEditor_RestartClient;
			// Handlers are attached after InitializeComponent because they read controls that it
			// creates.
			_sourceComboBox.SelectedIndexChanged += this.sourceComboBox_SelectedIndexChanged;
			_sourceComboBox.DrawItem += this.sourceComboBox_DrawItem;
			DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>().SetAppearance(this);
		}

		#endregion

		#region Events

		public event EventHandler SelectedDeviceChanged;

		#endregion

		#region Properties

		/// <summary>
		///   Gets or sets device that is selected in the editor.
		/// </summary>
		public IAudioDevice SelectedDevice
		{
			get { return _device; }
			// The setter goes through the combo box, so _device and SelectedDeviceChanged change
			// only if the combo box raises SelectedIndexChanged.
			set { _sourceComboBox.SelectedItem = value; }
		}

		/// <summary>
		///   Gets or sets list of devices.
		/// </summary>
		public IEnumerable<IAudioDevice> AudioSources
		{
			get { return _audioSources; }
			set
			{
				_audioSources = Guard.ArgumentNotNull(value, "value");
				// Items are rebuilt from scratch on each assignment, and duplicates in the
				// sequence show up as duplicate entries.
				_sourceComboBox.Items.Clear();
				foreach (var o in _audioSources)
				{
					_sourceComboBox.Items.Add(o);
				}
				// Owner drawing is switched on here, so from now on every item is painted by
				// sourceComboBox_DrawItem.
				_sourceComboBox.DrawMode = DrawMode.OwnerDrawVariable;
			}
		}

		#endregion

		#region Private

		#region Event Handlers

		private void sourceComboBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			// DrawItem can arrive with index -1, for example for an empty selection area, or with
			// an index past the end of the list; both are skipped.
			if (_sourceComboBox.Items.Count <= e.Index || e.Index < 0)
			{
				return;
			}
			// Drawing errors are logged at info level and swallowed, so one bad item does not stop
			// the list from painting.
			try
			{
				e.DrawBackground();
				var source = ((IAudioDevice)_sourceComboBox.Items[e.Index]);
				if (source.ToString() == "Not selected")
				{
					Console.WriteLine(e.State);
				}
				var textColor = _sourceComboBox.ForeColor;
				// A selected row gets white text over the highlight background that DrawBackground
				// paints; other rows use the combo box's ForeColor.
				if ( (e.State & DrawItemState.Selected) ==  DrawItemState.Selected )
				{
					textColor = Color.White;
				}
				using (var text = new SolidBrush(textColor))
				{
					var font = (source.IsDefault) ? _defaultDeviceFont : _sourceComboBox.Font;
					// Text is drawn at the top-left corner of the item bounds, with no vertical
					// centering.
					e.Graphics.DrawString(source.ToString(), font, text, e.Bounds.X, e.Bounds.Y);
				}
			}
			catch (Exception ex)
			{
				Log.Info(ex, "sourceComboBox_DrawItem exception occurs.");
			}
		}

		private void sourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The as cast yields null instead of throwing when nothing is selected.
			_device = _sourceComboBox.SelectedItem as IAudioDevice;
			this.onSelectedDeviceChanged();
		}
		#endregion

		private void onSelectedDeviceChanged()
		{
			CallHelper.Call(this.SelectedDeviceChanged, this);
		}

		#endregion

		#region IDisposable
		/// <summary>
		/// Releases the designer container and the bold font together, then nulls both, so a second
		/// call skips this block.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing 
				&& components != null)
			{
				components.Dispose();

				_defaultDeviceFont.Dispose();

				components = null;
				_defaultDeviceFont = null;
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "")]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._captionLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
			this._audioSourceLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._sourceComboBox = new System.Windows.Forms.ComboBox();
			this._audioSourceLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
			_warningGroupBox = new NonFlickerTableLayoutPanel();
			_warningLabel = new WarningLabel();
			this._audioSourceLayoutPanel.SuspendLayout();
			_warningGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// _captionLabel
			// 
			this._captionLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this._captionLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
			this._captionLabel.Name = "_captionLabel";
			this._captionLabel.ShowGradient = true;
			this._captionLabel.Height = 26;
			this._captionLabel.TabIndex = 16;
			this._captionLabel.Text = "[audio input parameters]";
			this._captionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _audioSourceLayoutPanel
			// 
			this._audioSourceLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			this._audioSourceLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			this._audioSourceLayoutPanel.ColumnCount = 2;
			this._audioSourceLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._audioSourceLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._audioSourceLayoutPanel.Controls.Add(this._sourceComboBox, 1, 0);
			this._audioSourceLayoutPanel.Controls.Add(this._audioSourceLabel, 0, 0);
			this._audioSourceLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._audioSourceLayoutPanel.Location = new System.Drawing.Point(0, 22);
			this._audioSourceLayoutPanel.Name = "_audioSourceLayoutPanel";
			this._audioSourceLayoutPanel.RowCount = 1;
			this._audioSourceLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			this._audioSourceLayoutPanel.Height = 26;
			this._audioSourceLayoutPanel.TabIndex = 18;
			// 
			// _sourceComboBox
			// 
			this._sourceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this._sourceComboBox.DropDownWidth = 400;
			this._sourceComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._sourceComboBox.Name = "_sourceComboBox";
			this._sourceComboBox.TabIndex = 0;
			// 
			// _audioSourceLabel
			// 
			this._audioSourceLabel.ColorFrom = System.Drawing.SystemColors.Window;
			this._audioSourceLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._audioSourceLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._audioSourceLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
			this._audioSourceLabel.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
			this._audioSourceLabel.Name = "_audioSourceLabel";
			this._audioSourceLabel.TabIndex = 4;
			this._audioSourceLabel.Text = "[audio source]";
			this._audioSourceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _warningGroupBox
			// 
			this._warningGroupBox.Controls.Add(this._warningLabel, 0, 0);
			this._warningGroupBox.Location = new System.Drawing.Point(0, 77);
			this._warningGroupBox.Name = "_warningGroupBox";
			this._warningGroupBox.Height = 77;
			this._warningGroupBox.TabIndex = 0;
			this._warningGroupBox.TabStop = false;
			this._warningGroupBox.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
			this._warningGroupBox.Dock = DockStyle.Top;
			// 
			// _warningLabel
			// 
			this._warningLabel.Dock = DockStyle.Fill;
			this._warningLabel.Name = "_warningLabel";
			this._warningLabel.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this._warningLabel.TabIndex = 0;
			this._warningLabel.Text = "[warning]";
			this._warningLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// AudioParametersEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.Controls.Add(this._warningGroupBox);
			this.Controls.Add(this._audioSourceLayoutPanel);
			this.Controls.Add(this._captionLabel);
			this.Name = "AudioParametersEditor";
			this.Height = 131;
			this._audioSourceLayoutPanel.ResumeLayout(false);
			_warningGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
