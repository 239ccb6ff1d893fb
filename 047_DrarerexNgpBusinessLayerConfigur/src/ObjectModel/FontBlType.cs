/*
 * Wraps a Font so a property grid can show it as text and edit it in a modal FontDialog. ToString
 * gives the font name, the rounded size, and localized bold and italic markers. The editor returns
 * a new wrapper only when the dialog is confirmed; otherwise it returns the wrapper it was given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using garvito.ngp.Common;
using IServiceProvider = System.IServiceProvider;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class FontBlType
    {
        private FontBlType()
        {
        }

        public FontBlType(Font font)
        {
            Font = font;
        }

        public Font Font { get; set; }

        public override string ToString()
        {
            // Math.Round uses banker's rounding by default, so 10.5 pt shows as 10 and 11.5 pt as
            // 12.
            var s = string.Format("{0}; {1}", Font.Name, (int) Math.Round(Font.Size));
            var collection = new List<string>();
            if (Font.Style.HasFlag(FontStyle.Bold))
            {
                collection.Add(LocalizedResources.TextEventSourceUnit_FontBold);
            }
            if (Font.Style.HasFlag(FontStyle.Italic))
            {
                collection.Add(LocalizedResources.TextEventSourceUnit_FontItalic);
            }
            // Example: a bold italic 11 pt Arial yields "Arial; 11; <bold>,<italic>" with the
            // localized words. A regular font stops after the size.
            if (collection.Any())
            {
                s += string.Format("; {0}", string.Join(",", collection));
            }
            return s;
        }
    }

    public class FontBlTypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A null value, or one that is not a FontBlType, reaches the guard as null.
            var fontBlType = GuardBl.ArgumentNotNull(value as FontBlType, "value");

            var font = fontBlType.Font;

            // Without a context instance and a provider, no dialog is shown and the input comes
            // back unchanged.
            if (context != null && context.Instance != null && provider != null)
            {
                // ShowEffects false hides strikeout, underline and colour in the dialog. The using
                // block disposes the dialog after it closes.
                using (var fontDialog = new FontDialog() { Font = font, ShowEffects = false })
                {
                    if (fontDialog.ShowDialog() == DialogResult.OK)
                    {
                        fontBlType = new FontBlType(fontDialog.Font);
                    }
                }
            }

            return fontBlType;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                // Modal is offered only when a component instance is being edited. Otherwise the
                // base style applies.
                return UITypeEditorEditStyle.Modal;
            }

            return base.GetEditStyle(context);
        }
    }
}
