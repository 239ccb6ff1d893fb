/*
 * Property-grid drop-down editors that let the user pick one string from a list. EditValue gets
 * the Windows Forms editor service, fills a borderless ListBox with "*" followed by whatever
 * GetChoices returns for the VideoChannelProperties being edited, and drops it down. Picking an
 * item closes the list through the stored service, and EditValue then returns the picked string.
 * Subclasses supply the choices, either from the channel's Discovered dictionary or from a fixed
 * list.
 */
using System;
using System.Collections.Generic;

using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace MMSS_CONF_GUI
{
    public class StringsetEditor : UITypeEditor
    {
        /// <summary>
        /// Kept in a field so lb_SelectedValueChanged can close the drop-down that EditValue
        /// opened; it is overwritten on each edit.
        /// </summary>
        private IWindowsFormsEditorService edSvc = null;

        public override UITypeEditorEditStyle GetEditStyle(
            System.ComponentModel.ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        protected virtual IEnumerable<string> GetChoices(
            VideoChannelProperties p)
        {
            return new string[0];
        }

        public override object EditValue(
            System.ComponentModel.ITypeDescriptorContext context,
            IServiceProvider provider, object value)
        {
            edSvc = (IWindowsFormsEditorService)provider.GetService(
                typeof(IWindowsFormsEditorService));
            // Without the editor service no drop-down can be shown, so the current value is
            // returned unchanged.
            if (edSvc == null) return value;

            ListBox lb = new ListBox();
            lb.SelectedValueChanged += new EventHandler(lb_SelectedValueChanged);
            lb.BorderStyle = BorderStyle.None;

            // "*" is always the first entry, matching the default that VideoConfig gives its
            // string fields.
            lb.Items.Add("*");

            foreach (string choice in GetChoices(
                context.Instance as VideoChannelProperties))
            {
                lb.Items.Add(choice);
            }

            // Set the initial selection in the ListBox.
            lb.SelectedIndex = lb.FindString((string)value);

            // Drop down the control.
            edSvc.DropDownControl(lb);

            // FindString gives -1 when nothing matches, and closing the list without picking keeps
            // that index, so the current value is kept.
            if (lb.SelectedIndex < 0)
            {
                return value;
            }
            else
            {
                // The result is either "*" or one of the subclass's choices.
                return lb.SelectedItem;
            }
        }

        /// <summary>
        /// The drop-down closes as soon as the selection changes, so a single click both chooses
        /// and confirms.
        /// </summary>
        private void lb_SelectedValueChanged(object sender, EventArgs e)
        {
            if (edSvc != null)
            {
                edSvc.CloseDropDown();
            }
        }
    }


    public class CodecEditor : StringsetEditor
    {
        protected override IEnumerable<string> GetChoices(
            VideoChannelProperties p)
        {
            // With no discovered data the list holds only "*".
            if (p.Discovered == null)
                return new string[0];

            // The entry is cast to a string array, which becomes the codec choices.
            object choices = p.Discovered["video_codecs"];
            if (choices == null)
                return new string[0];

            return choices as string[];
        }
    }

    public class ResolutionEditor : StringsetEditor
    {
        protected override IEnumerable<string> GetChoices(
            VideoChannelProperties p)
        {
            if (p.Discovered == null)
                return new string[0];
                
            // Same lookup as CodecEditor, but under the resolutions key.
            object choices = p.Discovered["video_resolutions"];
            if (choices == null)
                return new string[0];

            return choices as string[];
        }
    }

    public class TvStandardEditor : StringsetEditor
    {
        protected override IEnumerable<string> GetChoices(
            VideoChannelProperties p)
        {
            // A fixed list that does not depend on the device; p is not consulted.
            return new string[] { "PAL", "NTSC" };
        }
    }
}
