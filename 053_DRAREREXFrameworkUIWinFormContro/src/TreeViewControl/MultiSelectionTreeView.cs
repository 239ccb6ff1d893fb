/*
 * A WinForms tree view that lets the user select several nodes at once, keeping them in a
 * SelectedTreeNodeCollection alongside the native single selection. Select events are handed to a
 * key processor picked from the held modifier (Control, Shift or none), and that processor updates
 * the shared collection. Nodes are owner-drawn: selected ones get a filled rectangle and border,
 * and others get background, text and a press outline. Text sizes are cached per font. Window
 * messages drive node-removal events and, under Unix, a redraw request throttled to once per
 * second. A subclass turns left double-clicks into plain button presses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.Framework.Utility.Win32;

namespace DRAREREX.Framework.UI.WinFormControls.TreeViewControl
{
	public class MultiSelectionTreeView : TreeViewWithCustomScrollBar, IMultiSelectionTreeView
	{
		private const int WM_VSCROLL = 0x0115;
		private const int SB_THUMBTRACK = 5;
		/// <summary>
		/// Compared in WndProc with the low word of WM_VSCROLL's wParam; the value depends on the
		/// Unix check.
		/// </summary>
		private readonly int SB_ENDSCROLL = PortabilityUtils.IsRunUnderUnix ? 4 : 8;
		/// <summary>
		/// Sent in OnHandleCreated, on Windows only, with TVS_EX_DOUBLEBUFFER as both mask and
		/// value.
		/// </summary>
		private const int TVM_SETEXTENDEDSTYLE = 0x1100 + 44;
		private const int TVS_EX_DOUBLEBUFFER = 4;

		/// <summary>
		/// Occurs before the current selection is about to be cleared. <br />
		/// This is not only called when the users click on an empty area of the tree. <br />
		/// It is also called when the code sets <see cref="MultiSelectionTreeView.SelectedNode"/> to null.
		/// </summary>
		public event EventHandler BeforeSelectedNodeClear;

		/// <summary>
		/// Raised from WndProc when TVM_DELETEITEM arrives, before the base class handles the
		/// message, so the node can still be resolved from its handle.
		/// </summary>
		public event DataEventHandler<TreeNode> NodeRemoved;

		private bool _multiselect;
		/// <summary>
		/// Holds the multi-selection; base.SelectedNode still holds the one native selection.
		/// </summary>
		private SelectedTreeNodeCollection _selectedNodes;
		/// <summary>
		/// Replaced on key down, key up and focus gain; the Before/AfterSelect overrides call it.
		/// </summary>
		private IMultiSelectionTreeViewKeyProcessor _currentKeyProcessor;
		private IMultiSelectionTreeViewKeyProcessor _controlKeyProcessor;
		private IMultiSelectionTreeViewKeyProcessor _shiftKeyProcessor;
		private IMultiSelectionTreeViewKeyProcessor _defaultKeyProcessor;
		/// <summary>
		/// Set on focus loss and cleared on focus gain; while set, OnAfterSelect leaves the
		/// collection untouched.
		/// </summary>
		private bool _lostFocus;
		/// <summary>
		/// Created only under Unix; when it is null, WndProc and OnMouseWheel do not request
		/// redraws.
		/// </summary>
		private Subject<Unit>? _redrawRequired;
		/// <summary>
		/// Sizes keyed by node text only, so the Font setter replaces the whole cache.
		/// </summary>
		private Dictionary<string, Size> _measureTexts = new Dictionary<string, Size>();
		private Pen? _focusPenDot = null;
		private Pen? _focusPenSolid = null;
		/// <summary>
		/// Node under the cursor at mouse down; OnDrawNode outlines it while it is set.
		/// </summary>
		private TreeNode? _hoverNode = null;
		private SolidBrush? _backColorBrush = null;
		private IContainer components;
		private readonly Dictionary<Color, SolidBrush> _solidBrushes = new Dictionary<Color, SolidBrush>();

		public IMultiSelectionPolicy MultiSelectionPolicy { get; set; } = new SameParentMultiSelectionPolicy();

		/// <summary>
		/// Adds itself to the container when one is given, then creates components before setUp
		/// sets the defaults.
		/// </summary>
		public MultiSelectionTreeView(IContainer container)
		{
			if (container != null)
			{
				container.Add(this);
			}

			this.InitializeComponent();
			this.setUp();
		}

		public MultiSelectionTreeView()
			: this(null)
		{
		}

		/// <summary>
		/// Retrieve or create a DashStyle Dot focus pen
		/// </summary>
		/// <returns></returns>
		private Pen getfocusPenWithDotDashStyle()
		{
			return _focusPenDot ??= new Pen(Color.Black) { DashStyle = DashStyle.Dot };
		}

		/// <summary>
		/// Retrieve or create a DashStyle Solid focus pen
		/// </summary>
		/// <returns></returns>
		private Pen getfocusPenWithSolidDashStyle()
		{
			return _focusPenSolid ??= new Pen(Color.Black) { DashStyle = DashStyle.Solid };
		}

		/// <summary>
		/// Retrieve or create a Solid brush
		/// </summary>
		/// <param name="color">Color</param>
		/// <returns></returns>
		private SolidBrush getSolidBrush(Color color)
		{
			if (_solidBrushes.TryGetValue(color, out var brush))
			{
				return brush;
			}
			brush = new SolidBrush(color);

			_solidBrushes.Add(color, brush);

			return brush;
		}

		/// <summary>
		/// The setter swaps the cached brush that OnDrawNode uses to paint unselected node
		/// backgrounds.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				_backColorBrush?.Dispose();
				_backColorBrush = new SolidBrush(value);
			}
		}

		public override Font Font
		{
			get => base.Font;
			set
			{
				base.Font = value;
				_measureTexts = new Dictionary<string, Size>();
			}
		}

		/// <summary>
		/// setUp sets the field to true, matching the designer default.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool MultiSelect
		{
			get { return _multiselect; }
			set
			{
				if (_multiselect != value)
				{
					_multiselect = value;

					// When switching off, the collection's current node moves into the native
					// selection before the collection is emptied; when switching on, the
					// collection is seeded with the current node.
					if (!value)
					{
						base.SelectedNode = _selectedNodes.SelectedNode;
					}

					_selectedNodes.Clear();

					if ((value) && (this.SelectedNode != null))
					{
						_selectedNodes.Add(this.SelectedNode);
					}
				}
			}
		}

		public MultiSelectionTreeViewAction SelectAction
		{
			get
			{
				// Reports MultiSelect only when multi-select is on and the active processor
				// (Control or Shift) says it is a multi-selection action.
				if (_multiselect && _currentKeyProcessor.IsMultiSelectionAction)
				{
					return MultiSelectionTreeViewAction.MultiSelect;
				}
				return MultiSelectionTreeViewAction.Single;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable<TreeNode> SelectedNodes
		{
			get { return this._selectedNodes.Nodes; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new TreeViewDrawMode DrawMode { get => base.DrawMode; }

		public void SelectNode(TreeNode node, bool clearSelectedNodes = true)
		{
			// An already selected node returns early, so an existing multi-selection is kept.
			if (SelectedNode == node) return;

			if (MultiSelect & clearSelectedNodes)
			{
				ClearSelectedNodes();
			}

			SelectedNode = node;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new TreeNode? SelectedNode
		{
			get
			{
				// Falls back to the native selection when multi-select is off or nothing is
				// collected.
				if (!this.MultiSelect || _selectedNodes.IsEmpty)
				{
					return base.SelectedNode;
				}

				return _selectedNodes.SelectedNode;
			}
			set
			{
				if (!this.MultiSelect)
				{
					// Raises BeforeSelectedNodeClear for every null assignment, even when nothing
					// was selected.
					if (value == null)
					{
						onBeforeSelectedNodeClear();
					}
					if (base.SelectedNode != value)
					{
						base.SelectedNode = value;
					}
				}
				else
				{
					// The native assignment comes first and can run the key processors through
					// OnBeforeSelect/OnAfterSelect. The collection then clears on null, or adds
					// the node if it is absent and makes it current.
					base.SelectedNode = value;
					_selectedNodes.SelectedNode = value;

					Invalidate();
				}
			}
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			this.DoubleBuffered = true;
		}

		public event DataEventHandler<TreeNode>? BeforDrawNode;

		protected override void OnDrawNode(DrawTreeNodeEventArgs e)
		{
			// Hidden nodes are not painted, and the BeforDrawNode event is not raised for them.
			if (!e.Node.IsVisible)
			{
				return;
			}

			this.BeforDrawNode.Call(this, e.Node);

			var nodeBounds = getNodeBounds(e);
			// Centres the text vertically in the row, e.g. ItemHeight 20 and Font.Height 14 give
			// an offset of 3.
			var y = nodeBounds.Y + (ItemHeight - Font.Height) / 2;

			if (MultiSelect && SelectedNodes.Contains(e.Node))
			{
				e.Graphics.FillRectangle(SelectedNodeBrush, nodeBounds);
				// A solid border marks a node whose tag has CopyPasteState Move, and a dotted
				// border marks the rest. Height - 1 keeps the bottom edge inside the bounds.
				e.Graphics.DrawRectangle(e.Node.Tag is IDisplayableObject displayableObject && displayableObject.CopyPasteState == DragDropEffects.Move ? getfocusPenWithSolidDashStyle() : getfocusPenWithDotDashStyle(), nodeBounds.X, nodeBounds.Y, nodeBounds.Width, nodeBounds.Height - 1);
				// Farsi drawing uses TextRenderer with the color taken from SystemBrushes.Control;
				// otherwise GDI+ DrawString is used.
				if (IS_FARSI)
				{
					TextRenderer.DrawText(e.Graphics, e.Node.Text, Font, new Point(nodeBounds.X, y), ((SolidBrush)(object)SystemBrushes.Control).Color, Color.Transparent, TextFormatFlags.EndEllipsis);
				}
				else
				{
					e.Graphics.DrawString(e.Node.Text, Font, SystemBrushes.Control, nodeBounds.X, y);
				}
			}
			else
			{
				// A node's own ForeColor wins; an empty one falls back to the control's ForeColor.
				var foreColor = e.Node.ForeColor.IsEmpty ? ForeColor : e.Node.ForeColor;
				e.Graphics.FillRectangle(_backColorBrush, nodeBounds);

				// TextRenderer is used only when the bounds X is not -1; otherwise DrawString is
				// used even for Farsi.
				if (IS_FARSI && e.Bounds.X != -1)
				{
					TextRenderer.DrawText(e.Graphics, e.Node.Text, Font, new Point(nodeBounds.X, y), foreColor, Color.Transparent, TextFormatFlags.EndEllipsis);
				}
				else
				{
					e.Graphics.DrawString(e.Node.Text, Font, getSolidBrush(foreColor), nodeBounds.X, y);
				}

				// The press outline is drawn only on unselected nodes, since selected ones already
				// have a border.
				if (_hoverNode == e.Node)
				{
					var hoverNodeBounds = getNodeBounds(e);
					e.Graphics.DrawRectangle(getfocusPenWithDotDashStyle(), hoverNodeBounds.X, hoverNodeBounds.Y, hoverNodeBounds.Width, hoverNodeBounds.Height - 1);
				}
			}
			// Called after the custom painting, so DrawNode subscribers draw on top of it.
			base.OnDrawNode(e);
		}

		/// <summary>
		/// The width is at least the measured text width and the height is ItemHeight, e.g. text
		/// 120 wide in bounds 80 wide gives a width of 120.
		/// </summary>
		private Rectangle getNodeBounds(DrawTreeNodeEventArgs e)
		{
			var text = e.Node.Text;
			if (!_measureTexts.TryGetValue(text, out var textSize))
			{
				textSize = IS_FARSI
								  ? TextRenderer.MeasureText(e.Graphics, text, Font)
								  : e.Graphics.MeasureString(text, Font).ToSize();
				_measureTexts.Add(text, textSize);
			}

			var nodeBounds = new Rectangle(e.Bounds.Location, new Size(Math.Max(textSize.Width, e.Bounds.Width), ItemHeight));
			return nodeBounds;
		}

		/// <summary>
		/// Checks every node on one level before descending, returning the first node whose bounds
		/// contain the point. Children come from TreeNodeHelper.GetNodes.
		/// </summary>
		private TreeNode? findNode(TreeNodeCollection nodes, Point point)
		{
			foreach (TreeNode node in nodes)
			{
				var nodeBounds = node.Bounds;
				if (nodeBounds.Contains(new Point(point.X, point.Y)))
				{
					return node;
				}
			}

			foreach (TreeNode node in nodes)
			{
				var innerNode = this.findNode(TreeNodeHelper.GetNodes(this, node), point);
				if (innerNode != null)
				{
					return innerNode;
				}
			}

			return null;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Focuses the tree first, then records the pressed node and repaints only its bounds
			// so the outline appears.
			Focus();
			_hoverNode = findNode(Nodes, e.Location);
			if (_hoverNode != null)
			{
				Invalidate(_hoverNode.Bounds);
			}

			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// The outline goes away on that node's next repaint, since nothing is invalidated
			// here.
			_hoverNode = null;
			base.OnMouseUp(e);
		}

		protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			if (!this.MultiSelect)
			{
				base.OnBeforeSelect(e);
				return;
			}

			// The processor may change or cancel the pending selection before BeforeSelect
			// subscribers see it.
			_currentKeyProcessor.ProcessBeforeSelectAction(e, _selectedNodes);

			base.OnBeforeSelect(e);
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			if (!this.MultiSelect || this._lostFocus)
			{
				base.OnAfterSelect(e);
				return;
			}

			_currentKeyProcessor.ProcessAfterSelectAction(e, _selectedNodes);

			base.OnAfterSelect(e);
			// Focus is taken back after the processors and subscribers have run.
			Focus();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Control and Shift pick their processors, and any other key resets to the default
			// single-selection processor.
			if (e.KeyCode == Keys.ControlKey)
			{
				_currentKeyProcessor = getKeyProcessor(Keys.ControlKey);
			}
			else if (e.KeyCode == Keys.ShiftKey)
			{
				_currentKeyProcessor = getKeyProcessor(Keys.ShiftKey);
			}
			else
			{
				_currentKeyProcessor = getKeyProcessor(Keys.None);
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			// Releasing any key restores the default processor.
			_currentKeyProcessor = getKeyProcessor(Keys.None);
			base.OnKeyUp(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			// With collected nodes in multi-select mode, the base handler and its GotFocus event
			// are skipped.
			if (!this.MultiSelect || _selectedNodes.IsEmpty)
			{
				base.OnGotFocus(e);
			}

			// ModifierKeys can combine flags: Control|Shift matches no case in getKeyProcessor and
			// yields the default processor.
			this._currentKeyProcessor = getKeyProcessor(ModifierKeys);
			this._lostFocus = false;
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			this._lostFocus = true;
		}

		protected override void OnItemDrag(System.Windows.Forms.ItemDragEventArgs e)
		{
			if (!this.MultiSelect)
			{
				base.OnItemDrag(e);
				return;
			}

			// Dragging an unselected node replaces the selection with it; dragging a selected node
			// drags the whole group.
			if (!_selectedNodes.Contains((TreeNode)e.Item))
			{
				_selectedNodes.Clear();
				this.SelectedNode = (TreeNode)e.Item;
			}

			base.OnItemDrag(e);
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			if (!this.MultiSelect)
			{
				base.OnDragOver(e);
				return;
			}

			TreeNode? treeNode = this.GetNodeAt(this.PointToClient(new Point(e.X, e.Y)));
			// A drop onto any selected node is refused.
			if (treeNode != null && _selectedNodes.Contains(treeNode))
			{
				e.Effect = DragDropEffects.None;
				return;
			}

			if (!PortabilityUtils.IsRunUnderUnix)
			{
				var vsClientPoint = this.PointToClient(Cursor.Position);
				// Sends WM_VSCROLL on each DragOver near an edge, with wParam 1 near the bottom
				// and 0 near the top. For example, Height 300 and cursor Y 285 gives 305 > 300, so
				// wParam 1 is sent.
				if (vsClientPoint.Y + 20 > this.Height)
				{
					Win32.SendMessage(Handle, WM_VSCROLL, new IntPtr(1), IntPtr.Zero);
				}
				else if (vsClientPoint.Y < 20)
				{
					Win32.SendMessage(Handle, WM_VSCROLL, IntPtr.Zero, IntPtr.Zero);
				}
			}

			base.OnDragOver(e);
		}

		protected override void WndProc(ref Message m)
		{
			// Message 0x14 is rewritten to 0 before the base class sees it.
			if (m.Msg == 0x14)
			{
				m.Msg = 0;
			}
			else if (m.Msg == 0x1101) // <=> TVM_DELETEITEM
			{
				var node = this.getNodeFromHandle(m.LParam);
				this.OnNodeRemoved(node);
			}

			if (_redrawRequired != null && m.Msg == WM_VSCROLL)
			{
				// The low 16 bits hold the scroll code; only thumb tracking and end-of-scroll
				// request a redraw.
				var wp = m.WParam.ToInt32() & 0xffff;
				if (wp == SB_THUMBTRACK || wp == SB_ENDSCROLL)
				{
					_redrawRequired.OnNext(Unit.Default);
				}
			}

			base.WndProc(ref m);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			_redrawRequired?.OnNext(Unit.Default);
		}

		protected virtual void OnNodeRemoved(TreeNode node)
		{
			NodeRemoved.Call(this, node);
		}

		/// <summary>
		/// BeforeSelectedNodeClear is raised before the collection is emptied, so handlers still
		/// see the nodes in SelectedNodes.
		/// </summary>
		public void ClearSelectedNodes()
		{
			this.onBeforeSelectedNodeClear();
			this._selectedNodes.Clear();
			// The native selection is also cleared, and Invalidate repaints the removed
			// highlights.
			base.SelectedNode = null;
			Invalidate();
		}

		public void EnsureVisible(TreeNode node)
		{
			TreeNodeHelper.EnsureVisible(node);
		}

		private void setUp()
		{
			// OwnerDrawText makes OnDrawNode paint the text. Key processors start null and
			// getKeyProcessor creates them lazily.
			base.DrawMode = TreeViewDrawMode.OwnerDrawText;
			this._multiselect = true;
			this._selectedNodes = new SelectedTreeNodeCollection();
			this._controlKeyProcessor = null;
			this._shiftKeyProcessor = null;
			this._defaultKeyProcessor = null;
			this._currentKeyProcessor = this.getKeyProcessor(Keys.None);
			this.SelectedNodeBrush = new SolidBrush(Color.FromArgb(255, OemUiTuning.PanelBackColor));
			this._backColorBrush = new SolidBrush(BackColor);

			if (PortabilityUtils.IsRunUnderUnix)
			{
				this._redrawRequired = new Subject<Unit>();
				// Sample emits at most one value per second, so a burst of scroll or wheel
				// requests yields a single Invalidate.
				this._redrawRequired.Sample(TimeSpan.FromSeconds(1)).ObserveOnMain().Subscribe(_ => Invalidate());
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			if (!PortabilityUtils.IsRunUnderUnix)
			{
				Win32.SendMessage(Handle, TVM_SETEXTENDEDSTYLE, (IntPtr)TVS_EX_DOUBLEBUFFER, (IntPtr)TVS_EX_DOUBLEBUFFER);
			}
			base.OnHandleCreated(e);
		}

		/// <summary>
		/// Each processor kind is created once and reused. Control/ControlKey and Shift/ShiftKey
		/// pair up, and every other value gets the single-selection processor.
		/// </summary>
		private IMultiSelectionTreeViewKeyProcessor getKeyProcessor(Keys key)
		{
			IMultiSelectionTreeViewKeyProcessor keyProcessor;
			switch (key)
			{
				case Keys.Control:
				case Keys.ControlKey:
					if (this._controlKeyProcessor == null)
					{
						this._controlKeyProcessor = new MultiSelectionControlKeyProcessor(this);
					}
					keyProcessor = this._controlKeyProcessor;
					break;
				case Keys.Shift:
				case Keys.ShiftKey:
					if (this._shiftKeyProcessor == null)
					{
						this._shiftKeyProcessor = new MultiSelectionShiftKeyProcessor(this);
					}
					keyProcessor = this._shiftKeyProcessor;
					break;
				default:
					if (this._defaultKeyProcessor == null)
					{
						this._defaultKeyProcessor = new SingleSelectionKeyProcessor(this);
					}
					keyProcessor = this._defaultKeyProcessor;
					break;
			}
			return keyProcessor;
		}

		private void onBeforeSelectedNodeClear()
		{
			this.BeforeSelectedNodeClear.Call(this);
		}

		private TreeNode getNodeFromHandle(IntPtr handle)
		{
			// Looks up the non-public NodeFromHandle instance method by reflection on the runtime
			// type and invokes it with the item handle.
			return (TreeNode)GetType().GetMethod("NodeFromHandle", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, new object[] { handle });
		}

		public SolidBrush SelectedNodeBrush
		{
			get;
			set;
		}

		protected override void Dispose(bool disposing)
		{
			// SelectedNodeBrush is disposed whatever the value of disposing; components only when
			// disposing is true.
			SelectedNodeBrush?.Dispose();

			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Evaluated once, when the type is initialised, and shared by every instance.
		/// </summary>
		private static readonly bool IS_FARSI = GlobalizationUtils.IsFarsi();
	}

	#region SingleSelectionKeyProcessor

	/// <summary>
	/// Used when no modifier is held: before selection it does nothing, and after selection it
	/// leaves only the new node in the collection.
	/// </summary>
	internal sealed class SingleSelectionKeyProcessor : IMultiSelectionTreeViewKeyProcessor
	{
		public SingleSelectionKeyProcessor(MultiSelectionTreeView treeView)
		{
			this._treeView = treeView;
		}

		#region MultiSelectionKeyProcessor Members

		public void ProcessBeforeSelectAction(TreeViewCancelEventArgs e, SelectedTreeNodeCollection selectedNodes)
		{ }

		public void ProcessAfterSelectAction(TreeViewEventArgs e, SelectedTreeNodeCollection selectedNodes)
		{
			selectedNodes.Clear();
			selectedNodes.Add(e.Node);
			this._treeView.Invalidate();
		}

		bool IMultiSelectionTreeViewKeyProcessor.IsMultiSelectionAction
		{
			get { return false; }
		}

		#endregion MultiSelectionKeyProcessor Members

		private readonly MultiSelectionTreeView _treeView;
	}

	#endregion SingleSelectionKeyProcessor

	/// <summary>
	/// An ordered selection list with three markers: ParentNode (parent of the first added node),
	/// StartedNode (the first node added) and the current selection.
	/// </summary>
	internal sealed class SelectedTreeNodeCollection
	{
		public SelectedTreeNodeCollection()
		{
			this._selectedNodes = new List<TreeNode>();
		}

		public TreeNode ParentNode { get; private set; }

		public TreeNode StartedNode { get; private set; }

		public TreeNode SelectedNode
		{
			get { return _currentSelection; }
			set
			{
				// Null empties the list and current node but leaves ParentNode and StartedNode as
				// they were.
				if (value == null)
				{
					_selectedNodes.Clear();
					_currentSelection = null;

					return;
				}
				else if (!_selectedNodes.Contains(value))
				{
					this.Add(value);
				}

				_currentSelection = value;
			}
		}

		public IEnumerable<TreeNode> Nodes
		{
			get { return _selectedNodes; }
		}

		public Boolean IsEmpty
		{
			get { return _selectedNodes.Count == 0; }
		}

		public void Add(TreeNode node)
		{
			if (node == null)
			{
				return;
			}

			// The first node fixes ParentNode, and later nodes are compared against it.
			if (this.IsEmpty)
			{
				this.ParentNode = node.Parent;
			}
			else
			{
				var nextType = (node.Parent?.Tag as IDisplayableObject)?.Type;
				var previousType = (this.ParentNode?.Tag as IDisplayableObject)?.Type;
				// A node is rejected only when both its parent's Type and its parent differ.
				// Siblings under two parents whose tags share a Type are accepted. When neither
				// parent's tag is an IDisplayableObject, both types are null, so any parent
				// passes.
				if (nextType != previousType && node.Parent != this.ParentNode)
				{
					return;
				}
			}

			// Duplicates are ignored and the current node is kept.
			if (_selectedNodes.Contains(node))
			{
				return;
			}

			// Runs before the list grows, so IsEmpty still reports whether this is the first node.
			this.setStartedNode(node);
			_selectedNodes.Add(node);

			_currentSelection = node;
		}

		public void Remove(TreeNode node)
		{
			if (_selectedNodes.Contains(node))
			{
				_selectedNodes.Remove(node);

				// If the anchor is removed, the earliest remaining node becomes the new anchor.
				if (node == this.StartedNode && !this.IsEmpty)
				{
					this.StartedNode = _selectedNodes.FirstOrDefault();
				}
			}

			if (IsEmpty)
			{
				this.StartedNode = null;
				this.ParentNode = null;
				_currentSelection = null;

				return;
			}

			// After a removal, the last node in the list becomes current.
			_currentSelection = _selectedNodes.LastOrDefault();
		}

		public Boolean Contains(TreeNode node)
		{
			return _selectedNodes.Contains(node);
		}

		public void Clear()
		{
			this._selectedNodes.Clear();
			this.StartedNode = null;
			this.ParentNode = null;
			this._currentSelection = null;
		}

		private void setStartedNode(TreeNode node)
		{
			if (IsEmpty)
			{
				this.StartedNode = node;
			}
		}

		private readonly List<TreeNode> _selectedNodes;
		private TreeNode _currentSelection;
	}

	/// <summary>
	/// Rewrites 0x203 into WM_LBUTTONDOWN, so a double-click reaches the base handler as a second
	/// button press.
	/// </summary>
	public class TreeViewIgnoringDoubleClick : MultiSelectionTreeView
	{
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == 0x203) // This is the key to ignore the WM_LBUTTONDBLCLK event in the base class
			{
				m.Msg = 0x0201; // WM_LBUTTONDOWN;
			}

			base.WndProc(ref m);
		}
	}
}
