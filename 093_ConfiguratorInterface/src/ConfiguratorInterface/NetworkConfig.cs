/*
 * A user control for choosing which of four transports (INPROC, LOCAL, TCP, UDP) are allowed, in
 * what order, and the maximum client count. Two list boxes hold the unallowed and allowed names.
 * The arrow buttons move the selected name between them, and the U/D buttons reorder the allowed
 * list. SetAllowedTransports loads the lists from single-bit codes, and GetAllowedTransports reads
 * the allowed list back as codes in displayed order, both through the Convert helpers. Moves,
 * reorders and client-count changes raise ConfigChanged; loading through SetAllowedTransports does
 * not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ConfiguratorInterface
{
	/// <summary>
	/// Summary description for NetworkConfig.
	/// </summary>
	public class NetworkConfig : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ListBox lbUnallow;
		private System.Windows.Forms.ListBox lbAllow;
		private System.Windows.Forms.Button btnAllow;
		private System.Windows.Forms.Button btnUnallow;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Button btnDown;
		private EventHandler configChanged;
		private System.Windows.Forms.NumericUpDown udClients;
		private System.Windows.Forms.Label label3;

		public NetworkConfig()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// All four buttons start disabled; the SelectedIndexChanged handlers enable them once
			// something is selected.
			btnAllow.Enabled = false; 
			btnUnallow.Enabled = false; 
			btnUp.Enabled = false;
			btnDown.Enabled = false;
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
            this.lbUnallow = new System.Windows.Forms.ListBox();
            this.lbAllow = new System.Windows.Forms.ListBox();
            this.btnAllow = new System.Windows.Forms.Button();
            this.btnUnallow = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.udClients = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.udClients)).BeginInit();
            this.SuspendLayout();
            // 
            // lbUnallow
            // 
            this.lbUnallow.FormattingEnabled = true;
            this.lbUnallow.Location = new System.Drawing.Point(19, 34);
            this.lbUnallow.Name = "lbUnallow";
            this.lbUnallow.Size = new System.Drawing.Size(106, 121);
            this.lbUnallow.TabIndex = 0;
            this.lbUnallow.SelectedIndexChanged += new System.EventHandler(this.lbUnallow_SelectedIndexChanged);
            // 
            // lbAllow
            // 
            this.lbAllow.FormattingEnabled = true;
            this.lbAllow.Items.AddRange(new object[] {
            "INPROC",
            "LOCAL",
            "TCP",
            "UDP"});
            this.lbAllow.Location = new System.Drawing.Point(196, 34);
            this.lbAllow.Name = "lbAllow";
            this.lbAllow.Size = new System.Drawing.Size(106, 121);
            this.lbAllow.TabIndex = 1;
            this.lbAllow.SelectedIndexChanged += new System.EventHandler(this.lbAllow_SelectedIndexChanged);
            // 
            // btnAllow
            // 
            this.btnAllow.Location = new System.Drawing.Point(145, 53);
            this.btnAllow.Name = "btnAllow";
            this.btnAllow.Size = new System.Drawing.Size(34, 25);
            this.btnAllow.TabIndex = 2;
            this.btnAllow.Text = ">";
            this.btnAllow.UseVisualStyleBackColor = true;
            this.btnAllow.Click += new System.EventHandler(this.btnAllow_Click);
            // 
            // btnUnallow
            // 
            this.btnUnallow.Location = new System.Drawing.Point(144, 111);
            this.btnUnallow.Name = "btnUnallow";
            this.btnUnallow.Size = new System.Drawing.Size(35, 24);
            this.btnUnallow.TabIndex = 3;
            this.btnUnallow.Text = "<";
            this.btnUnallow.UseVisualStyleBackColor = true;
            this.btnUnallow.Click += new System.EventHandler(this.btnUnallow_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Unallowed:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(193, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Allowed:";
            // 
            // btnUp
            // 
            this.btnUp.Location = new System.Drawing.Point(321, 53);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(34, 25);
            this.btnUp.TabIndex = 6;
            this.btnUp.Text = "U";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Location = new System.Drawing.Point(321, 111);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(34, 23);
            this.btnDown.TabIndex = 7;
            this.btnDown.Text = "D";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // udClients
            // 
            this.udClients.Location = new System.Drawing.Point(88, 172);
            this.udClients.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.udClients.Name = "udClients";
            this.udClients.Size = new System.Drawing.Size(37, 20);
            this.udClients.TabIndex = 8;
            this.udClients.ValueChanged += new System.EventHandler(this.OnChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(19, 174);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Max clients:";
            // 
            // NetworkConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.udClients);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnUnallow);
            this.Controls.Add(this.btnAllow);
            this.Controls.Add(this.lbAllow);
            this.Controls.Add(this.lbUnallow);
            this.Name = "NetworkConfig";
            this.Size = new System.Drawing.Size(373, 224);
            ((System.ComponentModel.ISupportInitialize)(this.udClients)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public event EventHandler ConfigChanged
		{
			// Synchronized makes add and remove lock on this instance, so concurrent subscriptions
			// don't lose handlers.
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

		public int GetClientNumber()
		{
			return (int)udClients.Value;
		}

		/// <summary>
		/// NumericUpDown rejects values outside 0..1000 with an exception; a value that differs
		/// from the current one fires ValueChanged and so ConfigChanged.
		/// </summary>
		public void SetClientNumber(int num)
		{
			udClients.Value = num;
		}

		/// <summary>
		/// Codes come back in the allowed list's top-to-bottom order, for example TCP then INPROC
		/// gives [4, 1].
		/// </summary>
		public IList<int> GetAllowedTransports()
		{	
			List<int> codes = new List<int>();
			foreach (object item in lbAllow.Items)
			{
				codes.Add(ConvertNameToCode(item.ToString()));
			}
			return codes;
		}

		/// <summary>
		/// An empty array allows all four names, and {0} alone moves all four to unallowed.
		/// Otherwise each recognised code is appended to allowed and removed from the pool, and
		/// whatever is left goes to unallowed; {4, 1} gives allowed TCP, INPROC and unallowed
		/// LOCAL, UDP.
		/// </summary>
		public void SetAllowedTransports(int[] codes)
		{
			lbAllow.Items.Clear();
			lbUnallow.Items.Clear();
			List<string> names = new List<string>();
			names.Add("INPROC");
			names.Add("LOCAL");
			names.Add("TCP");
			names.Add("UDP");

			int length = codes.GetLength(0);

			if (length != 0)
			{
				if (length != 1 || codes[0] != 0)
				{
					int pos = 0;
					foreach (object code in codes)
					{
						string name = ConvertCodeToName((int)code);
						// Codes that ConvertCodeToName does not know map to "" and are skipped.
						if (name.Length != 0)
						{
							lbAllow.Items.Insert(pos++, name);
							names.Remove(name);
						}
					}
				}
				foreach (string name in names)
				{
					lbUnallow.Items.Add(name);
				}
			}
			else
			{
				foreach (string item in names)
				{
					lbAllow.Items.Add(item);
				}
			}
		}

		/// <summary>
		/// Removes the selected item and reinserts it one slot higher, so index 2 becomes 1.
		/// Reselecting it fires lbAllow_SelectedIndexChanged, which re-evaluates the button states.
		/// The button is disabled while the first item is selected.
		/// </summary>
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			object item;
			int pos;

			item = lbAllow.SelectedItem;
			if (item != null)
			{
				pos = lbAllow.SelectedIndex;
				lbAllow.Items.RemoveAt(pos);
				pos-- ;
				lbAllow.Items.Insert(pos,item);
				lbAllow.SetSelected(pos,true);
				OnChanged(this,e);
			}
		}

		/// <summary>
		/// Mirror of btnUp_Click, one slot lower; the button is disabled while the last item is
		/// selected.
		/// </summary>
		private void btnDown_Click(object sender, System.EventArgs e)
		{
			object item;
			int pos;

			item = lbAllow.SelectedItem;
			if (item != null)
			{
				pos = lbAllow.SelectedIndex;
				lbAllow.Items.RemoveAt(pos);
				pos++ ;
				lbAllow.Items.Insert(pos,item);
				lbAllow.SetSelected(pos,true);
				OnChanged(this,e);
			}
		}

		/// <summary>
		/// Up is disabled at the top and Down at the bottom; Down also stays disabled when the list
		/// has a single item. Any selection here makes the unallow button usable.
		/// </summary>
		private void lbAllow_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int pos;

			pos = lbAllow.SelectedIndex;
			if (pos == 0)
			{
				btnUp.Enabled = false;
				btnDown.Enabled = lbAllow.Items.Count > 1;
			}
			else if (lbAllow.Items.Count-1 == pos)
			{
				btnDown.Enabled = false;
				if (!btnUp.Enabled)
				{
					btnUp.Enabled = true;
				}
			}
			else
			{
				if (!btnDown.Enabled)
				{
					btnDown.Enabled = true;
				}
				if (!btnUp.Enabled)
				{
					btnUp.Enabled = true;
				}
			}
			if (!btnUnallow.Enabled)
			{
				btnUnallow.Enabled = true;
			}
		}

		private void lbUnallow_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!btnAllow.Enabled)
			{
				btnAllow.Enabled = true;
			}
		}

		/// <summary>
		/// Inserting at Count appends, so a newly allowed name goes to the end of the order.
		/// </summary>
		private void btnAllow_Click(object sender, System.EventArgs e)
		{
			object item;

			item = lbUnallow.SelectedItem;
			if (item != null)
			{
				lbUnallow.Items.Remove(item);
				lbAllow.Items.Insert(lbAllow.Items.Count,item);
				OnChanged(this,e);
			}
			// The button is turned off once there is nothing left to allow.
			if (lbUnallow.Items.Count == 0)
			{
				btnAllow.Enabled = false;
			}
		}

		private void btnUnallow_Click(object sender, System.EventArgs e)
		{
			object item;

			item = lbAllow.SelectedItem;
			if (item != null)
			{
				lbAllow.Items.Remove(item);
				lbUnallow.Items.Insert(lbUnallow.Items.Count,item);
				OnChanged(this,e);
			}
			if (lbAllow.Items.Count == 0)
			{
				btnUnallow.Enabled = false;
			}
			// After a move the reorder buttons stay off until a new selection in the allowed list
			// turns them back on.
			btnDown.Enabled = false;
			btnUp.Enabled = false;
		}

		/// <summary>
		/// Each name maps to one distinct bit (1, 2, 4, 8); unknown names give 0.
		/// </summary>
		private int ConvertNameToCode(string name)
		{
			if ("INPROC" == name)
			{
				return (0x00000001);
			}
			else if ("LOCAL" == name)
			{
				return (0x00000002);
			}
			else if ("TCP" == name)
			{
				return (0x00000004);
			}
			else if ("UDP" == name)
			{
				return (0x00000008);
			}
			else
			{
				return (0);
			}
		}

		/// <summary>
		/// Only exact single-bit values match, so a combined value such as 3 yields "".
		/// </summary>
		private string ConvertCodeToName(int code)
		{
			if (0x00000001 == code)
			{
				return "INPROC";
			}
			else if (0x00000002 == code)
			{
				return "LOCAL";
			}
			else if (0x00000004 == code)
			{
				return "TCP";
			}
			else if (0x00000008 == code)
			{
				return "UDP";
			}
			else
			{
				return ("");
			}
		}

		/// <summary>
		/// Raises the event with this control as sender and passes the incoming EventArgs through
		/// unchanged.
		/// </summary>
		private void OnChanged(object sender, EventArgs e)
		{
			if (configChanged != null)
			{
				configChanged(this,e);
			}
		}
	}
}
