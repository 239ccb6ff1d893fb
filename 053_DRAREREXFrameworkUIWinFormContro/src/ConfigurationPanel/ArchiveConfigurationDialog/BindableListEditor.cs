/*
 * Shows one editor control per item of a read-only observable collection, stacked vertically, and
 * keeps them in step with the collection's change notifications. Setting DataSource builds an
 * outer panel with an inner editor table in row 0 and an optional add button in row 1. Each item's
 * editor comes from GetEditor and is bound before it is placed. Add, Remove, Move and Reset events
 * update a parallel list of bound editors and the table's cell rows so row order follows
 * collection index. Resizing, moving and visibility changes recompute which editors overlap the
 * visible client area, and BeginInit/EndInit suspend that work.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility;

using Guard = DRAREREX.Framework.BaseUtils.Guard;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
  public sealed class BindableListEditor<T> : ThemeableUserControl, ISupportInitialize
    where T : IEditorBindable
  {
    #region Ctor

    public BindableListEditor(IWinFormsControlsFactory winFormsControlsFactory)
    {
      SetStyle(ControlStyles.ResizeRedraw, true);
      _winFormsControlsFactory = Guard.ArgumentNotNull(winFormsControlsFactory, nameof(winFormsControlsFactory));
      _panel = new NonFlickerTableLayoutPanel();
      // Any change to the outer panel's client size re-evaluates which editors are visible.
      _panel.ClientSizeChanged += panel_ClientSizeChanged;
    }

    #endregion

    #region Properties

    public Control AddButton
    {
      get
      {
        return _addButton;
      }
      set
      {
        // Assigning the control that is already set does nothing, so it is not removed and added
        // again.
        if (_addButton == value)
        {
          return;
        }

        _panel.SuspendLayout();

        // The previous button is taken out of the outer panel before the new one is stored.
        if (value == null || _addButton != value)
        {
          if (_addButton != null)
          {
            _panel.Controls.Remove(_addButton);
          }
        }

        _addButton = value;

        if (_addButton != null && !_panel.Controls.Contains(_addButton))
        {
          _addButton.Dock = DockStyle.Top;
          // The button goes in column 0, row 1, below the editor table, which occupies row 0.
          _panel.Controls.Add(_addButton, 0, 1);
        }

        _panel.ResumeLayout();
      }
    }

    public ReadOnlyObservableCollection<T> DataSource
    {
      get
      {
        return _dataSource;
      }
      set
      {
        // Assigning the same collection is a no-op; a different one first tears down the old table
        // and handler, and null leaves the control with no editors.
        if (_dataSource != value)
        {
          unbindDataSource();
          _dataSource = value;
          if (_dataSource != null)
          {
            bindDataSource();
          }
        }
      }
    }
    #endregion


    #region Helpers
    private void bindDataSource()
    {
      // A new inner table is created on every bind; unbindDataSource disposes the previous one.
      _tableLayoutPanel = new NonFlickerTableLayoutPanel();

      _tableLayoutPanel.SuspendLayout();
      _panel.SuspendLayout();

      _panel.ColumnCount = 1;
      _panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
      _panel.RowCount = 2;
      _panel.RowStyles.Add(new RowStyle());
      _panel.RowStyles.Add(new RowStyle());
      _panel.Dock = DockStyle.Top;
      _panel.Name = "_panel";
      _panel.AutoSize = true;
      _panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      // With AutoScroll on, scrolling moves the outer panel, and each move re-evaluates editor
      // visibility.
      _panel.LocationChanged += tableLayoutPanel_LocationChanged;

      initTablePanel();

      // Consecutive indices keep each editor's position in _boundEditors equal to its item's index
      // in the collection.
      int itemIndex = 0;
      foreach (var item in DataSource)
      {
        addItem(item, itemIndex++);
      }
      _panel.Controls.Add(_tableLayoutPanel, 0, 0);

      _tableLayoutPanel.ResumeLayout();
      _panel.ResumeLayout();

      ((INotifyCollectionChanged)_dataSource).CollectionChanged += dataSource_CollectionChanged;
    }

    private void unbindDataSource()
    {
      if (_dataSource != null)
      {
        ((INotifyCollectionChanged)_dataSource).CollectionChanged -= dataSource_CollectionChanged;
      }
      // Disposing the inner table also disposes the editor controls it still contains.
      if (_tableLayoutPanel != null)
      {
        _tableLayoutPanel.LocationChanged -= tableLayoutPanel_LocationChanged;
        _tableLayoutPanel.Dispose();
        _tableLayoutPanel = null;
      }

      // Only the tracking list is cleared here; the editor controls go with the disposed table.
      _boundEditors.Clear();
    }

    private void addItem(IEditorBindable editorBindable, int itemIndex)
    {
      _tableLayoutPanel.RowCount++;
      _tableLayoutPanel.RowStyles.Add(new RowStyle());

      var editor = editorBindable.GetEditor(_winFormsControlsFactory);
      // The width starts at the table's width with a height of 100 until Dock Top takes over
      // sizing.
      editor.Control.Size = new Size(_tableLayoutPanel.Width, 100);
      editor.Control.Dock = DockStyle.Top;
      bind(editorBindable, editor);

      var boundEditor = new BoundEditor { Editor = editor, EditorBindable = editorBindable };
      // Inserting at the item's index keeps _boundEditors in the same order as the collection.
      _boundEditors.Insert(itemIndex, boundEditor);

      _tableLayoutPanel.Controls.Add(editor.Control);
      // Controls.Add appends the new control, so every entry from the end down to itemIndex gets
      // its row reassigned; inserting at 1 among 3 existing items sets rows 3, 2 and 1 for list
      // entries 3, 2 and 1.
      for (int i = _boundEditors.Count - 1; i >= itemIndex; i--)
      {
        _tableLayoutPanel.SetCellPosition(_boundEditors[i].Editor.Control, new TableLayoutPanelCellPosition(0, i));
      }
      // Adds a 5-pixel gap below each editor.
      editor.Control.Margin += new Padding(0, 0, 0, 5);
    }

    private static void bind(IEditorBindable editorBindable, IBaseObjectEditor editor)
    {
      // The skin and binding are applied while the editor is in its init phase, and EndInit closes
      // that phase.
      editor.BeginInit();
      editor.ApplySkin();
      editor.Bind(editorBindable);
      editor.EndInit();
    }

    private void removeItem(IEditorBindable editor, int itemIndex)
    {
      var boundEditor = _boundEditors[itemIndex];
      // The entry at the given index must belong to the item being removed.
      Guard.Verify(boundEditor.EditorBindable == editor, "Attempt to remove wrong editor by index {0}", itemIndex);

      _boundEditors.RemoveAt(itemIndex);
      _tableLayoutPanel.Controls.Remove(boundEditor.Editor.Control);
      // The removed editor's control is disposed here because nothing else holds it once it leaves
      // the table.
      boundEditor.Editor.Control.Dispose();

      _tableLayoutPanel.RowCount--;
      // After the decrement, RowCount is the index of the last row style; going from 4 rows to 3
      // removes the style at index 3.
      _tableLayoutPanel.RowStyles.RemoveAt(_tableLayoutPanel.RowCount);

      // Editors after the removed one each move up one row.
      for (int i = itemIndex; i < _boundEditors.Count; i++)
      {
        _tableLayoutPanel.SetCellPosition(_boundEditors[i].Editor.Control, new TableLayoutPanelCellPosition(0, i));
      }
    }

    private void moveItem(IEditorBindable editor, int newStartingIndex, int oldStartingIndex)
    {
      var boundEditor = _boundEditors[oldStartingIndex];
      Guard.Verify(boundEditor.EditorBindable == editor, "Attempt to move editor to another position for wrong editor");

      _boundEditors.RemoveAt(oldStartingIndex);

      _boundEditors.Insert(newStartingIndex, boundEditor);

      // Every row is reassigned, because all entries between the old and new index shift; moving 0
      // to 2 among three items gives rows B, C, A.
      for (int i = 0; i < _boundEditors.Count; i++)
      {
        _tableLayoutPanel.SetCellPosition(_boundEditors[i].Editor.Control, new TableLayoutPanelCellPosition(0, i));
      }
    }

    private void dataSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Only an Add scrolls the add button into view afterwards.
      bool shouldScroll = false;
      _panel.SuspendLayout();
      _tableLayoutPanel.SuspendLayout();
      switch (e.Action)
      {
        case NotifyCollectionChangedAction.Add:
          shouldScroll = true;
          // Only the first item of the event is handled, at the event's starting index.
          addItem((IEditorBindable)e.NewItems[0], e.NewStartingIndex);
          break;
        case NotifyCollectionChangedAction.Remove:
          removeItem((IEditorBindable)e.OldItems[0], e.OldStartingIndex);
          break;
        case NotifyCollectionChangedAction.Move:
          moveItem((IEditorBindable)e.OldItems[0], e.NewStartingIndex, e.OldStartingIndex);
          break;
        case NotifyCollectionChangedAction.Reset:
          // Reset disposes every editor and rebuilds the whole table from the current collection
          // contents.
          _boundEditors.ForEach(editor => editor.Editor.Control.Dispose());
          _boundEditors.Clear();
          _tableLayoutPanel.Controls.Clear();
          _tableLayoutPanel.RowCount = 0;
          _tableLayoutPanel.RowStyles.Clear();
          int itemIndex = 0;
          foreach (var item in DataSource)
          {
            addItem(item, itemIndex++);
          }
          break;
        // Any action not listed above, such as Replace, is only logged.
        default:
          Log.Warn(String.Format("DataSource_CollectionChanged - Get not implemented action <{0}>", e.Action));
          break;
      }

      _tableLayoutPanel.ResumeLayout();
      _panel.ResumeLayout();

      if (AddButton != null & shouldScroll)
      {
        // After 200 ms the add button is scrolled into view, but only if it is still set and
        // visible then.
        DRAREREX.Framework.Utility.CallHelper.Delay(200, () =>
        {
          var button = AddButton;
          if (button != null && button.Visible)
          { this.ScrollControlIntoView(AddButton); }
        });
      }
    }
    #endregion

    #region Overrides

    public void BeginInit()
    {
      _tableLayoutPanel?.SuspendLayout();
      _panel.SuspendLayout();
      // Until EndInit, UpdateControlsVisibility returns at once.
      _suppressVisibilityUpdate = true;
    }

    public void EndInit()
    {
      _tableLayoutPanel?.ResumeLayout();
      _panel.ResumeLayout();
      _suppressVisibilityUpdate = false;
    }

    protected override void OnSkinApplied()
    {
      base.OnSkinApplied();

      // Adding the outer panel to Controls happens here, so the editors become part of this
      // control once a skin is applied.
      initialize();
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      SuspendLayout();
      _tableLayoutPanel?.SuspendLayout();

      base.OnVisibleChanged(e);

      UpdateControlsVisibility();

      // Layout is resumed without forcing an immediate layout pass.
      _tableLayoutPanel?.ResumeLayout(false);
      ResumeLayout(false);
    }

    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);

      SuspendLayout();
      if (_tableLayoutPanel != null)
      {
        _tableLayoutPanel.SuspendLayout();
      }

      UpdateControlsVisibility();

      if (_tableLayoutPanel != null)
      {
        _tableLayoutPanel.ResumeLayout(false);
      }
      ResumeLayout(false);
    }

    private void initialize()
    {
      Padding = new Padding(1);
      _panel.Dock = DockStyle.Top;
      _panel.Padding = Padding.Empty;
      // The outer panel starts at the control's size minus its 1-pixel padding on each side.
      _panel.Size = Size - this.Padding.Size;
      AutoScroll = true;

      Controls.Add(_panel);
    }

    private void initTablePanel()
    {
      _tableLayoutPanel.ColumnCount = 1;
      _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
      _tableLayoutPanel.Dock = DockStyle.Top;
      _tableLayoutPanel.Name = "_tableLayoutPanel";
      _tableLayoutPanel.AutoSize = true;
      _tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tableLayoutPanel.LocationChanged += tableLayoutPanel_LocationChanged;
    }

    public void UpdateControlsVisibility()
    {
      // With no data source there is no inner table to measure, so the method returns.
      if (_suppressVisibilityUpdate || DataSource == null)
      {
        return;
      }

      // Editors are treated as visible only while this control is shown, has a window handle and
      // the editor table has a non-zero size.
      bool parentVisible = Visible && this.IsHandleCreated && _tableLayoutPanel.Width > 0 && _tableLayoutPanel.Height > 0;
      // Scrolling moves the panel to a negative Y, so its negation is the scrolled-down offset; at
      // Location.Y = -150 the visible band starts at y 150 and is one client height tall.
      Rectangle parentVisibleArea = parentVisible
        ? new Rectangle(_panel.Location.X, -_panel.Location.Y, ClientSize.Width, ClientSize.Height)
        : Rectangle.Empty;

      _boundEditors.ForEach(cv => updateControlVisibility(cv, parentVisibleArea, parentVisible));
    }

    private void updateControlVisibility(BoundEditor boundEditor, Rectangle parentVisibleArea, bool parentVisible)
    {
      // An editor counts as visible when its bounds overlap the visible band.
      boundEditor.IsVisible = parentVisible && boundEditor.Editor.Control.Bounds.IntersectsWith(parentVisibleArea);
    }

    #endregion

    #region Events
    private void tableLayoutPanel_LocationChanged(object sender, EventArgs e)
    {
      UpdateControlsVisibility();
    }

    private void panel_ClientSizeChanged(object sender, EventArgs e)
    {
      UpdateControlsVisibility();
    }
    #endregion

    #region Fields

    private TableLayoutPanel _tableLayoutPanel;

    private readonly IWinFormsControlsFactory _winFormsControlsFactory;

    /// <summary>
    /// Holds one entry per collection item, in collection order, pairing each item with its editor.
    /// </summary>
    private List<BoundEditor> _boundEditors = new List<BoundEditor>();

    /// <summary>
    /// Outer panel holding the editor table in row 0 and the add button in row 1.
    /// </summary>
    private readonly TableLayoutPanel _panel;

    /// <summary>
    /// Set between BeginInit and EndInit to skip visibility recalculation.
    /// </summary>
    private bool _suppressVisibilityUpdate;

    private ReadOnlyObservableCollection<T> _dataSource;

    private Control _addButton;
    #endregion

    #region BoundEditor
    /// <summary>
    /// Pairs a collection item with the editor created for it, plus its last computed visibility.
    /// </summary>
    private class BoundEditor
    {
      public IBaseObjectEditor Editor;

      public IEditorBindable EditorBindable;

      public bool IsVisible;
    }
    #endregion
  }
}
