/*
 * Hosts a drop-down editor for an HSV colour range with two pickers: a round colour image and a
 * 50-pixel-high strip below it. Each picker is driven by its own selection strategy. The pickers
 * work exclusively: when one reports a new range, the control takes that strategy's ResultColor
 * and clears and repaints the other. A near-click on either picker, or a click on the surrounding
 * panel, clears both pickers and resets the result. Apply closes the drop-down and keeps the
 * working result; Cancel first restores the range the control was opened with.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Norvivio.Bl.Primitive;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.HsvColorSelection
{
    public class HsvColorSelectionControl : UserControl
    {
        private readonly IWindowsFormsEditorService _editorService;

        /// <summary>
        /// Kept so Cancel can return the range the editor was opened with.
        /// </summary>
        private readonly HsvColorRange _sourceColor;
        /// <summary>
        /// Working result; it starts as the incoming range and afterwards refers to the ResultColor
        /// of whichever strategy changed last.
        /// </summary>
        private HsvColorRange _resultColor;
        private readonly BaseColorSelectionStrategy _roundColorSelectStrategy;
        private readonly BaseColorSelectionStrategy _rectColorSelectStrategy;

        public HsvColorRange HsvColorRange
        {
            get => _resultColor;
            set { _resultColor = value; }
        }

        public HsvColorSelectionControl(HsvColorRange colorRange, IWindowsFormsEditorService editorService)
        {
            InitializeComponent();

            _sourceColor = colorRange;
            _resultColor = colorRange;

            _editorService = editorService;

            var roundHsvBitmap = new HsvCircleBitmap(0, 360, 0, 1);

            // Each box is resized to its bitmap, replacing the designer sizes, before the layout
            // runs at the end of the constructor.
            colorPictureBox.Image = roundHsvBitmap.Bitmap;
            colorPictureBox.Size = roundHsvBitmap.Bitmap.Size;

            // The strip is made as wide as the round image so that both line up in the centred
            // layout.
            var rectHsvBitmap = new HsvBitmap(0, 0, 0, 1, roundHsvBitmap.Bitmap.Width, 50);

            monochromePictureBox.Image = rectHsvBitmap.Bitmap;
            monochromePictureBox.Size = rectHsvBitmap.Bitmap.Size;

            _roundColorSelectStrategy = new RoundColorSelectionStrategy(colorPictureBox);
            _roundColorSelectStrategy.ResultColorPairChanged += roundStrategy_ResultColorPairChanged;
            _roundColorSelectStrategy.ClearSelectedColorRequested += colorSelectStrategy_OnClearSelectedColorRequested;

            _rectColorSelectStrategy = new RectangleColorSelectionStrategy(monochromePictureBox);
            _rectColorSelectStrategy.ResultColorPairChanged += rectStrategy_ResultColorPairChanged;
            _rectColorSelectStrategy.ClearSelectedColorRequested += colorSelectStrategy_OnClearSelectedColorRequested;

            mainPanel.Click += mainPanel_OnClick;

            applyButton.Text = Framework.UI.LocalizableResources.StringResources.Global_Apply;
            cancelButton.Text = Framework.UI.LocalizableResources.StringResources.Global_Cancel;

            adjustSizeAndLocation();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            adjustSizeAndLocation();
        }

        private void rectStrategy_ResultColorPairChanged(object sender, EventArgs eventArgs)
        {
            _resultColor = _rectColorSelectStrategy.ResultColor;
            // Clearing the round picker stops it drawing its old area, so only the strip's
            // selection is shown.
            _roundColorSelectStrategy.ClearSelection();
            colorPictureBox.Invalidate();
        }

        private void roundStrategy_ResultColorPairChanged(object sender, EventArgs eventArgs)
        {
            _resultColor = _roundColorSelectStrategy.ResultColor;
            _rectColorSelectStrategy.ClearSelection();
            monochromePictureBox.Invalidate();
        }

        private void adjustSizeAndLocation()
        {
            // Guards against a resize that arrives before the child controls have been created.
            if (mainPanel == null || monochromePictureBox == null || colorPictureBox == null)
            {
                return;
            }

            mainPanel.Location = new Point(0, 0);
            // The panel spans the whole control width, so the centring below is relative to the
            // control's width.
            mainPanel.Width = Width;

            // Centres both boxes horizontally and stacks them up from the panel's bottom with
            // 5-pixel gaps; with the designer sizes, a panel 229 high puts the 50-high strip at Y
            // 174 and the 160-high circle at Y 9.
            monochromePictureBox.Location = new Point(mainPanel.Width / 2 - monochromePictureBox.Width / 2,
                mainPanel.Height - monochromePictureBox.Height - 5);

            colorPictureBox.Location =
                new Point(mainPanel.Width / 2 - colorPictureBox.Width / 2,
                monochromePictureBox.Location.Y - colorPictureBox.Height - 5); 
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            // Leaves _resultColor as the last selection, so HsvColorRange reports that selection.
            _editorService.CloseDropDown();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            _resultColor = _sourceColor;
            _editorService.CloseDropDown();
        }

        private void colorSelectStrategy_OnClearSelectedColorRequested(object sender, EventArgs eventArgs)
        {
            clearColorSelection();
        }

        private void mainPanel_OnClick(object sender, EventArgs eventArgs)
        {
            clearColorSelection();
        }

        private void clearColorSelection()
        {
            _roundColorSelectStrategy.ClearSelection();
            _rectColorSelectStrategy.ClearSelection();

            // Resets the result to the range from (0,0,0) to (360,1,1) rather than to the source
            // range, which only Cancel restores.
            _resultColor = new HsvColorRange()
            {
                Min = new HsvColor(0, 0, 0),
                Max = new HsvColor(360, 1, 1)
            };

            // Both boxes are repainted because ClearSelection does not invalidate them itself.
            colorPictureBox.Invalidate();
            monochromePictureBox.Invalidate();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.mainPanel = new global::System.Windows.Forms.Panel();
            this.monochromePictureBox = new global::System.Windows.Forms.PictureBox();
            this.colorPictureBox = new global::System.Windows.Forms.PictureBox();
            this.applyButton = new global::System.Windows.Forms.Button();
            this.cancelButton = new global::System.Windows.Forms.Button();
            this.mainPanel.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.monochromePictureBox)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.colorPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom) 
            | global::System.Windows.Forms.AnchorStyles.Left) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
            this.mainPanel.Controls.Add(this.monochromePictureBox);
            this.mainPanel.Controls.Add(this.colorPictureBox);
            this.mainPanel.Location = new global::System.Drawing.Point(3, 3);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new global::System.Drawing.Size(164, 229);
            this.mainPanel.TabIndex = 0;
            // 
            // monochromePictureBox
            // 
            this.monochromePictureBox.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom)));
            this.monochromePictureBox.Location = new global::System.Drawing.Point(2, 174);
            this.monochromePictureBox.Name = "monochromePictureBox";
            this.monochromePictureBox.Size = new global::System.Drawing.Size(160, 50);
            this.monochromePictureBox.TabIndex = 1;
            this.monochromePictureBox.TabStop = false;
            // 
            // colorPictureBox
            // 
            this.colorPictureBox.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom)));
            this.colorPictureBox.Location = new global::System.Drawing.Point(2, 8);
            this.colorPictureBox.Name = "colorPictureBox";
            this.colorPictureBox.Size = new global::System.Drawing.Size(160, 160);
            this.colorPictureBox.TabIndex = 0;
            this.colorPictureBox.TabStop = false;
            // 
            // applyButton
            // 
            this.applyButton.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left)));
            this.applyButton.Location = new global::System.Drawing.Point(3, 238);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new global::System.Drawing.Size(75, 23);
            this.applyButton.TabIndex = 1;
            this.applyButton.Text = "<OK>";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new global::System.EventHandler(this.applyButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new global::System.Drawing.Point(92, 238);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new global::System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "<Cancel>";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new global::System.EventHandler(this.cancelButton_Click);
            // 
            // HsvColorSelectionControl
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.mainPanel);
            this.Name = "HsvColorSelectionControl";
            this.Size = new global::System.Drawing.Size(170, 264);
            this.mainPanel.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.monochromePictureBox)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.colorPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Panel mainPanel;
        private Button applyButton;
        private Button cancelButton;

        private PictureBox monochromePictureBox;
        private PictureBox colorPictureBox;
        private IContainer components;
    }
}
