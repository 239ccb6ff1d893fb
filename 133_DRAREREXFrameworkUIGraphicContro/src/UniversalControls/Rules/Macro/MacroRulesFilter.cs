/*
 * Adds a macro rule property of type T to a view, unless a list of allowed rule names is set and
 * does not contain the type name of T.
 */
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro
{
    public class MacroRulesFilter
    {
        private readonly ViewWithProperties _view;
        private string[] _includeOnlyThisMacroRules = new string[] {};

        public MacroRulesFilter(ViewWithProperties view)
        {
            _view = view;
        }

        public void AddMacroRuleIfInclude<T>(
            int minCount = 1,
            int maxCount = 1,
            bool unique = false)
        {
            // An empty list means no restriction. Otherwise the match is on the short type name,
            // without its namespace.
            if (!_includeOnlyThisMacroRules.Any()
                || _includeOnlyThisMacroRules
                       .Contains(typeof(T)
                                     .Name))
            {
                _view.AddProperty<T>(
                    minCount,
                    maxCount,
                    unique);
            }
        }
    }
}
