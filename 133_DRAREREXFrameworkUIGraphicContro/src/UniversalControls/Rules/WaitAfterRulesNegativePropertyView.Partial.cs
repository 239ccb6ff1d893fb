/*
 * Reuses WaitAfterRulesPropertyView with IsPositive fixed to false and takes its caption from
 * Rules_DoAfterPreviousTimeout.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
  [Caption(nameof(DRAREREX.Framework.UI.LocalizableResources.StringResources.Rules_DoAfterPreviousTimeout))]
  public class WaitAfterRulesNegativePropertyView : WaitAfterRulesPropertyView
  {
    protected override bool IsPositive
    {
      get
      {
        return false;
      }
    }
  }
}
