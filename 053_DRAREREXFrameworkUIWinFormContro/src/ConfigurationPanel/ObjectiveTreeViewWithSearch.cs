/*
 * Tree view with a search strip above it, made of a hint text box, previous and next buttons and a
 * results label. The control does no searching itself: typing raises SearchStringChanged, and the
 * buttons or Enter in the box or the tree raise next or previous requests. A listener working
 * through the public members searches and reports back with SetTaggedNodes, SetResultInformation,
 * SelectTreeNode and EnsureVisible. TaggedNodeDrawer draws the tagged nodes on the tree, given the
 * search text current when they were set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView.SearchPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
	public class ObjectiveTreeViewWithSearch : UserControl, ISearchPanel, IObjectiveTreeViewWithSearch
	{
		private readonly TaggedNodeDrawer _taggedNodeDrawer;

		private Panel _searchPanel;

		private ThemeableButton _buttonPreviousResult;

		private ThemeableButton _buttonNextResult;

		private TextBoxWithHintText _textBoxSearchString;

		private Label _resultsLabel;

		private TableLayoutPanel _tableLayoutPanel;

		/// <summary>
		/// The 8×8 icons sit inside the 20×20 navigation buttons.
		/// </summary>
		private readonly Size _navigationButtonIconSize = new Size(8, 8);

		private readonly Color _navigationButtonIconColor = OEM.OemUiTuning.HeaderTextColor;

		public event EventHandler SelectNextNodeRequest;

		public event EventHandler SelectPreviousNodeRequest;

		public event EventHandler SearchStringChanged;

		/// <summary>
		/// Handlers attach straight to the inner tree, so their sender is the tree, not this
		/// control.
		/// </summary>
		public event TreeViewEventHandler TreeViewAfterSelect
		{
			add
			{
				TreeView.AfterSelect += value;
			}
			remove
			{
				TreeView.AfterSelect -= value;
			}
		}

		public ObjectiveTreeView<IDisplayableObject> TreeView { get; }

		public bool TreeViewEnabled
		{
			get
			{
				return TreeView.Enabled;
			}
			set
			{
				TreeView.Enabled = value;
			}
		}

		public string SearchString => _textBoxSearchString.EditText;

		public void SetResultInformation(string result)
		{
			_resultsLabel.Text = result;
		}

		public IEnumerable<TreeNode> Nodes => TreeView.ObjectiveNodes;

		public TreeNode GetNodeBy(object containsObject)
		{
			// Returns the first node holding the object, or null when none does.
			return TreeView.GetNodesBy(containsObject).FirstOrDefault();
		}

		public void SetTaggedNodes(IList<TreeNode> nodes)
		{
			_taggedNodeDrawer.SetTaggedNodes(nodes, SearchString);
		}

		public TreeNode SelectTreeNode
		{
			get
			{
				return TreeView.SelectedNode;
			}
			set
			{
				TreeView.SelectedNode = value;
			}
		}

		public void ClearSelectedNodes()
		{
			TreeView.ClearSelectedNodes();
		}

		public void FocusTreeView()
		{
			TreeView.Focus();
		}

		public void EnsureVisible(TreeNode node)
		{
			TreeView.EnsureVisible(node);
		}

		public TreeNodeCollection GetNodes(TreeNode node)
		{
			return TreeNodeHelper.GetNodes(TreeView, node);
		}

		public ObjectiveTreeViewWithSearch()
		{
			TreeView = new ObjectiveTreeView<IDisplayableObject>
			{
				Dock = DockStyle.Fill,
				MultiSelect = true
			};
			TreeView.KeyPress += handleKeyPress;
			// Added before the search panel: WinForms docks the last-added control first, so the
			// top-docked search panel takes its strip and the fill-docked tree gets the rest.
			Controls.Add(TreeView);
			_taggedNodeDrawer = new TaggedNodeDrawer(TreeView);
			// Created here because InitializeComponent only configures and places them; both get
			// the same identifier string.
			_buttonNextResult = new ThemeableButton("{2F7E9AC3-66A5-47A3-A48A-CFDB56ED3B18}");
			_buttonPreviousResult = new ThemeableButton("{2F7E9AC3-66A5-47A3-A48A-CFDB56ED3B18}");
			InitializeComponent();
			// Set after InitializeComponent, which is where the text box is created.
			_textBoxSearchString.HintText = StringResources.ObjectiveTreeViewWithSearch_DefaultSearchString;
			loadIcons();
		}

		/// <summary>
		/// The drawer is disposed before base disposal releases the tree it draws on.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			_taggedNodeDrawer.Dispose();
			base.Dispose(disposing);
		}

		private void textBoxSearchString_TextChanged(object sender, EventArgs e)
		{
			onSearchStringChanged();
		}

		private void onSearchStringChanged()
		{
			CallHelper.Call(this, SearchStringChanged);
		}

		private void onSelectPreviousNodeRequest()
		{
			CallHelper.Call(this, SelectPreviousNodeRequest);
		}

		private void handleKeyPress(object sender, KeyPressEventArgs e)
		{
			// Shared by the tree and the text box: Enter in either asks for the next result, and
			// Handled stops the character from reaching the control.
			if (e.KeyChar == '\r')
			{
				e.Handled = true;
				onSelectNextNodeRequest();
			}
		}

		private void onSelectNextNodeRequest()
		{
			CallHelper.Call(this, SelectNextNodeRequest);
		}

		private void buttonNextResult_Click(object sender, EventArgs e)
		{
			onSelectNextNodeRequest();
		}

		private void buttonPreviousResult_Click(object sender, EventArgs e)
		{
			onSelectPreviousNodeRequest();
		}

		private void loadIcons()
		{
			IResourceManager instance = ServiceLocator.GetInstance<IResourceManager>();
			_buttonNextResult.Icon = instance.GetSvgResource(_navigationButtonIconSize, "Button.NextResultButtonImage", _navigationButtonIconColor, null, true).Bitmap;
			_buttonPreviousResult.Icon = instance.GetSvgResource(_navigationButtonIconSize, "Button.PrevResultButtonImage", _navigationButtonIconColor, null, true).Bitmap;
		}

		/// <summary>
		/// Four columns: the text box takes the remaining width, each button gets a fixed 24-pixel
		/// column and the label an automatic one; layout stays suspended until all settings are
		/// made.
		/// </summary>
		private void InitializeComponent()
		{
			_searchPanel = new System.Windows.Forms.Panel();
			_tableLayoutPanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel();
			_resultsLabel = new System.Windows.Forms.Label();
			_textBoxSearchString = new DRAREREX.Framework.UI.WinFormControls.TextBoxWithHintText();
			_searchPanel.SuspendLayout();
			_tableLayoutPanel.SuspendLayout();
			base.SuspendLayout();
			_searchPanel.Controls.Add(_tableLayoutPanel);
			_searchPanel.Dock = System.Windows.Forms.DockStyle.Top;
			_searchPanel.Location = new System.Drawing.Point(0, 0);
			_searchPanel.MinimumSize = new System.Drawing.Size(110, 24);
			_searchPanel.Name = "_searchPanel";
			_searchPanel.Size = new System.Drawing.Size(140, 24);
			_searchPanel.TabIndex = 0;
			_tableLayoutPanel.ColumnCount = 4;
			_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
			_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24f));
			_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24f));
			_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			_tableLayoutPanel.Controls.Add(_textBoxSearchString, 0, 0);
			_tableLayoutPanel.Controls.Add(_buttonPreviousResult, 1, 0);
			_tableLayoutPanel.Controls.Add(_buttonNextResult, 2, 0);
			_tableLayoutPanel.Controls.Add(_resultsLabel, 3, 0);
			_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			_tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			_tableLayoutPanel.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
			_tableLayoutPanel.Name = "_tableLayoutPanel";
			_tableLayoutPanel.RowCount = 1;
			_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			_tableLayoutPanel.Size = new System.Drawing.Size(140, 24);
			_tableLayoutPanel.TabIndex = 1;
			_resultsLabel.AutoSize = true;
			_resultsLabel.Dock = System.Windows.Forms.DockStyle.Left;
			_resultsLabel.Margin = new System.Windows.Forms.Padding(0);
			_resultsLabel.Name = "_resultsLabel";
			_resultsLabel.MinimumSize = new System.Drawing.Size(48, 22);
			_resultsLabel.TabIndex = 3;
			_resultsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			_textBoxSearchString.Dock = System.Windows.Forms.DockStyle.Fill;
			_textBoxSearchString.MinimumSize = new System.Drawing.Size(37, 20);
			_textBoxSearchString.Name = "_textBoxSearchString";
			_textBoxSearchString.Size = new System.Drawing.Size(37, 20);
			_textBoxSearchString.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			_textBoxSearchString.TabIndex = 0;
			_textBoxSearchString.TextChanged += new System.EventHandler(textBoxSearchString_TextChanged);
			_textBoxSearchString.KeyPress += new System.Windows.Forms.KeyPressEventHandler(handleKeyPress);
			_buttonNextResult.Dock = System.Windows.Forms.DockStyle.Left;
			_buttonNextResult.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
			_buttonNextResult.Name = "_buttonNextResult";
			_buttonNextResult.Size = new System.Drawing.Size(20, 20);
			_buttonNextResult.TabIndex = 1;
			_buttonNextResult.Click += new System.EventHandler(buttonNextResult_Click);
			_buttonPreviousResult.Dock = System.Windows.Forms.DockStyle.Right;
			_buttonPreviousResult.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
			_buttonPreviousResult.Name = "_buttonPreviousResult";
			_buttonPreviousResult.Size = new System.Drawing.Size(20, 20);
			_buttonPreviousResult.TabIndex = 2;
			_buttonPreviousResult.Click += new System.EventHandler(buttonPreviousResult_Click);
			Controls.Add(_searchPanel);
			base.MinimumSize = new System.Drawing.Size(140, 372);
			base.Name = "ObjectiveTreeViewWithSearch";
			base.Size = new System.Drawing.Size(140, 372);
			_searchPanel.ResumeLayout(false);
			_tableLayoutPanel.ResumeLayout(false);
			_tableLayoutPanel.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
