namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ResolutionSelectionPanel
{
    using Framework.UI.Contracts.GraphicControls.Widget;

    /// <summary>
    /// Control that indicate is exist current resolution in given set(1x1,2x2,3x3,..). 
    /// </summary>
    public interface IResolutionButtonIndicator : IWidget
    {
        /// <summary>
        /// Sets the count.
        /// </summary>
        /// <param name="count">The count.</param>
        void SetCount(int count);
    }
}
