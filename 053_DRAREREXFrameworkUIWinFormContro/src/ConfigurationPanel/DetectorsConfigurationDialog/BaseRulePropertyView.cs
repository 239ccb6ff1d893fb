/*
 * Base WinForms control for one editable rule property: a description label, a remove button and a
 * background colour that shows the property's state. Subclasses host the real editor and implement
 * Value. On each edit they call OnPropertyValueChanged and UpdateEditingStatus, and the base then
 * recolours the control through SetBackground. The optional, used and available flags interact:
 * making a property required also sets it available, and the remove button is visible only while
 * an optional property is in use. Losing availability while in use raises RemovePropertyRequested,
 * the same event a remove-button click raises.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.Views;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
	public abstract class BaseRulePropertyView<TValue> : UserControl, IRulePropertyView, ISupportEditingStatus where TValue : class
	{
		private IContainer components;
		protected ToolTip _toolTip;
		protected Label DescriptionLabel;
		private Button.SimpleImageButton _removeButton;

		private bool _isValid;
		private bool _isOptional;
		private bool _isUsed;
		private bool _isAvailable;
		/// <summary>
		/// Value restored when IsUsed turns false; a null default means no reset happens.
		/// </summary>
		protected TValue DefaultValue;

		#region Private methods

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			DescriptionLabel = new Label();
			_removeButton = new Button.SimpleImageButton("{3DF41682-A811-438A-ACD2-DC98B5660CAB}");
			_toolTip = new ToolTip(components);
			SuspendLayout();
			// 
			// _descriptionLabel
			// 
			DescriptionLabel.Location = new Point(0, 0);
			DescriptionLabel.Padding = new Padding(10, 3, 10, 2);
			DescriptionLabel.Name = "DescriptionLabel";
			DescriptionLabel.Size = new Size(200, 18);
			DescriptionLabel.TabIndex = 1;
			DescriptionLabel.Text = "<Description>";
			DescriptionLabel.ForeColor = Color.White;
			DescriptionLabel.TextAlign = ContentAlignment.TopLeft;
			DescriptionLabel.AutoEllipsis = true;
			DescriptionLabel.AutoSize = false;
			// 
			// _removeButton
			// 
			_removeButton.Location = new Point(5, 5);
			_removeButton.Name = "_removeButton";
			_removeButton.TabIndex = 3;
			_removeButton.TabStop = false;
			// 
			// BaseRulePropertyView
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(DescriptionLabel);
			Controls.Add(_removeButton);
			Name = "BaseRulePropertyView";
			Size = new Size(200, 47);
			Padding = new Padding(0, 0, 0, 5);
			_removeButton.BringToFront();
			ResumeLayout(false);
		}

		#endregion

		#endregion

		#region IRulePropertyView Members

		public bool IsOptional
		{
			get { return _isOptional; }
			protected set
			{
				_isOptional = value;
				// A required property is forced to available so the availability check cannot ask
				// for its removal.
				if (!_isOptional)
				{
					IsAvailable = true;
				}
				SetBackground();
				updateRemoveButtonVisibility();
			}
		}

		public bool IsUsed
		{
			get { return _isUsed; }
			set
			{
				if (_isUsed != value)
				{
					_isUsed = value;
					// Only a real change to unused resets the value, and only when a default
					// exists; assigning the current flag again does nothing.
					if (!_isUsed && DefaultValue != null)
					{
						Value = DefaultValue;
					}
					updateRemoveButtonVisibility();
				}
			}
		}

		public bool IsAvailable
		{
			get { return _isAvailable; }
			set
			{
				if (_isAvailable != value)
				{
					_isAvailable = value;
					// Losing availability while in use asks the owner, through
					// RemovePropertyRequested, to remove the property.
					if (!_isAvailable && IsUsed)
					{
						onRemovePropertyRequested();
					}
				}
			}
		}
		public event DataEventHandler<IRulePropertyView> RemovePropertyRequested;

		public string Title { get; set; }

		public virtual string Description
		{
			get { return DescriptionLabel.Text; }
			set { DescriptionLabel.Text = value; }
		}

		public virtual string TextValue
		{
			get { return string.Empty; }
		}

		private readonly ValueContainer<EditingStatus> _editingStatus;

		public EditingStatus EditingStatus
		{
			get { return _editingStatus.Value; }
			set { _editingStatus.Value = value; }
		}

		public event EventHandler EditingStatusChanged;

		public void UpdateEditingStatus(bool isChanged = true)
		{
			// While SupressUpdateStatus is set, nothing changes if the status already equals what
			// GetModifiedStatus(false) returns, so a programmatic value write leaves that status
			// as it is.
			if (SupressUpdateStatus)
			{
				if (EditingStatus == EditingStatus.GetModifiedStatus(false))
				{
					return;
				}
			}
			EditingStatus status = EditingStatus.GetModifiedStatus(isChanged);
			// Invalid overrides the computed status only for a change; UpdateEditingStatus(false)
			// never produces Invalid.
			if (isChanged && !IsValid)
			{
				status = EditingStatus.Invalid;
			}
			EditingStatus = status;
			SetBackground();
		}

		public bool IsValid
		{
			get { return _isValid; }
			private set
			{
				if (_isValid != value)
				{
					_isValid = value;
					SetBackground();
				}
			}
		}

		public bool IsDefaultValue
		{
			get
			{
				TValue value = Value;
				// Compares through Value's own Equals, so Value must not be null when this is
				// read.
				return value.Equals(DefaultValue);
			}
		}

		#endregion

		public virtual event EventHandler PropertyValueChanged;

		protected void UpdateIsValid()
		{
			IsValid = ValidateValue();
		}

		protected virtual bool ValidateValue()
		{
			return true;
		}

		protected void OnPropertyValueChanged()
		{
			EventHandler handler = PropertyValueChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		protected void SetBackground()
		{
			// Colours are picked in priority order: invalid first, then modified, then optional,
			// then required.
			if (!IsValid)
			{
				BackColor = _style.ErrorActionBackColor;
				return;
			}
			if (this.IsModified())
			{
				BackColor = _style.EditableActionBackColor;
				return;
			}
			if (IsOptional)
			{
				BackColor = _style.OptionalActionBackColor;
				return;
			}
			BackColor = _style.NecessaryActionBackColor;
		}

		#region Value member

		public abstract TValue Value { get; set; }

		#endregion

		private readonly BaseRulePropertyViewStyle _style;

		protected bool SupressUpdateStatus;

		#region Construction & Destruction

		protected BaseRulePropertyView()
		{
			InitializeComponent();

			Title = string.Empty;

			// The style must exist before IsValid and IsOptional are assigned below, because both
			// setters call SetBackground, which reads _style.
			_style = new BaseRulePropertyViewStyle();

			_removeButton.SizeChanged += removeButton_SizeChanged;

			_editingStatus = new ValueContainer<EditingStatus>(EditingStatus.Unchanged);
			_editingStatus.ValueChanged += onEditingStatusChanged;

			Margin = new Padding(1, 0, 0, 0);
			// _isValid starts out false, so this assignment really runs the setter and paints the
			// first background.
			IsValid = true;
			IsOptional = false;

			_removeButton.Click += removeButton_Click;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			setControlsSize();
		}

		#endregion

		#region Private Methods

		private void updateRemoveButtonVisibility()
		{
			_removeButton.Visible = _isOptional && _isUsed;
		}

		private void setControlsSize()
		{
			// _style can still be null here, because InitializeComponent sets Size and raises
			// OnSizeChanged before the constructor creates the style. Example: Width 200, offset
			// 4, a 16x16 button and Height 47 give the location (180, 15).
			_removeButton.Location = new Point(Width - (_style == null ? 0 : _style.RemoveButtonOffset) - _removeButton.Width,
					Height / 2 - _removeButton.Height / 2);
			// The label ends where a visible remove button begins, so AutoEllipsis cuts the text
			// short instead of letting it run under the button.
			DescriptionLabel.Width = _removeButton.Visible ? _removeButton.Left : Width;
		}

		private void removeButton_SizeChanged(object sender, EventArgs e)
		{
			setControlsSize();
		}

		private void onEditingStatusChanged(object sender, EventArgs e)
		{
			EventHandler handler = EditingStatusChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		private void removeButton_Click(object sender, EventArgs e)
		{
			onRemovePropertyRequested();
		}

		protected void onRemovePropertyRequested()
		{
			DataEventHandler<IRulePropertyView> handler = RemovePropertyRequested;
			if (handler != null)
			{
				handler(this, new DataEventArgs<IRulePropertyView>(this));
			}
		}

		#endregion
	}
}
