/*
 * Declares a control that can be shown, hidden and positioned, bound to a stream of tree node
 * change sets. It has a search box and exposes its selected items as strings. It raises events for
 * selection, deactivation and size changes, and Unbind detaches the stream given to Bind.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public interface ISameObjectCollectionControl
    {
        event EventHandler SelectedNodesChanged;

        event EventHandler Deactivate;

        event EventHandler SizeChanged;
        
        bool Visible { get; set; }

        TextBox SearchBox { get; }

        IEnumerable<string> SelectedItems { get; }

        void Bind(IObservable<TreeNodeChangeSet> dataSource);

        void Unbind();

        System.Drawing.Point Location { get; set; }

        void Show();

        void Hide();

        int Height { get; set; }
    }
}
