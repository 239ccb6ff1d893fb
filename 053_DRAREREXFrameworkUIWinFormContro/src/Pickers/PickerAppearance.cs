namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    /// <summary>
    /// How a picker shows its value. Custom is an adapter set from outside through DisplayAdapter.
    /// </summary>
    public enum PickerAppearance
    {
        Custom,
        ComboBox,
        DropDownButton
    }
}
