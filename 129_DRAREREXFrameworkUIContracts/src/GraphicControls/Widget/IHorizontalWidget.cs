namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Widget
{
    /// <summary>
    /// Resizable widget that lays its children out in a row, a given space apart.
    /// </summary>
    public interface IHorizontalWidget : IResizableWidget
    {
    }
}
