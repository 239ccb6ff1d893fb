using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public partial class MacroObjectRuleView<T>
	{
		/// <summary>
		/// The domain's people counters, for a counter rule to choose from (CounterActionRuleView).
		/// </summary>
		protected async Task<IEnumerable<MacroComponentNamedValue<string>>> GetCountersAsync(CancellationToken token = default)
		{
			var counters = await Source.Root.DomainService.GetCountersAsync(token).ConfigureAwait(false);
			return counters.Select(counter => new MacroComponentNamedValue<string>
			{
				DisplayName = counter.Name,
				Value = counter.Guid
			});
		}
	}
}
