/*
 * Turns a TextBox into a prompt field. While the box holds no user text, it shows the given prompt
 * in an italic copy of its font. The TextChanged, Enter and Leave handlers switch between the
 * prompt and real text. TextNoInvite then reads the box and treats an untouched prompt as empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace DRAREREX.Framework.UI.Utility
{
    public static class TextBoxExtensions
    {
        public static void MakeEnterInvite(this TextBox textBox, string textInvite)
        {
            var savedFont = textBox.Font;
            var tipFont = new Font(textBox.Font.FontFamily, textBox.Font.SizeInPoints, FontStyle.Italic);

            Action setTip = () =>
                                {
                                    textBox.Font = tipFont;
                                    textBox.Text = textInvite;
                                    // Clearing Modified marks the text as the prompt. If the user
                                    // types text that equals the prompt, the box stays Modified
                                    // and that text is kept.
                                    textBox.Modified = false;
                                    textBox.Refresh();
                                };
            
            setTip();

            // Setting the prompt also fires this handler, but the text then equals the prompt, so
            // the italic font stays.
            textBox.TextChanged += (sender, args) =>
                {
                    if (textBox.Text != textInvite)
                    {
                        textBox.Font = savedFont;
                    }
                };

            textBox.Enter += (sender, args) =>
                {
                    if (textBox.Text == textInvite && !textBox.Modified)
                    {
                        textBox.Text = string.Empty;
                        textBox.Font = savedFont;
                    }
                };

            textBox.Leave += (sender, args) =>
                                 {
                                     if (string.IsNullOrEmpty(textBox.Text))
                                     {
                                         setTip();
                                     }
                                 };
            
        }

        public static string TextNoInvite(this TextBox textBox, string textInvite)
        {
            if (textBox.Text == textInvite && !textBox.Modified)
            {
                return string.Empty;
            }
            return textBox.Text;
        }
    }
}
