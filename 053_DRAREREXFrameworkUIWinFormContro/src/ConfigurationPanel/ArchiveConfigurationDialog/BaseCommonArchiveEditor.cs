using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	/// <summary>
	/// The older archive editor (the base of ArchiveTemplateEditor; the built BaseArchiveEditor edits the current
	/// archives): the archive's name and general parameters in one row, a caption icon in its colour, and the editors
	/// of its volumes below, made again when its volumes change; the NAS settings show for a remote archive only.
	/// </summary>
	public abstract class BaseCommonArchiveEditor<T> : BaseObjectEditor<T>
		where T : class, ICommonArchiveTypeDescriptor
	{
		private readonly Label _nameLabel = new Label();
		private readonly PictureBox _captionIcon = new PictureBox();
		private readonly FlowLayoutPanel _volumeEditorsPanel = new FlowLayoutPanel();
		private readonly NewSmbSettingsEditor _newSmbSettingsEditor = new NewSmbSettingsEditor();

		protected readonly IWinFormsControlsFactory WinFormsControlsFactory;

		protected BaseCommonArchiveEditor(IWinFormsControlsFactory winFormsControlsFactory)
		{
			WinFormsControlsFactory = winFormsControlsFactory;
			MainTableLayoutPanel = new TableLayoutPanel();
			GeneralParametersTableLayoutPanel = new TableLayoutPanel();
			NameTextBox = new System.Windows.Forms.TextBox();
			VolumeListGroupBox = new PanelWithHeader();
			_newSmbSettingsEditor.Added += newSmbSettingsEditor_Added;
		}

		protected TableLayoutPanel MainTableLayoutPanel { get; }

		protected TableLayoutPanel GeneralParametersTableLayoutPanel { get; }

		protected System.Windows.Forms.TextBox NameTextBox { get; }

		protected PanelWithHeader VolumeListGroupBox { get; }

		protected override void SetBindings()
		{
			base.SetBindings();
			BindArchiveProperties();
			UpdateNewSmbSettingsEditorVisibility();
			UpdateVolumes();
			SetCaptionIcon();
			DataSource.VolumeCollectionChanged += dataSource_VolumeCollectionChanged;
		}

		public override void Unbind()
		{
			if (DataSource != null)
				DataSource.VolumeCollectionChanged -= dataSource_VolumeCollectionChanged;
			clearVolumeEditors();
			base.Unbind();
		}

		protected virtual void BindArchiveProperties()
		{
		}

		/// <summary>
		/// The editors of the archive's volumes, one under the other.
		/// </summary>
		protected void UpdateVolumes()
		{
			_volumeEditorsPanel.SuspendLayout();
			clearVolumeEditors();
			foreach (var volume in DataSource.Volumes)
			{
				var editor = volume.GetEditor(WinFormsControlsFactory);
				editor.Bind(volume);
				_volumeEditorsPanel.Controls.Add(editor.Control);
			}
			_volumeEditorsPanel.ResumeLayout();
		}

		protected void UpdateNewSmbSettingsEditorVisibility()
		{
			_newSmbSettingsEditor.Visible = DataSource.ArchiveType == EArchiveType.Remote;
		}

		protected void SetCaptionIcon()
		{
			var icon = new Bitmap(16, 16);
			using (var graphics = Graphics.FromImage(icon))
			using (var brush = new SolidBrush(DataSource.ArchiveColor))
			{
				graphics.FillRectangle(brush, 0, 0, icon.Width, icon.Height);
			}
			_captionIcon.Image?.Dispose();
			_captionIcon.Image = icon;
		}

		protected Control CreateSeparatorControl()
		{
			return new Control
			{
				Anchor = AnchorStyles.Top | AnchorStyles.Bottom,
				Margin = new Padding(5, 3, 5, 2),
				Size = new Size(1, 20),
				BackColor = WinFormControlAppearanceSetter.Style.BorderColor
			};
		}

		/// <summary>
		/// The controls of this type among the editor's own controls show the editor's background.
		/// </summary>
		protected void MakeTransparent<TControl>() where TControl : Control
		{
			foreach (var control in GeneralParametersTableLayoutPanel.Controls.OfType<TControl>())
				control.BackColor = Color.Transparent;
		}

		protected virtual void Initialize()
		{
			Margin = new Padding(0);
			Dock = DockStyle.Fill;

			_nameLabel.AutoSize = true;
			_nameLabel.Margin = new Padding(0, 5, 0, 5);
			_nameLabel.Text = StringResources.ArchiveConfigurationDialog_ArchiveTemplateCaption;
			NameTextBox.Size = new Size(150, 21);
			NameTextBox.Margin = new Padding(0, 0, 0, 5);
			_captionIcon.Size = new Size(16, 16);

			GeneralParametersTableLayoutPanel.AutoSize = true;
			GeneralParametersTableLayoutPanel.Dock = DockStyle.Top;
			GeneralParametersTableLayoutPanel.RowCount = 2;
			GeneralParametersTableLayoutPanel.ColumnCount = 1;
			GeneralParametersTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			GeneralParametersTableLayoutPanel.Controls.Add(_nameLabel, 0, 0);
			GeneralParametersTableLayoutPanel.Controls.Add(NameTextBox, 0, 1);

			_volumeEditorsPanel.Dock = DockStyle.Fill;
			_volumeEditorsPanel.FlowDirection = FlowDirection.TopDown;
			_volumeEditorsPanel.WrapContents = false;
			_volumeEditorsPanel.AutoScroll = true;
			_newSmbSettingsEditor.Dock = DockStyle.Top;
			VolumeListGroupBox.Dock = DockStyle.Fill;
			VolumeListGroupBox.ContentPanel.Controls.Add(_volumeEditorsPanel);
			VolumeListGroupBox.ContentPanel.Controls.Add(_newSmbSettingsEditor);

			MainTableLayoutPanel.Dock = DockStyle.Fill;
			MainTableLayoutPanel.ColumnCount = 2;
			MainTableLayoutPanel.RowCount = 2;
			MainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			MainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			MainTableLayoutPanel.RowStyles.Add(new RowStyle());
			MainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			MainTableLayoutPanel.Controls.Add(_captionIcon, 0, 0);
			MainTableLayoutPanel.Controls.Add(GeneralParametersTableLayoutPanel, 1, 0);
			MainTableLayoutPanel.Controls.Add(VolumeListGroupBox, 0, 1);
			MainTableLayoutPanel.SetColumnSpan(VolumeListGroupBox, 2);

			Controls.Add(MainTableLayoutPanel);
		}

		protected override void OnSkinApplied()
		{
			base.OnSkinApplied();
			// The layout is built once the skin is applied, as the built archive editor does.
			Initialize();
			WinFormControlAppearanceSetter.SetAppearance(this);
		}

		private void clearVolumeEditors()
		{
			foreach (var editor in _volumeEditorsPanel.Controls.OfType<IBaseObjectEditor>().ToList())
			{
				editor.Unbind();
				((Control)editor).Dispose();
			}
			_volumeEditorsPanel.Controls.Clear();
		}

		private void dataSource_VolumeCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			UpdateVolumes();
		}

		private void newSmbSettingsEditor_Added(object sender, EventArgs e)
		{
			try
			{
				DataSource.CreateNasVolume(_newSmbSettingsEditor.Path, _newSmbSettingsEditor.Login, _newSmbSettingsEditor.Pwd);
				_newSmbSettingsEditor.SetError(null);
			}
			catch (Exception ex)
			{
				_newSmbSettingsEditor.SetError(ex.Message);
			}
		}
	}
}
