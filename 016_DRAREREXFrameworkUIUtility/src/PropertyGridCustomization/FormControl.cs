/*
 * Wraps any control in a panel above OK and Cancel buttons so it can act as a dialog, for example
 * as a drop-down shown by a property grid editor. Return, Escape, the two buttons and Close all
 * end in processDialogResult, which raises Closed with the final result. The form is resized so
 * that the content panel matches the nested control, and it is resized again whenever that control
 * resizes. OK starts disabled, so a caller must set AllowDialogResultOk to true before OK can
 * close the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization {
    /// <summary>
    /// Класс контрола, который может быть отображён, как форма (диалоговое окно)
    /// </summary>
    public class FormControl : UserControl {
        /// <summary>
        /// The hosted control, set once in the constructor and placed inside _contentPanel. It is
        /// also checked for IDialogResultObserver on every close.
        /// </summary>
        private readonly Control _control;

        #region [Designer]

        private Button _cancelButton;
        private Panel _contentPanel;
        private Button _okButton;
        private TableLayoutPanel _tableLayoutPanel;

        #endregion [Designer]

        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="control">Контрол, который необходимо использовать, как форму</param>
        public FormControl(Control control) {
            // The argument is validated before any child controls are created.
            control.ArgumentNotNull("control");

            InitializeComponent();

            // Makes the user control focusable so it can receive the key handling below.
            SetStyle(ControlStyles.Selectable, true);

            _cancelButton.Text = StringResources.Global_Cancel;
            _okButton.Text = StringResources.Global_Ok;

            _control = control;

            _control.TabStop = true;
            // The control is added before the size adjustment, because
            // adjustSizeToFitNestedControl compares the control with the panel that now holds it.
            _contentPanel.Controls.Add(_control);
            _control.Resize += control_Resize;

            adjustSizeToFitNestedControl();

            //Кнопка активируется по выбору корректного значения. Диалоговое окно формируется только через PropertyGrid.
            AllowDialogResultOk = false;
        }

        public Control Control {
            get { return _control; }
        }

        public event EventHandler<CloseEventArgs> Closed;

        protected void OnClosed(CloseEventArgs e) {
            if (Closed != null) {
                Closed(this, e);
            }
        }

        /// <summary>
        /// Return and Escape are marked handled before the base call, so the base handler sees them
        /// as already handled.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e) {
            if (e.KeyCode == Keys.Return) {
                e.Handled = true;
                processDialogResult(DialogResult.OK);
            } else if (e.KeyCode == Keys.Escape) {
                e.Handled = true;
                processDialogResult(DialogResult.Cancel);
            }

            base.OnKeyDown(e);
        }

        protected override bool ProcessDialogKey(Keys keyData) {
            // Masking with Keys.KeyCode drops the modifier bits, so Shift+Return or Ctrl+Escape
            // are treated the same as the plain keys.
            if ((keyData & Keys.KeyCode) == Keys.Return) {
                processDialogResult(DialogResult.OK);
                return true;
            }

            if ((keyData & Keys.KeyCode) == Keys.Escape) {
                processDialogResult(DialogResult.Cancel);
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        private void cancelButton_Click(object sender, EventArgs e) {
            processDialogResult(DialogResult.Cancel);
        }

        private void okButton_Click(object sender, EventArgs e) {
            processDialogResult(DialogResult.OK);
        }

        private void control_Resize(object sender, EventArgs e) {
            adjustSizeToFitNestedControl();
        }

        /// <summary>
        /// Grows or shrinks the whole form by the gap between the control and the panel. For
        /// example, a 200x100 control in a 150x80 panel adds 50 to the form's width and 20 to its
        /// height.
        /// </summary>
        private void adjustSizeToFitNestedControl() {
            //Расширяем приоритетную сторону
            var widthDelta = _control.Size.Width - _contentPanel.Width;
            var heightDelta = _control.Size.Height - _contentPanel.Height;

            Size = new Size(Size.Width + widthDelta, Size.Height + heightDelta);
        }

        /// <summary>
        /// OK is ignored while the OK button is disabled. An IDialogResultObserver may change the
        /// result; None keeps the form open, e.g. while input is invalid.
        /// </summary>
        private void processDialogResult(DialogResult dialogResult) {
            if (dialogResult == DialogResult.OK && !_okButton.Enabled) {
                return;
            }

            // The observer may replace the result, for example turning OK into Cancel, or return
            // None to keep the form open.
            if (_control is IDialogResultObserver) {
                dialogResult = ((IDialogResultObserver)_control).ProcessDialogResult(dialogResult);

                if (dialogResult == DialogResult.None) {
                    return;
                }
            }

            OnClosed(new CloseEventArgs(dialogResult));
        }

        /// <summary>
        /// Свойство определяет, разрешено ли сохранение
        /// </summary>
        public bool AllowDialogResultOk {
            // Write-only. It drives the OK button's Enabled state, and processDialogResult reads
            // that state to ignore OK.
            set { _okButton.Enabled = value; }
        }

        /// <summary>
        /// Any result other than OK or Cancel is ignored. Both accepted values go through the
        /// button handlers, so the disabled-OK rule and the observer still apply.
        /// </summary>
        public void Close(DialogResult dialogResult) {
            if (dialogResult == DialogResult.OK) {
                okButton_Click(null, null);
            } else if (dialogResult == DialogResult.Cancel) {
                cancelButton_Click(null, null);
            }
        }

        /// <summary>
        /// Three columns in which the first takes 100%, pushing both buttons to the right in row 1.
        /// Row 0 takes the remaining height, and the content panel spans all three columns of it.
        /// </summary>
        private void InitializeComponent() {
            _tableLayoutPanel = new TableLayoutPanel();
            _okButton = new Button();
            _contentPanel = new Panel();
            _cancelButton = new Button();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();

            _tableLayoutPanel.AutoSize = true;
            _tableLayoutPanel.AutoSizeMode =  AutoSizeMode.GrowAndShrink;
            _tableLayoutPanel.ColumnCount = 3;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.Controls.Add(_contentPanel, 0, 0);
            _tableLayoutPanel.Controls.Add(_okButton, 1, 1);
            _tableLayoutPanel.Controls.Add(_cancelButton, 2, 1);
            _tableLayoutPanel.SetColumnSpan(_contentPanel, 3);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.TabIndex = 1;
            _tableLayoutPanel.TabStop = true;
            _tableLayoutPanel.Margin=new Padding(0);
            
            _okButton.AutoSize = true;
            _okButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _okButton.Margin = new Padding(6, 3, 3, 5);
            _okButton.MinimumSize = new Size(75, 23);
            _okButton.Name = "_okButton";
            _okButton.TabIndex = 1;
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += okButton_Click;

            _contentPanel.AutoSize = true;
            _contentPanel.Dock = DockStyle.Fill;
            _contentPanel.Name = "_contentPanel";
            _contentPanel.TabIndex = 0;
            _contentPanel.TabStop = true;
            _contentPanel.Margin = new Padding(1,1,3,0);

            _cancelButton.AutoSize = true;
            _cancelButton.Margin = new Padding(3, 3, 4, 5);
            _cancelButton.MinimumSize = new Size(75, 23);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.TabIndex = 2;
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += cancelButton_Click;

            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Margin = new Padding(0);
            Controls.Add(_tableLayoutPanel);
            Name = "FormControl";
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
