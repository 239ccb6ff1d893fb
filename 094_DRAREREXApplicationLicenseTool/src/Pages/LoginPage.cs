/*
 * A wizard page that collects a host, user name and password, plus an optional cluster node, for
 * the license tool. SetHostNames merges incoming ConnectionNode lists into the host combo while
 * keeping the user's selection and caret. The ">>" button raises DiscoveryCluster, and the caller
 * is expected to set IsSearching and later pass results to SetClusterNodes. Editing the host text
 * discards any discovered nodes. HostNode then resolves the final choice from the two stored
 * collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.AnimatedImage;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Application.LicenseTool.Pages
{
	public class LoginPage : BasePage
	{
		/// <summary>
		/// Drives the wait animation frame by frame; it is enabled only while IsSearching is true.
		/// </summary>
		private Timer _searchTimer;
		/// <summary>
		/// Last collection passed to SetHostNames; HostNode searches it by HostName, and it is null
		/// until the first call.
		/// </summary>
		private IEnumerable<ConnectionNode> _hostCollections;
		/// <summary>
		/// Last collection passed to SetClusterNodes; HostNode consults it only while the cluster
		/// combo is visible.
		/// </summary>
		private IEnumerable<ConnectionNode> _clusterNodeCollections;

		public LoginPage()
		{
			InitializeComponent();
			setupControls();
		}

		/// <summary>
		/// Subscribers are attached straight to the button's Click, so the sender they receive is
		/// the button, not the page.
		/// </summary>
		public event EventHandler DiscoveryCluster
		{
			add => _buttonDiscoveryCluster.Click += value;
			remove => _buttonDiscoveryCluster.Click -= value;
		}

		private void setupControls()
		{
			_animatedWaitImage.SkinId = "{48f082af-6228-4dfa-957b-be8e68f10198}";
			_animatedWaitImage.ApplySkin();

			_comboClusterNodes.Font = FontFactory.MakeShortSpaceFont(12f);
			_buttonDiscoveryCluster.Font = FontFactory.MakeShortSpaceFont(14.11765f, FontStyle.Regular,
				GraphicsUnit.Pixel);

			_hosts.Font = FontFactory.MakeShortSpaceFont(12f);
			_login.Font = FontFactory.MakeShortSpaceFont(12f);
			_password.Font = FontFactory.MakeShortSpaceFont(12f);
			_hostLabel.Font = FontFactory.MakeShortSpaceFont(12f);
			_loginLabel.Font = FontFactory.MakeShortSpaceFont(12f);
			_passwordLabel.Font = FontFactory.MakeShortSpaceFont(12f);

			// Moves every child control vertically by the OEM offset, with WhereDefaultValue(0)
			// supplying the fallback amount.
			foreach (Control control in Controls)
			{
				control.Location = new Point(control.Location.X,
					control.Location.Y + OemLicenseWizard.LoginPageNegativeOffsent.WhereDefaultValue(0));
			}

			Header = StringResources.LicenseTool_LoginPageHeader;
			HeaderDescription = StringResources.LicenseTool_LoginPageDescription;

			_hostLabel.Text = StringResources.LicenseTool_HostLabel;
			_loginLabel.Text = StringResources.LicenseTool_UserNameLabel;
			_passwordLabel.Text = StringResources.LicenseTool_PasswordLabel;

			_password.KeyDown += password_KeyDown;
			_hosts.TextChanged += hosts_TextChanged;
			// Only typed letters are uppercased, so "srv" typed becomes "SRV"; text set in code or
			// pasted is left as is.
			_hosts.KeyPress += (s, e) =>
			{
				if (char.IsLetter(e.KeyChar))
				{
					e.KeyChar = char.ToUpper(e.KeyChar);
				}
			};

			// A 50 ms interval gives at most about 20 animation steps per second.
			_searchTimer = new Timer { Interval = 50 };
			_searchTimer.Tick += searchTimer_Tick;
		}

		/// <summary>
		/// Apply style.
		/// </summary>
		/// <param name="style">Style to apply.</param>
		public void ApplyStyle(LicenseWizardViewStyle style)
		{
			_hostLabel.ForeColor = _loginLabel.ForeColor = _passwordLabel.ForeColor = style.ForeColor;
			_hosts.FlatStyle = _comboClusterNodes.FlatStyle = style.ComboBoxFlatStyle;
		}

		/// <summary>
		/// Sets collection of host in combobox.
		/// </summary>
		/// <param name="hosts">Host collection.</param>
		public void SetHostNames(IEnumerable<ConnectionNode> hosts)
		{
			// Returns early once the combo is disposed, so no DataSource is assigned to a dead
			// control.
			if (_hosts.IsDisposed)
				return;

			_hostCollections = hosts;
			int selectionStart = _hosts.SelectionStart;
			int selectionLength = _hosts.SelectionLength;

			var itemsFromConnectionNode = hosts
				.OrderBy(o => o.HostName)
				.Select(o => new ComboBoxItem(o.HostName, o))
				.ToList();

			var itemsFromComboBox = _hosts.Items.OfType<ComboBoxItem>().ToArray();
			// The hosts sequence is enumerated several times here and below, so it must be
			// re-enumerable.
			var newItems = new List<ComboBoxItem>(hosts.Count());
			// Join keeps the old combo order but swaps in the fresh item for each display text
			// still present: with old [B, A] and new [A, C], this yields only the new A.
			newItems.AddRange(itemsFromComboBox.Join(
				itemsFromConnectionNode,
				oldItem => oldItem.ToString(),
				newItem => newItem.ToString(),
				(oldItem, newItem) => newItem));
			// Appends whichever new items Except does not find among the old combo items.
			newItems.AddRange(itemsFromConnectionNode.Except(itemsFromComboBox));

			// The entry for this machine is matched case-insensitively and moved to the top of the
			// list.
			var localHost = hosts.FirstOrDefault(o => o.HostName.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase));
			if (localHost != null)
			{
				newItems.RemoveAll(o => o.ToString() == localHost.HostName);
				newItems.Insert(0, new ComboBoxItem(localHost.HostName, localHost));
			}

			// The first call finds no list DataSource; later calls stop here when the node
			// collections are equal, which leaves the combo and its selection untouched.
			var currentItems = _hosts.DataSource as List<ComboBoxItem>;
			if (currentItems != null)
			{
				if (ConnectionNode.EqualsCollection(currentItems.Select(item => (ConnectionNode)item.Value),
					newItems.Select(item => (ConnectionNode)item.Value)))
					return;
			}

			_hosts.BeginUpdate();

			try
			{
				var selectedItem = _hosts.SelectedItem as ComboBoxItem;
				// Remembers the selected item's text or, with nothing selected, whatever the user
				// typed.
				var lastHost = selectedItem?.ToString() ?? _hosts.Text;

				// Assigning DataSource resets the selection, so the item and then the text are
				// restored in that order.
				_hosts.DataSource = newItems;
				_hosts.SelectedItem = selectedItem;
				_hosts.Text = lastHost;

				// first time, try to reset connection from config.
				if (!_hosts.Focused)
				{
					// Each null-conditional step makes a missing storage, auto-logon entry or node
					// map yield null instead of failing.
					var hostNode = DependencyInjector.ServiceLocator.GetInstance<IConfigurationStorage>()?.AutoLogon
						?.ConnectionNodes?[lastHost];
					var itemFromComboBoxItem = 
						newItems.FirstOrDefault(o => string.Equals(o.ToString(), lastHost, StringComparison.InvariantCultureIgnoreCase));
					var itemFromUrl = hostNode != null
						? newItems.FirstOrDefault(o => o.Value is ConnectionNode node
							&& node.AnyEndpointMatch(hostNode.Url))
						: null;

					// A display-text match takes priority over one found by endpoint URL.
					if (itemFromComboBoxItem != null || itemFromUrl != null)
					{
						var finalItem = itemFromComboBoxItem ?? itemFromUrl;
						_hosts.SelectedItem = finalItem;
						_hosts.Text = finalItem.ToString();
					}
				}
			}
			finally
			{
				_hosts.EndUpdate();
				// Restores the caret captured before the update, since rebinding moves it.
				_hosts.SelectionStart = selectionStart;
				_hosts.SelectionLength = selectionLength;
			}
		}

		/// <summary>
		/// Sets collection of cluster nodes in combobox.
		/// </summary>
		/// <param name="hostCollections">Host collection.</param>
		/// <param name="selectedNode">Selected node.</param>
		public void SetClusterNodes(IEnumerable<ConnectionNode> hostCollections, string selectedNode)
		{
			// Discovery is finished, so the wait animation and its timer stop.
			IsSearching = false;
			_clusterNodeCollections = hostCollections;
			_comboClusterNodes.Items.Clear();
			_comboClusterNodes.Items.AddRange(hostCollections.Select(o => o.ClusterNodeName).OrderBy(o => o).ToArray());

			ConnectionNode host = null;
			// An empty name skips the lookup, and the first item is chosen below instead.
			if (selectedNode != string.Empty)
			{
				host = hostCollections.FirstOrDefault(o => string.Equals(o.ClusterNodeName, selectedNode, StringComparison.OrdinalIgnoreCase));
			}

			if (host != null)
			{
				_comboClusterNodes.SelectedItem = host.ClusterNodeName;
			}
			else if (hostCollections.Any())
			{
				// Items were sorted, so the fallback is the alphabetically first cluster node
				// name.
				_comboClusterNodes.SelectedIndex = 0;
			}

			// With no nodes, the combo stays hidden and HostNode falls back to the host list.
			_comboClusterNodes.Visible = _comboClusterNodes.Items.Count > 0;
		}

		/// <summary>
		/// Gets host entry.
		/// </summary>
		/// <value>Selected host entry.</value>
		public ConnectionNode HostNode
		{
			get
			{
				// A visible cluster combo with text "N2" returns the node whose ClusterNodeName is
				// exactly "N2"; otherwise, or with no match, the result is the host whose HostName
				// equals the host text exactly, or null.
				return (!_comboClusterNodes.Visible ? null :
					_clusterNodeCollections?.FirstOrDefault(o => o.ClusterNodeName == ClusterNodeName))
					 ?? _hostCollections?.FirstOrDefault(o => o.HostName == HostName);
			}
		}

		/// <summary>
		/// Gets or sets host name.
		/// </summary>
		public string HostName
		{
			set { _hosts.Text = value; }
			get { return _hosts.Text; }
		}


		/// <summary>
		/// Gets or sets user name.
		/// </summary>
		public string UserName
		{
			set { _login.Text = value; }
			get { return _login.Text; }
		}

		/// <summary>
		/// Gets or sets password.
		/// </summary>
		public string Password
		{
			set { _password.Text = value; }
			get { return _password.Text; }
		}

		/// <summary>
		/// Sets host discovery process.
		/// </summary>
		public bool IsSearching
		{
			set
			{
				// Setting false does not show the cluster combo again; SetClusterNodes decides its
				// visibility.
				_animatedWaitImage.Visible = value;
				_searchTimer.Enabled = value;

				if (value)
				{
					_comboClusterNodes.Visible = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets cluster node name.
		/// </summary>
		public string ClusterNodeName
		{
			set { _comboClusterNodes.Text = value; }
			get { return _comboClusterNodes.Text; }
		}

		private void hosts_TextChanged(object sender, EventArgs e)
		{
			// Changing the host makes earlier discovery results stale, and the discovery button
			// appears only while host text is non-empty.
			_comboClusterNodes.Items.Clear();
			_comboClusterNodes.Visible = false;
			_buttonDiscoveryCluster.Visible = (_hosts.Text.Length > 0);
		}

		private void password_KeyDown(object sender, KeyEventArgs e)
		{
			// Pressing Enter in the password box advances the wizard through the base page's
			// next-page request.
			if (e.KeyCode == Keys.Return)
				OnNextPageRequested();
		}

		private void searchTimer_Tick(object sender, EventArgs e)
		{
			_animatedWaitImage.ProcessAnimation();
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;
		private DRAREREX.Framework.UI.WinFormControls.CustomAutoCompleteComboBox.EasyCompletionComboBox _hosts;
		private DRAREREX.Framework.UI.WinFormControls.CustomAutoCompleteComboBox.EasyCompletionComboBox _comboClusterNodes;
		private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _buttonDiscoveryCluster;
		private System.Windows.Forms.TextBox _login;
		private DRAREREX.Framework.UI.WinFormControls.TextBox.SmartTextBox _password;
		private DRAREREX.Framework.UI.WinFormControls.AnimatedImage.AnimatedImageBox _animatedWaitImage;
		private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _hostLabel;
		private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _loginLabel;
		private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _passwordLabel;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				// The labels were created with this container, so disposing it releases them.
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Controls use absolute pixel positions with AutoScaleMode None; the cluster combo and the
		/// wait image share x = 514, and both start hidden.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			_hosts = new DRAREREX.Framework.UI.WinFormControls.CustomAutoCompleteComboBox.EasyCompletionComboBox();
			_buttonDiscoveryCluster = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
			_comboClusterNodes = new DRAREREX.Framework.UI.WinFormControls.CustomAutoCompleteComboBox.EasyCompletionComboBox();
			_login = new System.Windows.Forms.TextBox();
			_password = new DRAREREX.Framework.UI.WinFormControls.TextBox.SmartTextBox();
			_hostLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
			_loginLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
			_passwordLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
			_animatedWaitImage = new DRAREREX.Framework.UI.WinFormControls.AnimatedImage.AnimatedImageBox();
			this.SuspendLayout();
			// 
			// _hosts
			// 
			this._hosts.FormattingEnabled = true;
			this._hosts.Location = new System.Drawing.Point(232, 50);
			this._hosts.Name = "_hosts";
			this._hosts.Size = new System.Drawing.Size(239, 24);
			this._hosts.TabIndex = 0;
			// 
			// _buttonDiscoveryCluster
			// 
			this._buttonDiscoveryCluster.Location = new System.Drawing.Point(475, 49);
			this._buttonDiscoveryCluster.Name = "_buttonDiscoveryCluster";
			this._buttonDiscoveryCluster.Size = new System.Drawing.Size(35, 23);
			this._buttonDiscoveryCluster.TabIndex = 5;
			this._buttonDiscoveryCluster.Text = ">>";
			this._buttonDiscoveryCluster.UseVisualStyleBackColor = true;
			this._buttonDiscoveryCluster.Visible = false;
			// 
			// _comboClusterNodes
			// 
			this._comboClusterNodes.FormattingEnabled = true;
			this._comboClusterNodes.Location = new System.Drawing.Point(514, 50);
			this._comboClusterNodes.Name = "_comboClusterNodes";
			this._comboClusterNodes.Size = new System.Drawing.Size(100, 24);
			this._comboClusterNodes.TabIndex = 4;
			this._comboClusterNodes.Visible = false;
			// 
			// _login
			// 
			this._login.Location = new System.Drawing.Point(232, 93);
			this._login.Name = "_login";
			this._login.Size = new System.Drawing.Size(239, 22);
			this._login.TabIndex = 1;
			// 
			// _password
			// 
			this._password.Location = new System.Drawing.Point(232, 136);
			this._password.Name = "_password";
			this._password.ShowLettersButtonVisible = true;
			this._password.Size = new System.Drawing.Size(239, 22);
			this._password.TabIndex = 2;
			this._password.IsPasswordMode = true;
			// 
			// _hostLabel
			// 
			this._hostLabel.ColorFrom = System.Drawing.SystemColors.Control;
			this._hostLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._hostLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this._hostLabel.Location = new System.Drawing.Point(44, 48);
			this._hostLabel.ManualColoring = false;
			this._hostLabel.MirrorText = false;
			this._hostLabel.Name = "_hostLabel";
			this._hostLabel.SingleLineText = false;
			this._hostLabel.Size = new System.Drawing.Size(180, 23);
			this._hostLabel.TabIndex = 3;
			this._hostLabel.Text = "Host";
			this._hostLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this._hostLabel.VerticalText = false;
			// 
			// _loginLabel
			// 
			this._loginLabel.ColorFrom = System.Drawing.SystemColors.Control;
			this._loginLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._loginLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this._loginLabel.Location = new System.Drawing.Point(44, 92);
			this._loginLabel.ManualColoring = false;
			this._loginLabel.MirrorText = false;
			this._loginLabel.Name = "_loginLabel";
			this._loginLabel.SingleLineText = false;
			this._loginLabel.Size = new System.Drawing.Size(180, 21);
			this._loginLabel.TabIndex = 4;
			this._loginLabel.Text = "Login";
			this._loginLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this._loginLabel.VerticalText = false;
			// 
			// _passwordLabel
			// 
			this._passwordLabel.ColorFrom = System.Drawing.SystemColors.Control;
			this._passwordLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._passwordLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this._passwordLabel.Location = new System.Drawing.Point(44, 135);
			this._passwordLabel.ManualColoring = false;
			this._passwordLabel.MirrorText = false;
			this._passwordLabel.Name = "_passwordLabel";
			this._passwordLabel.SingleLineText = false;
			this._passwordLabel.Size = new System.Drawing.Size(180, 20);
			this._passwordLabel.TabIndex = 5;
			this._passwordLabel.Text = "Password";
			this._passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this._passwordLabel.VerticalText = false;
			// 
			// _animatedWaitImage
			// 
			this._animatedWaitImage.BackColor = System.Drawing.Color.Transparent;
			this._animatedWaitImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this._animatedWaitImage.FolderName = null;
			this._animatedWaitImage.Location = new System.Drawing.Point(514, 46);
			this._animatedWaitImage.Margin = new System.Windows.Forms.Padding(1);
			this._animatedWaitImage.Name = "_animatedWaitImage";
			this._animatedWaitImage.Size = new System.Drawing.Size(50, 50);
			this._animatedWaitImage.Stop = false;
			this._animatedWaitImage.TabIndex = 6;
			this._animatedWaitImage.Visible = false;
			// 
			// LoginPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this._passwordLabel);
			this.Controls.Add(this._loginLabel);
			this.Controls.Add(this._hostLabel);
			this.Controls.Add(this._password);
			this.Controls.Add(this._login);
			this.Controls.Add(this._hosts);
			this.Controls.Add(this._comboClusterNodes);
			this.Controls.Add(this._buttonDiscoveryCluster);
			this.Controls.Add(this._animatedWaitImage);
			this.Name = "LoginPage";
			this.Size = new System.Drawing.Size(623, 213);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
