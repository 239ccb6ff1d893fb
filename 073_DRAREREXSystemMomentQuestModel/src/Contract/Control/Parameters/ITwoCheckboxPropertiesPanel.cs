namespace DRAREREX.System.MomentQuest.Contract.Control.Parameters
{
    /// <summary>
    /// A parameter row of the older MomentQuest control panel with two exclusive check boxes (086's TwoCheckboxPropertiesPanel).
    /// </summary>
    public interface ITwoCheckboxPropertiesPanel : IBaseParameterView
    {
    }
}
