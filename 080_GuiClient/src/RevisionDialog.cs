#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace GuiClient
{
  using garvito.ngp.Common;

  using garvito.ru.InfraServer;

  /// <summary>
  /// Revision Dialog
  /// </summary>
  public class RevisionDialog : Form
  {
    /// <summary>
    /// Only a double-click on a row accepts the dialog. GetItemAt returns null over empty space, so
    /// those clicks are ignored.
    /// </summary>
    private void listView1_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      ListViewItem item = listView1.GetItemAt(e.X, e.Y);
      if (item != null)
      {
        DialogResult = DialogResult.OK;
        Close();
      }
    }

    #region Private Fields

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// Load Button
    /// </summary>
    private Button loadButton;

    /// <summary>
    /// List View
    /// </summary>
    private ListView listView1;

    /// <summary>
    /// Version Column
    /// </summary>
    private ColumnHeader versionHeader;

    /// <summary>
    /// Date-Time Column
    /// </summary>
    private ColumnHeader datetimeHeader;

    /// <summary>
    /// Tags Column
    /// </summary>
    private ColumnHeader tagHeader;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RevisionDialog"/> class.
    /// </summary>
    public RevisionDialog()
    {
      InitializeComponent();

      // Splits the list width into a quarter, a half and a quarter less 5. At a width of 308 that
      // gives 77, 154 and 72, which leaves 5 pixels spare.
      versionHeader.Width = listView1.Width/4;
      datetimeHeader.Width = listView1.Width/2;
      tagHeader.Width = listView1.Width/4 - 5;
      // Load stays off until a row is selected, because Revision reads the first selected item.
      loadButton.Enabled = false;
    }

    #endregion

    #region Other Methods

    /// <summary>
    /// Adds the revisions.
    /// </summary>
    /// <param name="revisions">The revisions.</param>
    public void AddRevisions(System.Collections.Generic.IEnumerable<RevisionInfo> revisions)
    {
      foreach (RevisionInfo revisionInfo in revisions)
      {
        DateTime timestamp = Utils.ParsePosixTime(revisionInfo.sTimestamp);
        // The row key is the revision number text, which AddTags uses to find the row. Tag keeps
        // the RevisionInfo that Revision returns.
        ListViewItem listItem =
            new ListViewItem(revisionInfo.nRevision.ToString())
            {
              Name = revisionInfo.nRevision.ToString(),
              Tag = revisionInfo
            };
        listItem.SubItems.Add(timestamp.ToString("yyyy.MM.dd HH:mm:ss"));
        // Holds the Tag column's text so that AddTags can write SubItems[2].
        listItem.SubItems.Add("");

        listView1.Items.Add(listItem);
      }
    }

    /// <summary>
    /// Adds the tags.
    /// </summary>
    /// <param name="tags">The tags.</param>
    public void AddTags(System.Collections.Generic.IEnumerable<TagInfo> tags)
    {
      // Call this after AddRevisions. A tag whose revision has no row makes the lookup return
      // null, and the next line then throws. If one revision has several tags, the last one wins.
      foreach (TagInfo tagInfo in tags)
      {
        ListViewItem item = listView1.Items[tagInfo.theRevisionInfo.nRevision.ToString()];
        item.SubItems[2].Text = tagInfo.sTagName;
        // Tagging HEAD makes it the only selection, which enables Load through SelectionChanged.
        if (tagInfo.sTagName == "HEAD")
        {
          listView1.SelectedIndices.Clear();
          listView1.SelectedIndices.Add(listView1.Items.IndexOf(item));
        }
      }
    }

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="Form"/> and its child controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      loadButton = new Button();
      listView1 = new ListView();
      versionHeader = new ColumnHeader();
      datetimeHeader = new ColumnHeader();
      tagHeader = new ColumnHeader();
      SuspendLayout();
      // 
      // loadButton
      // 
      loadButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      loadButton.DialogResult = DialogResult.OK;
      loadButton.Location = new Point(234, 408);
      loadButton.Name = "loadButton";
      loadButton.Size = new Size(86, 23);
      loadButton.TabIndex = 1;
      loadButton.Text = "Load";
      loadButton.UseVisualStyleBackColor = true;
      // 
      // listView1
      // 
      listView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      listView1.BackColor = SystemColors.Window;
      listView1.Columns.AddRange(new ColumnHeader[] { versionHeader, datetimeHeader, tagHeader });
      listView1.FullRowSelect = true;
      listView1.HideSelection = false;
      listView1.Location = new Point(12, 12);
      listView1.Name = "listView1";
      listView1.Size = new Size(308, 390);
      listView1.TabIndex = 2;
      listView1.UseCompatibleStateImageBehavior = false;
      listView1.View = View.Details;
      listView1.MouseDoubleClick += listView1_MouseDoubleClick;
      listView1.ItemSelectionChanged += SelectionChanged;
      // 
      // versionHeader
      // 
      versionHeader.Text = "Version";
      // 
      // datetimeHeader
      // 
      datetimeHeader.Text = "Date&Time";
      // 
      // tagHeader
      // 
      tagHeader.Text = "Tag";
      // 
      // RevisionDialog
      // 
      AcceptButton = loadButton;
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(332, 443);
      Controls.Add(listView1);
      Controls.Add(loadButton);
      FormBorderStyle = FormBorderStyle.FixedToolWindow;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "RevisionDialog";
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Revisions";
      ResumeLayout(false);
    }

    /// <summary>
    /// Selections the changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.ListViewItemSelectionChangedEventArgs"/> instance containing the event data.</param>
    private void SelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
    {
      // This runs once for each item that changes, so it checks the whole selection rather than e.
      if (listView1.SelectedItems.Count == 0)
      {
        loadButton.Enabled = false;
      }
      else
      {
        loadButton.Enabled = true;
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the revision.
    /// </summary>
    /// <value>The revision.</value>
    public RevisionInfo Revision
    {
      get
      {
        return (RevisionInfo) listView1.SelectedItems[0].Tag;
      }
    }

    #endregion
  }
}
