/*
 * Places a search strip (text box, previous and next buttons, result label) docked above a
 * multi-select ObjectiveTreeView. It does no matching itself: typing raises SearchStringChanged,
 * and Enter or the buttons raise SelectNextNodeRequest or SelectPreviousNodeRequest for an outside
 * handler. That handler reports back through SetResultInformation and marks matches through
 * SetTaggedNodes. When empty and unfocused, the text box shows a gray italic placeholder, which
 * SearchString reads as empty. A one-shot flag keeps the placeholder being set or cleared from
 * raising SearchStringChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView.SearchPanel;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    public class ObjectiveTreeViewWithSearch<T> : UserControl, ISearchPanel, IObjectiveTreeViewWithSearch where T : class
    {
        /// <summary>
        /// Italic copy of the text box font, used while the placeholder is shown.
        /// </summary>
        private Font _defaultFont;
        /// <summary>
        /// Regular copy of the text box font, used while the user is typing.
        /// </summary>
        private Font _inputFont;
        /// <summary>
        /// Set just before the code changes the text itself; the next TextChanged clears it and is
        /// swallowed instead of raising SearchStringChanged.
        /// </summary>
        private bool _ignoreSearchStringChangedEventRise;
        /// <summary>
        /// Paints the tagged nodes on TreeView using the current search string; released in
        /// Dispose.
        /// </summary>
        private readonly TaggedNodeDrawer _taggedNodeDrawer;
        private Panel _searchPanel;
        private System.Windows.Forms.Button _buttonPreviousResult;
        private System.Windows.Forms.Button _buttonNextResult;
        private System.Windows.Forms.TextBox _textBoxSearchString;
        private Label _resultsLabel;
        private TableLayoutPanel _tableLayoutPanel;

        public event TreeViewEventHandler TreeViewAfterSelect
        {
            add => TreeView.AfterSelect += value;
            remove => TreeView.AfterSelect -= value;
        }

        public ObjectiveTreeView<T> TreeView { get; private set; }

        public ObjectiveTreeViewWithSearch()
        {
            TreeView = new ObjectiveTreeView<T>() {Dock = DockStyle.Fill};
            TreeView.MultiSelect = true;
            TreeView.KeyPress += handleKeyPress;

            _taggedNodeDrawer = new TaggedNodeDrawer(TreeView);

            // TreeView is added before the Top-docked search panel, so WinForms docks the panel
            // first and the Fill tree takes only the space left below it.
            Controls.Add(TreeView);
            InitializeComponent();
            // Both fonts are built after InitializeComponent because the text box does not exist
            // before that call.
            _defaultFont =
                new Font(_textBoxSearchString.Font, FontStyle.Italic);
            _inputFont =
                new Font(_textBoxSearchString.Font, FontStyle.Regular);
        }

        #region ISearchPanel members

        public event EventHandler SelectNextNodeRequest;
        public event EventHandler SelectPreviousNodeRequest;
        /// <summary>
        /// The accessors keep no handlers, so subscribing has no effect and this event is never
        /// raised.
        /// </summary>
        public event EventHandler SelectFirstNodeRequest
        {
            add { }
            remove { }
        }
        public event EventHandler SearchStringChanged;

        public bool TreeViewEnabled
        {
            get { return TreeView.Enabled; }
            set { TreeView.Enabled = value; }
        }

        public Image NextResultButtonImage
        {
            get { return _buttonNextResult.Image; }
            set { _buttonNextResult.Image = value; }
        }

        public Image PreviousResultButtonImage
        {
            get { return _buttonPreviousResult.Image; }
            set { _buttonPreviousResult.Image = value; }
        }

        public string SearchString
        {
            // Any text equal to the placeholder, even if typed by the user, reads as an empty
            // search.
            get { return _textBoxSearchString.Text == StringResources.ObjectiveTreeViewWithSearch_DefaultSearchString ? string.Empty : _textBoxSearchString.Text; }
        }

        public bool IsInputPanelInFocus { get { return _textBoxSearchString.Focused; } }

        public void SetResultInformation(string result)
        {
            _resultsLabel.Text = result;
        }

        public IEnumerable<TreeNode> Nodes { get { return TreeView.Nodes.Cast<TreeNode>(); } }
        public TreeNode GetNodeBy(object containsObject)
        {
            // Yields null when no node holds the object.
            return TreeView.GetNodesBy(containsObject).FirstOrDefault();
        }

        public void SetTaggedNodes(IEnumerable<TreeNode> nodes)
        {
            // The drawer gets the nodes first, then the current search string to mark within them.
            _taggedNodeDrawer.SetNodes(nodes);
            _taggedNodeDrawer.SetTaggedString(SearchString);
        }

        public TreeNode SelectTreeNode
        {
            get { return TreeView.SelectedNode; }
            set { TreeView.SelectedNode = value; }
        }

        public void ClearSelectedNodes()
        {
            TreeView.ClearSelectedNodes();
        }


        public void SetDefault()
        {
            setDefaultTextBoxValue();
        }

        public void FocusTreeView()
        {
            TreeView.Focus();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            _taggedNodeDrawer.Dispose();
            base.Dispose(disposing);
        }

        private void textBoxSearchString_TextChanged(object sender, EventArgs e)
        {
            // Swallow exactly one change event, the one caused by the code's own text assignment.
            if (_ignoreSearchStringChangedEventRise)
            {
                _ignoreSearchStringChangedEventRise = false;
                return;
            }
            onSearchStringChanged();
        }

        private void onSearchStringChanged()
        {
            SearchStringChanged?.Invoke(this, EventArgs.Empty);
        }

        private void onSelectPreviousNodeRequest()
        {
            SelectPreviousNodeRequest?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shared by the tree and the text box, so Enter in either requests the next result;
        /// marking it handled stops further default handling of the key.
        /// </summary>
        private void handleKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                onSelectNextNodeRequest();
            }
        }
        private void onSelectNextNodeRequest()
        {
            SelectNextNodeRequest?.Invoke(this, EventArgs.Empty);
        }

        private void buttonNextResult_Click(object sender, EventArgs e)
        {
            onSelectNextNodeRequest();
        }

        private void buttonPreviousResult_Click(object sender, EventArgs e)
        {
            onSelectPreviousNodeRequest();
        }

        private void textBoxSearchString_LostFocus(object sender, EventArgs e)
        {
            // Leaving an empty box brings the placeholder back without raising
            // SearchStringChanged.
            if (_textBoxSearchString.Text.Length == 0)
            {
                setDefaultTextBoxValue();
            }
        }

        private void textBoxSearchString_GotFocus(object sender, EventArgs e)
        {
            // Only the placeholder is cleared on entry, so real search text is kept when focus
            // returns.
            if (_textBoxSearchString.Text == StringResources.ObjectiveTreeViewWithSearch_DefaultSearchString)
            {
                // The flag must be set before Text changes, because the assignment raises
                // TextChanged at once.
                _ignoreSearchStringChangedEventRise = true;
                _textBoxSearchString.Text = string.Empty;
                _textBoxSearchString.Font = _inputFont;
                _textBoxSearchString.ForeColor = Color.Black;
            }
        }

        private void setDefaultTextBoxValue()
        {
            // Set first so the TextChanged raised by the next line is swallowed.
            _ignoreSearchStringChangedEventRise = true;
            _textBoxSearchString.Text = StringResources.ObjectiveTreeViewWithSearch_DefaultSearchString;
            _textBoxSearchString.Font = _defaultFont;
            _textBoxSearchString.ForeColor = Color.Gray;

        }

        #region Windows form design

        /// <summary>
        /// Lays out four columns: the text box fills the rest, previous and next buttons get 24 px
        /// each, and the result label sizes itself.
        /// </summary>
        private void InitializeComponent()
        {
            this._searchPanel = new System.Windows.Forms.Panel();
            this._tableLayoutPanel = new NonFlickerTableLayoutPanel();
            this._resultsLabel = new System.Windows.Forms.Label();
            this._textBoxSearchString = new System.Windows.Forms.TextBox();
            this._buttonNextResult = new System.Windows.Forms.Button();
            this._buttonPreviousResult = new System.Windows.Forms.Button();
            this._searchPanel.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _searchPanel
            // 
            this._searchPanel.Controls.Add(this._tableLayoutPanel);
            this._searchPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._searchPanel.Location = new System.Drawing.Point(0, 0);
            this._searchPanel.MinimumSize = new System.Drawing.Size(110, 28);
            this._searchPanel.Name = "_searchPanel";
            this._searchPanel.Size = new System.Drawing.Size(140, 31);
            this._searchPanel.TabIndex = 0;
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 4;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.Controls.Add(this._textBoxSearchString, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._buttonNextResult, 2, 0);
            this._tableLayoutPanel.Controls.Add(this._buttonPreviousResult, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._resultsLabel, 3, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 1;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(140, 28);
            this._tableLayoutPanel.TabIndex = 1;
            // 
            // _resultsLabel
            // 
            this._resultsLabel.AutoSize = true;
            this._resultsLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this._resultsLabel.Location = new System.Drawing.Point(86, 0);
            this._resultsLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._resultsLabel.Name = "_resultsLabel";
            this._resultsLabel.MinimumSize = new System.Drawing.Size(48, 28);
            this._resultsLabel.TabIndex = 3;
            this._resultsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _textBoxSearchString
            // 
            this._textBoxSearchString.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxSearchString.Location = new System.Drawing.Point(3, 3);
            this._textBoxSearchString.MinimumSize = new System.Drawing.Size(37, 20);
            this._textBoxSearchString.Name = "_textBoxSearchString";
            this._textBoxSearchString.Size = new System.Drawing.Size(37, 20);
            this._textBoxSearchString.TabIndex = 0;
            this._textBoxSearchString.TextChanged += new System.EventHandler(this.textBoxSearchString_TextChanged);
            this._textBoxSearchString.Enter += new System.EventHandler(this.textBoxSearchString_GotFocus);
            this._textBoxSearchString.Leave += new System.EventHandler(this.textBoxSearchString_LostFocus);
            this._textBoxSearchString.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.handleKeyPress);
            // 
            // _buttonNextResult
            // 
            this._buttonNextResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this._buttonNextResult.Location = new System.Drawing.Point(62, 3);
            this._buttonNextResult.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this._buttonNextResult.Name = "_buttonNextResult";
            this._buttonNextResult.Size = new System.Drawing.Size(21, 22);
            this._buttonNextResult.TabIndex = 1;
            this._buttonNextResult.UseVisualStyleBackColor = true;
            this._buttonNextResult.Click += new System.EventHandler(this.buttonNextResult_Click);
            // 
            // _buttonPreviousResult
            // 
            this._buttonPreviousResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this._buttonPreviousResult.Location = new System.Drawing.Point(41, 3);
            this._buttonPreviousResult.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this._buttonPreviousResult.Name = "_buttonPreviousResult";
            this._buttonPreviousResult.Size = new System.Drawing.Size(21, 22);
            this._buttonPreviousResult.TabIndex = 2;
            this._buttonPreviousResult.UseVisualStyleBackColor = true;
            this._buttonPreviousResult.Click += new System.EventHandler(this.buttonPreviousResult_Click);
            // 
            // ObjectiveTreeViewWithSearch
            // 
            this.Controls.Add(this._searchPanel);
            this.MinimumSize = new System.Drawing.Size(140, 372);
            this.Name = "ObjectiveTreeViewWithSearch";
            this.Size = new System.Drawing.Size(140, 372);
            this._searchPanel.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
