/*
 * Declares an item of a checked combo box with a text, a FirstName and an arbitrary Tag. Its
 * checked and enabled flags each have their own change event.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.CheckedComboBox
{
    using System;

    public interface ICheckedComboBoxItem 
    {
        event EventHandler EnableChanged;

        event EventHandler CheckedChanged;

        object Tag { get; set; }

        bool Checked { get; set; }

        string FirstName { get; set; }

        string Text { get; set; }

        bool IsEnable { get; set; }
    }
}
