/*
 * A user control that edits serial-port settings and converts them to and from SerialPortParams, a
 * value struct that can build a System.IO.Ports.SerialPort. The PortParams getter parses the
 * combo-box and check-box state into a struct, and the setter writes a struct back into the
 * controls. The handshake choice also enables or disables the RTS check box, because hardware flow
 * control drives RTS itself. Edits raise ConfigChanged with ConfigChangedEventArgs(true). The port
 * list and the R button both go through ClientHelper, which must be assigned before either is
 * used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ConfiguratorInterface
{
	/// <summary>
	/// Summary description for SerialPortConfigurator.
	/// </summary>
	public class SerialPortConfigurator : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox handshake;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox parity;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox stopBits;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox dataBits;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox baudeRate;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private ConfigChangedEventHandler configChanged;
		private System.Windows.Forms.CheckBox dtrEnable;
		private System.Windows.Forms.CheckBox rtsEnable;
		private System.Windows.Forms.ComboBox portName;
		private System.Windows.Forms.Button button1;
		/// <summary>
		/// Used only by the port drop-down and the R button; both dereference it without a null
		/// check.
		/// </summary>
		private IClientHelper _helper;

		public SerialPortConfigurator()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.portName = new System.Windows.Forms.ComboBox();
            this.dtrEnable = new System.Windows.Forms.CheckBox();
            this.rtsEnable = new System.Windows.Forms.CheckBox();
            this.handshake = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.parity = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.stopBits = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.dataBits = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.baudeRate = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.portName);
            this.groupBox1.Controls.Add(this.dtrEnable);
            this.groupBox1.Controls.Add(this.rtsEnable);
            this.groupBox1.Controls.Add(this.handshake);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.parity);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.stopBits);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.dataBits);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.baudeRate);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(1, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(331, 129);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Serial port";
            // 
            // portName
            // 
            this.portName.FormattingEnabled = true;
            this.portName.Location = new System.Drawing.Point(63, 20);
            this.portName.Name = "portName";
            this.portName.Size = new System.Drawing.Size(62, 21);
            this.portName.TabIndex = 14;
            this.portName.DropDown += new System.EventHandler(this.portName_DropDown);
            this.portName.TextChanged += new System.EventHandler(this.OnChange);
            // 
            // dtrEnable
            // 
            this.dtrEnable.AutoSize = true;
            this.dtrEnable.Location = new System.Drawing.Point(63, 104);
            this.dtrEnable.Name = "dtrEnable";
            this.dtrEnable.Size = new System.Drawing.Size(49, 17);
            this.dtrEnable.TabIndex = 13;
            this.dtrEnable.Text = "DTR";
            this.dtrEnable.UseVisualStyleBackColor = true;
            this.dtrEnable.CheckedChanged += new System.EventHandler(this.OnChange);
            // 
            // rtsEnable
            // 
            this.rtsEnable.AutoSize = true;
            this.rtsEnable.Location = new System.Drawing.Point(189, 105);
            this.rtsEnable.Name = "rtsEnable";
            this.rtsEnable.Size = new System.Drawing.Size(48, 17);
            this.rtsEnable.TabIndex = 12;
            this.rtsEnable.Text = "RTS";
            this.rtsEnable.UseVisualStyleBackColor = true;
            this.rtsEnable.CheckedChanged += new System.EventHandler(this.OnChange);
            // 
            // handshake
            // 
            this.handshake.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.handshake.FormattingEnabled = true;
            this.handshake.Items.AddRange(new object[] {
            "None",
            "Xon/Xoff",
            "Hardware",
            "Both"});
            this.handshake.Location = new System.Drawing.Point(240, 77);
            this.handshake.Name = "handshake";
            this.handshake.Size = new System.Drawing.Size(78, 21);
            this.handshake.TabIndex = 11;
            this.handshake.TextChanged += new System.EventHandler(this.handshake_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(202, 80);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(32, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Flow:";
            // 
            // parity
            // 
            this.parity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.parity.FormattingEnabled = true;
            this.parity.Items.AddRange(new object[] {
            "None",
            "Even",
            "Odd",
            "Mark",
            "Space"});
            this.parity.Location = new System.Drawing.Point(61, 77);
            this.parity.Name = "parity";
            this.parity.Size = new System.Drawing.Size(64, 21);
            this.parity.TabIndex = 9;
            this.parity.TextChanged += new System.EventHandler(this.OnChange);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(19, 80);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(36, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Parity:";
            // 
            // stopBits
            // 
            this.stopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.stopBits.FormattingEnabled = true;
            this.stopBits.Items.AddRange(new object[] {
            "1",
            "1,5",
            "2"});
            this.stopBits.Location = new System.Drawing.Point(240, 47);
            this.stopBits.Name = "stopBits";
            this.stopBits.Size = new System.Drawing.Size(78, 21);
            this.stopBits.TabIndex = 7;
            this.stopBits.TextChanged += new System.EventHandler(this.OnChange);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(183, 50);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(51, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Stop bits:";
            // 
            // dataBits
            // 
            this.dataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dataBits.FormattingEnabled = true;
            this.dataBits.Items.AddRange(new object[] {
            "5",
            "6",
            "7",
            "8"});
            this.dataBits.Location = new System.Drawing.Point(63, 47);
            this.dataBits.Name = "dataBits";
            this.dataBits.Size = new System.Drawing.Size(62, 21);
            this.dataBits.TabIndex = 5;
            this.dataBits.TextChanged += new System.EventHandler(this.OnChange);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 50);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Data bits:";
            // 
            // baudeRate
            // 
            this.baudeRate.FormattingEnabled = true;
            this.baudeRate.Items.AddRange(new object[] {
            "300",
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200",
            "230400",
            "460800",
            "921600"});
            this.baudeRate.Location = new System.Drawing.Point(240, 20);
            this.baudeRate.Name = "baudeRate";
            this.baudeRate.Size = new System.Drawing.Size(78, 21);
            this.baudeRate.TabIndex = 3;
            this.baudeRate.Text = "9000";
            this.baudeRate.TextChanged += new System.EventHandler(this.OnChange);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(172, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(62, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Baude rate:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Port:";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(131, 20);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(31, 21);
            this.button1.TabIndex = 15;
            this.button1.Text = "R";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // SerialPortConfigurator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "SerialPortConfigurator";
            this.Size = new System.Drawing.Size(335, 131);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		public IClientHelper ClientHelper
		{
			get
			{
				return _helper;
			}

			set
			{
				_helper = value;
			}
		}

		/// <summary>
		/// Hidden from the designer's property grid, since reading it parses live control text.
		/// </summary>
		[Browsable(false)]
		public SerialPortParams PortParams 
		{
			get 
			{
				SerialPortParams ret = default(SerialPortParams);
				
				// Int32.Parse throws FormatException if the editable baud-rate box holds
				// non-numeric text.
				ret.BaudRate = Int32.Parse(baudeRate.Text);
				ret.DataBits = Int32.Parse(dataBits.Text);
				// The parity items match the Parity enum member names, so Enum.Parse maps them
				// directly; an empty selection throws.
				ret.Parity = (System.IO.Ports.Parity)Enum.Parse(typeof(System.IO.Ports.Parity), parity.Text);
				ret.PortName = portName.Text;
				ret.DtrEnable = dtrEnable.Checked;
				ret.RtsEnable = rtsEnable.Checked;

				// Besides filling Handshake, the getter updates the RTS box's Enabled state,
				// matching handshake_TextChanged. Unmatched text leaves Handshake at its default.
				switch (handshake.Text)
				{
					case "None":
						ret.Handshake = System.IO.Ports.Handshake.None;
						rtsEnable.Enabled = true;
						break;
					case "Xon/Xoff":
						ret.Handshake = System.IO.Ports.Handshake.XOnXOff;
						rtsEnable.Enabled = true;
						break;
					case "Hardware":
						ret.Handshake = System.IO.Ports.Handshake.RequestToSend;
						rtsEnable.Enabled = false;
						break;
					case "Both":
						ret.Handshake = System.IO.Ports.Handshake.RequestToSendXOnXOff;
						rtsEnable.Enabled = false;
						break;
				}

				switch (stopBits.Text)
				{
					case "1":
						ret.StopBits = System.IO.Ports.StopBits.One;
						break;
					// The stop-bit item is written with a comma, so only the exact text "1,5"
					// selects OnePointFive.
					case "1,5":
						ret.StopBits = System.IO.Ports.StopBits.OnePointFive;
						break;
					case "2":
						ret.StopBits = System.IO.Ports.StopBits.Two;
						break;
				}

				return ret;
			}
			set 
			{
				baudeRate.Text = value.BaudRate.ToString();
				dataBits.Text = value.DataBits.ToString();
				dtrEnable.Checked = value.DtrEnable;
				rtsEnable.Checked = value.RtsEnable;

				// Setting Text on a drop-down-list combo selects the matching item; each case uses
				// the same strings as the getter so values round-trip.
				switch (value.Handshake)
				{
					case System.IO.Ports.Handshake.None:
						handshake.Text = "None";
						break;
					case System.IO.Ports.Handshake.XOnXOff:
						handshake.Text = "Xon/Xoff";
						break;
					case System.IO.Ports.Handshake.RequestToSend:
						handshake.Text = "Hardware";
						break;
					case System.IO.Ports.Handshake.RequestToSendXOnXOff:
						handshake.Text = "Both";
						break;
				}

				parity.Text = value.Parity.ToString();
				portName.Text = value.PortName;
				
				switch (value.StopBits)
				{
					case System.IO.Ports.StopBits.One:
						stopBits.Text = "1";
						break;
					case System.IO.Ports.StopBits.OnePointFive:
						stopBits.Text = "1,5";
						break;
					case System.IO.Ports.StopBits.Two:
						stopBits.Text = "2";
						break;
				}
			}
		}

		public event ConfigChangedEventHandler ConfigChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(
				 System.Runtime.CompilerServices.MethodImplOptions.Synchronized
				 )] 
				add 
			{
				configChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(
				 System.Runtime.CompilerServices.MethodImplOptions.Synchronized
				 )]
				remove 
			{
				configChanged -= value;
			}
		}

		/// <summary>
		/// Shared handler for most controls; it always reports IsChanged as true, with this control
		/// as sender.
		/// </summary>
		private void OnChange(object sender, EventArgs e)
		{
			if (configChanged != null)
			{
				configChanged(this, new ConfigChangedEventArgs(true));
			}
		}

		/// <summary>
		/// Hardware and Both use RTS for flow control, so manual RTS is disabled for them; the
		/// change event is then raised like any other edit.
		/// </summary>
		private void handshake_TextChanged(object sender, System.EventArgs e)
		{
			if (handshake.Text == "Hardware" || handshake.Text == "Both")
			{
				rtsEnable.Enabled = false;
			}
			else
			{
				rtsEnable.Enabled = true;
			}
			if (configChanged != null)
			{
				configChanged(this, new ConfigChangedEventArgs(true));
			}
		}

		private void portName_DropDown(object sender, System.EventArgs e)
		{
			// The list is rebuilt on every drop-down, so stale ports disappear.
			portName.Items.Clear();
			
			// Each offer found for "SerialPort" contributes the value of its first property as a
			// port name.
			foreach (omg.org.CosTrading.Offer item in _helper.FindOffers("SerialPort", "TRUE"))
			{
				portName.Items.Add(item.properties[0].value.Value);
			}

		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// Resolves the discovery object through the helper and asks it to discover serial
			// ports; the cast throws if the resolved object is of another type.
			garvito.ru.Discovery.DeviceDiscovery dD = (garvito.ru.Discovery.DeviceDiscovery)_helper.ResolveObject("Discovery/Discovery");
			dD.Discover("SerialPort");
		}
	}


	public struct SerialPortParams
	{
		public string PortName;
		public int BaudRate; 
		public int DataBits;
		public System.IO.Ports.StopBits StopBits;
		public System.IO.Ports.Parity Parity;
		public System.IO.Ports.Handshake Handshake;
		public bool DtrEnable;
		public bool RtsEnable;

		/// <summary>
		/// Builds a fresh 9600-baud, 8 data bits, no parity, one stop bit value with no handshake
		/// and DTR/RTS off; PortName is empty and must be set before CreatePort is useful.
		/// </summary>
		public  static SerialPortParams Default
		{
			get
			{
				SerialPortParams ret = 
					new SerialPortParams();
				
				ret.PortName = "";
				ret.BaudRate = 9600; 
				ret.DataBits = 8;
				ret.StopBits = System.IO.Ports.StopBits.One;
				ret.Parity = System.IO.Ports.Parity.None;
				ret.Handshake = System.IO.Ports.Handshake.None;
				ret.DtrEnable = false;
				ret.RtsEnable = false;

				return ret;
			}
		}

		/// <summary>
		/// Builds, but does not open, a SerialPort with ASCII encoding; the caller owns and must
		/// dispose it.
		/// </summary>
		public System.IO.Ports.SerialPort CreatePort()
		{
			System.IO.Ports.SerialPort port = 
				new System.IO.Ports.SerialPort(PortName,BaudRate,Parity,DataBits,StopBits);
			
			port.Encoding = System.Text.Encoding.ASCII;
			port.Handshake = Handshake;
			port.DtrEnable = DtrEnable; 
			
			// SerialPort throws InvalidOperationException when RtsEnable is set while Handshake
			// uses RTS, so the flag is applied only for None and XOnXOff.
			if (Handshake != System.IO.Ports.Handshake.RequestToSend &&
				Handshake != System.IO.Ports.Handshake.RequestToSendXOnXOff)
			{
				port.RtsEnable = RtsEnable;
			}

			return port;
		}
	}	
}
