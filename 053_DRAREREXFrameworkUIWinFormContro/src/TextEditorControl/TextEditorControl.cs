/*
 * A TextBox exposed through ITextEditorControl and IWinFormsControl. Explicit interface members
 * forward to the matching TextBox properties, so code holding the interface reads and changes the
 * same state as code holding the control.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.TextEditorControl;

namespace DRAREREX.Framework.UI.WinFormControls.TextEditorControl
{
  public class TextEditorControl : System.Windows.Forms.TextBox, ITextEditorControl
  {
    #region Interface

    Control IWinFormsControl.Control
    {
      // Returns the control itself, for callers that only hold the interface.
      get { return this; }
    }

    public int MaxTextLength
    {
      get { return MaxLength; }
      // Maps to TextBox.MaxLength, where 0 means no limit beyond the system maximum and a negative
      // value throws.
      set { MaxLength = value; }
    }

    #endregion //Interface

    #region Construction & Destruction

    public TextEditorControl()
    {
    }

    #endregion //Construction & Destruction

    #region Realization of ITextEditorControl

    int ITextEditorControl.SelectionStart
    {
      get { return SelectionStart; }
      set { SelectionStart = value; }
    }

    bool ITextEditorControl.ReadOnly
    {
      get { return ReadOnly; }
      set { ReadOnly = value; }
    }

    #endregion //Realization of ITextEditorControl
  }
}
