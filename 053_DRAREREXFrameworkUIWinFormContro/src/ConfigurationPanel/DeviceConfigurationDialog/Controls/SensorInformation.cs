/*
 * Shows the current state of a sensor as localized text in a label framed by a headed group box.
 * The constructor puts the label into the group box and sets the localized title. Callers then
 * push each new state through UpdateSensorState, which replaces the label text.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
   using System.ComponentModel;
   using System.Windows.Forms;

   using DRAREREX.BusinessLayer.Contracts.Domain.Component;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
   using DRAREREX.Framework.UI.GraphicControls;
   using DRAREREX.Framework.UI.LocalizableResources;
   using DRAREREX.Framework.UI.OEM;

   public class SensorInformation : UserControl, ISensorInformation
   {
      #region Init
      public SensorInformation()
      {
         InitializeComponent();
         _groupBox.SetControlToContainer(_infoLabel);
         _groupBox.Text = StringResources.DeviceConfiguration_SensorGroupBoxTitle;
      } 
      #endregion

      #region Methods
      public void UpdateSensorState(StateControlSwitch sensorState)
      {
         // Only the three listed states change the text; any other value leaves the previous
         // message on screen.
         switch (sensorState)
         {
            case StateControlSwitch.Unknown:
               _infoLabel.Text = StringResources.DeviceConfiguration_UnknownSensorState;
               break;
            case StateControlSwitch.True:
               _infoLabel.Text = StringResources.DeviceConfiguration_TrueSensorState;
               break;
            case StateControlSwitch.False:
               _infoLabel.Text = StringResources.DeviceConfiguration_FalseSensorState;
               break;
         }
      } 
      #endregion

      #region Component Designer generated code

      ///<summary> 
      ///Required designer variable.
      ///</summary>
      private IContainer components = null;

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         components = new System.ComponentModel.Container();
         _groupBox = new DRAREREX.Framework.UI.WinFormControls.GroupBoxWithHeader();
         _infoLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(components);
         this.SuspendLayout();
         // 
         // _groupBox
         // 
         _groupBox.BackColor = DRAREREX.Framework.UI.OEM.OemUiTuning.PanelBackColor;
         _groupBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         _groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
         _groupBox.HeaderText = " [Sensor information]";
         _groupBox.HeaderTextFont = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
         // 
         // _groupBox.InnerPanel
         // 
         _groupBox.InnerPanel.Location = new System.Drawing.Point(0, 0);
         _groupBox.InnerPanel.Name = "InnerPanel";
         _groupBox.InnerPanel.Size = new System.Drawing.Size(200, 100);
         _groupBox.InnerPanel.TabIndex = 0;
         _groupBox.Location = new System.Drawing.Point(0, 0);
         _groupBox.Margin = new System.Windows.Forms.Padding(0);
         _groupBox.Name = "_groupBox";
         _groupBox.Size = new System.Drawing.Size(150, 150);
         _groupBox.TabIndex = 0;
         _groupBox.TabStop = false;
         // 
         // _infoLabel
         // 
         _infoLabel.AutoSize = true;
         _infoLabel.Location = new System.Drawing.Point(5, 4);
         _infoLabel.Name = "_infoLabel";
         _infoLabel.Padding = new System.Windows.Forms.Padding(3);
         _infoLabel.Size = new System.Drawing.Size(31, 13);
         _infoLabel.TabIndex = 0;
         _infoLabel.Text = "[Info]";
         _infoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         // 
         // SensorInformation
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(_groupBox);
         this.Name = "SensorInformation";
         this.ResumeLayout(false);

      }

      #endregion

      private GroupBoxWithHeader _groupBox;
      /// <summary>
      /// Shows the placeholder "[Info]" set in InitializeComponent until UpdateSensorState is first
      /// called with a listed state.
      /// </summary>
      private Label3D _infoLabel;
      

   }
}
