using DRAREREX.Framework.UI.LocalizableResources;
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	/// <summary>
	/// Правило записи видео в архив.
	/// </summary>
	[Caption(nameof(StringResources.MacroRulesView_RecordRuleView))]
	public class RecordRuleView : BaseRecordRuleView<GuiRecordRule>
	{
	}
}
