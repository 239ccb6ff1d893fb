namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Widget
{
    /// <summary>
    /// Resizable widget that lays its children out in a column, a given space apart.
    /// </summary>
    public interface IVerticalWidget : IResizableWidget
    {
    }
}
