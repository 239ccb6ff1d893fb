/*
 * Provides the GSM module settings panel. ConfigToWindow copies a GSMModuleConfig's serial port
 * parameters, initialization lines and default number into the controls, and WindowToConfig builds
 * a new config from them. Every edit in the two text boxes or the nested serial port panel calls
 * RaiseConfigChanged(true). The factory below creates this panel for the GSMModule object type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ConfiguratorInterface;

namespace NotificationConfigurators
{
    using System.ComponentModel;

    public class GSMModuleConfigurator : BasicBSConfigurator<GSMModuleConfig>
    {
        private string uid;
        private IContainer components;
        private ConfiguratorInterface.SerialPortConfigurator serialPortConfigurator1;
        private System.Windows.Forms.TextBox initCommands;
        private System.Windows.Forms.TextBox toText;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;


        public GSMModuleConfigurator(IManager manager, string uid) : base(manager)
        {
            this.uid = uid;
            InitializeComponent();
            // This must follow InitializeComponent. The nested panel does not exist before that
            // call, and InitializeComponent sets its ClientHelper to null, which this line then
            // replaces with the manager.
            serialPortConfigurator1.ClientHelper = manager;
        }


        private void OnChanged(object sender, EventArgs e)
        {
            RaiseConfigChanged(true);
        }

        private void serialPortConfigurator1_ConfigChanged(object sender, ConfigChangedEventArgs args)
        {
            RaiseConfigChanged(true);
        }

        protected override void ConfigToWindow(GSMModuleConfig configuration)
        {
            serialPortConfigurator1.PortParams = configuration.Serial;
            // Each line of the multiline box is one initialization string, in the order shown.
            initCommands.Lines = configuration.InitStrings.Data;
            toText.Text = configuration.To;
        }

        protected override GSMModuleConfig WindowToConfig(IList<string> dependencies, IList<OfferBase> offers,
                                                          Dictionary<string, int> licensedFeatures)
        {
            // A new config is created on every call, so only what the controls hold, plus the
            // filled offers, reaches the result.
            var config = new GSMModuleConfig();
            config.Serial = serialPortConfigurator1.PortParams;
            config.InitStrings.Data = initCommands.Lines;
            config.To = toText.Text;
            config.FillOffers(offers, dependencies, string.Empty);
            return config;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);  
        }

        private void InitializeComponent()
        {
            this.toText = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.serialPortConfigurator1 = new ConfiguratorInterface.SerialPortConfigurator();
            this.initCommands = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // toText
            // 
            this.toText.Location = new System.Drawing.Point(59, 139);
            this.toText.Name = "toText";
            this.toText.Size = new System.Drawing.Size(278, 20);
            this.toText.TabIndex = 4;
            this.toText.TextChanged += new System.EventHandler(this.OnChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 142);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "default #";
            // 
            // serialPortConfigurator1
            // 
            this.serialPortConfigurator1.ClientHelper = null;
            this.serialPortConfigurator1.Location = new System.Drawing.Point(6, 0);
            this.serialPortConfigurator1.Name = "serialPortConfigurator1";
            this.serialPortConfigurator1.Size = new System.Drawing.Size(335, 133);
            this.serialPortConfigurator1.TabIndex = 2;
            this.serialPortConfigurator1.ConfigChanged += new ConfiguratorInterface.ConfigChangedEventHandler(this.serialPortConfigurator1_ConfigChanged);
            // 
            // initCommands
            // 
            this.initCommands.Location = new System.Drawing.Point(7, 185);
            this.initCommands.Multiline = true;
            this.initCommands.Name = "initCommands";
            this.initCommands.Size = new System.Drawing.Size(331, 185);
            this.initCommands.TabIndex = 0;
            this.initCommands.TextChanged += new System.EventHandler(this.OnChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 169);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Initialization";
            // 
            // GSMModuleConfigurator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.initCommands);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.toText);
            this.Controls.Add(this.serialPortConfigurator1);
            this.Name = "GSMModuleConfigurator";
            this.Size = new System.Drawing.Size(344, 378);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

    /// <summary>
    /// Maps the object type name GSMModule to this configurator; CreateConfigurator passes the
    /// manager and uid straight to the constructor.
    /// </summary>
    [ConfiguratorFactoryAttribute(ObjectTypeName = "GSMModule")]
    public class GSMModuleConfiguratorFactory : IConfiguratorFactory
    {
        public IConfigurator CreateConfigurator(IManager mgr, string uid)
        {
            return new GSMModuleConfigurator(mgr, uid);
        }
    }
}
