/*
 * Edits button text in place, using one shared text editor control that is moved into whichever
 * button was clicked. A left click on a label or image starts an edit when the button allows
 * editing and no edit is active. The editor is then added to the button, the label is hidden, the
 * text is loaded and global mouse downs are watched. Return, or a mouse down outside the editor,
 * ends the edit and raises a change event; Escape ends it without one. Image clicks on layout
 * thumbnails edit the display ID and raise HiddenTextChanged. Other clicks edit the shown name and
 * raise TextChanged.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.TextEditorControl;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.Component
{
    public class ButtonTextEditor : IButtonTextEditor
    {
        private readonly IGlobalEvents _globalEvents;
        private readonly IWinFormsControlAdapter<ITextEditorControl> _textEditorControlAdapter;
        /// <summary>
        /// Set when the current edit began from a thumbnail's image; it decides which change event
        /// the commit raises.
        /// </summary>
        private bool _isHiddenTextEdited;

        public event KeyValueDataEventHandler<IButtonWithEditableText, string> TextChanged;
        public event KeyValueDataEventHandler<IButtonWithEditableText, string> HiddenTextChanged;

        public ButtonTextEditor(IUIControlsFactory factory)
        {
            _textEditorControlAdapter = factory.CreateWinFormsControlAdapter(factory.CreateTextEditorControl());
            _textEditorControlAdapter.Size = _textEditorControlAdapter.Adaptee.Control.Size;
            // The editor's visibility is the flag for an active edit, checked by the click, key
            // and mouse handlers.
            _textEditorControlAdapter.IsVisible = false;
            _textEditorControlAdapter.Adaptee.Control.KeyDown += textEditorControlAdapter_KeyDown;
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
        }

        public void Register(IButtonWithEditableText button)
        {
            button.TextLabelMouseClick += button_TextLabelMouseClick;
            button.ImageMouseClick += button_ImageMouseClick;
        }
        public void Unregister(IButtonWithEditableText button)
        {
            button.ImageMouseClick -= button_ImageMouseClick;
            button.TextLabelMouseClick -= button_TextLabelMouseClick;
            // If this button hosts the editor, the edit closes without a change event, so the
            // editor is not left in a button whose clicks are no longer handled.
            if(button == _textEditorControlAdapter.Parent)
                endEditing();
        }

        private void processTextLabelMouseClick(IButtonWithEditableText button, ChainedMouseEventArgs e, bool isImage)
        {
            // The visibility check allows one edit at a time; clicks during an edit are ignored.
            if(button.CanEditText &&
               _textEditorControlAdapter != null &&
               e.Button == MouseButtons.Left &&
               !_textEditorControlAdapter.IsVisible &&
               !_textEditorControlAdapter.Adaptee.Control.IsDisposed)
            {
                button.Controls.Add(_textEditorControlAdapter);
                // Constraints are set and the layout validated before the label is hidden and the
                // editor shown.
                button.SetTextEditorConstraints(_textEditorControlAdapter);
                button.ValidateLayout();
                button.HideLabel();
                _textEditorControlAdapter.IsVisible = true;

                var thumbnail = button as ILayoutThumbnail;
                if(thumbnail != null)
                {
                    if(isImage)
                    {
                        _textEditorControlAdapter.Adaptee.Control.Text = thumbnail.DisplayID;
                        _isHiddenTextEdited = true;
                    }
                    else
                    {
                        _textEditorControlAdapter.Adaptee.Control.Text = thumbnail.DisplayName;
                        _isHiddenTextEdited = false;
                    }
                }
                else
                {
                    _textEditorControlAdapter.Adaptee.Control.Text = button.Text;
                    _isHiddenTextEdited = false;
                }

                // Puts the caret at the start before focusing, so typing begins at the front of
                // the loaded text.
                _textEditorControlAdapter.Adaptee.SelectionStart = 0;
                _textEditorControlAdapter.Adaptee.Control.Focus();
                _globalEvents.GlobalMouseDown += globalEvents_GlobalMouseDown;
                
                // Sets Trapped on the chained mouse event to report the click as consumed.
                e.Trapped = true;
            }
        }

        private void onTextChanged(IButtonWithEditableText button, string newText)
        {
            (_isHiddenTextEdited ? HiddenTextChanged : TextChanged).Call(this, button, newText);
        }

        private void endEditingAndRequestTextChange()
        {
            // The parent is read before endEditing removes the editor from the button's controls;
            // the typed text is then read from the control.
            var button = _textEditorControlAdapter.Parent as IButtonWithEditableText;
            endEditing();

            if(button != null)
            {
                onTextChanged(button, _textEditorControlAdapter.Adaptee.Control.Text);
            }
        }

        private void button_TextLabelMouseClick(object sender, ChainedMouseEventArgs e)
        {
            processTextLabelMouseClick((IButtonWithEditableText)sender, e, false);
        }

        private void button_ImageMouseClick(object sender, ChainedMouseEventArgs e)
        {
            processTextLabelMouseClick((IButtonWithEditableText)sender, e, true);
        }

        private void textEditorControlAdapter_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are ignored while no edit is active.
            if(!_textEditorControlAdapter.IsVisible)
                return;
            switch(e.KeyCode)
            {
                case Keys.Return: 
                    endEditingAndRequestTextChange();
                    break;
                case Keys.Escape:
                    endEditing();
                    break;
            }
        }

        private void endEditing()
        {
            _globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;
            _textEditorControlAdapter.IsVisible = false;
            var button = _textEditorControlAdapter.Parent as IButtonWithEditableText;
            if(button == null)
                return;
            button.ShowLabel();
            ((SpringLayout)button.Layout).RemoveLayoutControl(_textEditorControlAdapter);
            button.Controls.Remove(_textEditorControlAdapter);
        }

        private void globalEvents_GlobalMouseDown(object sender, GlobalMouseEventArgs e)
        {
            // Mouse downs that arrive after the edit has ended are ignored.
            if(!_textEditorControlAdapter.IsVisible)
                return;
            if(!isTextBoxHit(e))
                endEditingAndRequestTextChange();
        }

        private bool isTextBoxHit(GlobalMouseEventArgs e)
        {
            Control textBox = _textEditorControlAdapter.Adaptee.Control;
            // Counts as a hit only when no control is reported under the mouse and the point,
            // converted to the editor's client coordinates, lies inside its client rectangle.
            return e.ControlWithMouse == null && textBox.ClientRectangle.Contains(textBox.PointToClient(e.Location));
        }
    }
}
