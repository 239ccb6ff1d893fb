/*
 * A Windows Forms user control edits a network transport choice stored as a string in the
 * XML-serializable NetworkConfiguration. A combo box lists TCP and UDP by enum name, and a
 * Multicast checkbox stands for a third value that has no row of its own. LoadConfiguration and
 * SaveConfiguration convert between the stored string and the two controls. Either control
 * changing raises ConfigChanged.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using garvito.ru.MMSS;
using ConfiguratorInterface;

namespace NETWORK_CONF
{
	public class NetworkConfiguration
	{
		/// <summary>
		/// The initializer gives TCP to new objects and to deserialized ones lacking this element.
		/// </summary>
		[XmlElement( "transport" )]
		public string transport = ENetworkTransport.ETCP.ToString();
	}

	public class NetworkControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components = null;
		private Panel panel1;
		private ComboBox cTransport;
		private CheckBox cMulticast;

		private event ConfigChangedEventHandler m_ConfigChangedEvent;
		public event ConfigChangedEventHandler ConfigChanged
		{
			add { m_ConfigChangedEvent += value; }
			remove { m_ConfigChangedEvent -= value; }
		}

		public NetworkControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			InitializeTransportComponent();
		}
		private void InitializeTransportComponent()
		{
			DataTable dtTransport = new DataTable();
			// Id holds the enum name that SelectedValue and the saved string use, while Name is
			// only display text.
			dtTransport.PrimaryKey = new DataColumn[] { dtTransport.Columns.Add( "Id", typeof( System.String ) ) };
			dtTransport.Columns.Add( "Name", typeof( System.String ) );
			dtTransport.Rows.Add( new object[] { ENetworkTransport.ETCP.ToString(), "TCP" } );
			dtTransport.Rows.Add( new object[] { ENetworkTransport.EUDP.ToString(), "UDP" } );

			cTransport.ValueMember = "Id";
			cTransport.DisplayMember = "Name";
			cTransport.DataSource = dtTransport;
			cTransport.SelectedValue = ENetworkTransport.ETCP.ToString();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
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
			this.panel1 = new System.Windows.Forms.Panel();
			this.cMulticast = new System.Windows.Forms.CheckBox();
			this.cTransport = new System.Windows.Forms.ComboBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add( this.cMulticast );
			this.panel1.Controls.Add( this.cTransport );
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point( 0, 0 );
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size( 375, 230 );
			this.panel1.TabIndex = 2;
			// 
			// cMulticast
			// 
			this.cMulticast.AutoSize = true;
			this.cMulticast.Location = new System.Drawing.Point( 156, 17 );
			this.cMulticast.Name = "cMulticast";
			this.cMulticast.Size = new System.Drawing.Size( 68, 17 );
			this.cMulticast.TabIndex = 3;
			this.cMulticast.Text = "Multicast";
			this.cMulticast.UseVisualStyleBackColor = true;
			this.cMulticast.CheckedChanged += new System.EventHandler( this.OnChanged );
			// 
			// cTransport
			// 
			this.cTransport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cTransport.FormattingEnabled = true;
			this.cTransport.Location = new System.Drawing.Point( 13, 13 );
			this.cTransport.Name = "cTransport";
			this.cTransport.Size = new System.Drawing.Size( 137, 21 );
			this.cTransport.TabIndex = 2;
			this.cTransport.SelectedValueChanged += new System.EventHandler( this.cTransport_SelectedValueChanged );
			// 
			// NetworkControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.panel1 );
			this.Name = "NetworkControl";
			this.Size = new System.Drawing.Size( 375, 230 );
			this.panel1.ResumeLayout( false );
			this.panel1.PerformLayout();
			this.ResumeLayout( false );

		}
		#endregion

		public void ResetConfiguration()
		{
			cTransport.SelectedValue = ENetworkTransport.ETCP.ToString();
			cMulticast.Checked = false;
		}

		public void LoadConfiguration( NetworkConfiguration config )
		{
			// Multicast has no list row, so for example EMULTICAST loads as UDP with the box
			// checked.
			if ( config.transport == ENetworkTransport.EMULTICAST.ToString() )
			{
				cTransport.SelectedValue = ENetworkTransport.EUDP.ToString();
				cMulticast.Checked = true;
			}
			else
			{
				cTransport.SelectedValue = config.transport;
				cMulticast.Checked = false;
			}
		}

		public void SaveConfiguration( NetworkConfiguration config )
		{
			// The checkbox overrides the combo value, reversing LoadConfiguration's mapping.
			if ( cMulticast.Checked )
			{
				config.transport = ENetworkTransport.EMULTICAST.ToString();
			}
			else
			{
				config.transport = (string)cTransport.SelectedValue;
			}
		}

		private void cTransport_SelectedValueChanged( object sender, EventArgs e )
		{
			// A null selection is ignored and raises no event.
			if ( cTransport.SelectedValue != null )
			{
				// Clearing the box before disabling it stops SaveConfiguration writing multicast
				// while TCP is shown; that uncheck also fires OnChanged, so ConfigChanged can be
				// raised twice.
				if ( ENetworkTransport.ETCP.ToString() == cTransport.SelectedValue.ToString() )
				{
					cMulticast.Checked = false;
				}
				cMulticast.Enabled = ENetworkTransport.ETCP.ToString() != cTransport.SelectedValue.ToString();

				// Notify that configuration has changed
				if ( m_ConfigChangedEvent != null )
				{
					m_ConfigChangedEvent( this, new ConfigChangedEventArgs( true ) );
				}
			}
		}

		private void OnChanged( object sender, EventArgs e )
		{
			if ( m_ConfigChangedEvent != null )
			{
				m_ConfigChangedEvent( this, new ConfigChangedEventArgs( true ) );
			}
		}
	}
}
