/*
 * Keeps copied text in memory rather than on the system clipboard. Null is stored as empty, and
 * GetAndCleanText returns the text once and then resets it to empty.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.Component
{
    public class ClipboardManager : IClipboardManager
    {
        private string _textCopy = string.Empty;

        public void SetText(string text)
        {
            _textCopy = text??string.Empty;
        }

        public string GetText()
        {
            return _textCopy;
        }

        public string GetAndCleanText()
        {
            var textCopy = _textCopy;
            _textCopy = string.Empty;
            return textCopy;
        }
    }
}
