/*
 * Text box that masks its input with the system password character. It replaces the context menu
 * with a single Insert item that pastes, and it swallows the Ctrl+C key chord.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls
{
  public class PasswordTextBox : System.Windows.Forms.TextBox
  {
    private class PasswordContextMenu : ContextMenu
    {
      public PasswordContextMenu()
      {
        MenuItems.Add(new MenuItem(StringResources.Global_Insert, insertItem_Click));        
      }

      private void insertItem_Click(object sender, EventArgs e)
      {
        // SourceControl is the control the menu was opened on. Paste runs only if that control is
        // a TextBox.
        var textBox = SourceControl as System.Windows.Forms.TextBox;
        if (textBox != null)        
          textBox.Paste();        
      }
    }

    const Keys COPY_KEYS = Keys.C | Keys.Control;

    public PasswordTextBox()
    {
      ContextMenu = new PasswordContextMenu();

      UseSystemPasswordChar = true;
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // Returning true marks the key as handled, so the base text box never gets the copy command.
      if(keyData == COPY_KEYS)
        return true;
      return base.ProcessCmdKey(ref msg, keyData);
    }
  }
}
