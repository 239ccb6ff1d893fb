/*
 * Turns a set of POS functions into tree-view items ordered by function number. Each item is
 * labelled "[number] name" and is marked selected when its number appears in the given id list.
 * The items are built once in the constructor and then enumerated as they are.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Reporting.Pos.Models
{
    public class SelectFunctionList : IEnumerable<SelectTreeItem2>
    {
        private readonly IEnumerable<SelectTreeItem2> _treeItems;

        public SelectFunctionList(string itemName, IEnumerable<IFunction> functions, IEnumerable<string> selectedIds)
        {
            Guard.ArgumentNotNull(functions, "functions");
            var ordered = functions.OrderBy(a => a.FunctionNumber);
            // ToList builds the items once, so enumerating the list again does not rerun the
            // ordering or the selection check.
            _treeItems = (from f in ordered
                          select new SelectTreeItem2()
                          {
                              // For example, function 12 named "Void" gets the text "[12] Void"
                              // and the id "12".
                              text = string.Format("[{0}] {1}", f.FunctionNumber, f.FunctionName),
                              id = f.FunctionNumber.ToString(),
                              type = "notification",
                              state = new Dictionary<string, bool> { { "selected", isSelected(f, selectedIds) } },
                          }).ToList();
        }

        public IEnumerator<SelectTreeItem2> GetEnumerator()
        {
            return _treeItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static bool isSelected(IFunction function, IEnumerable<string> selectedIds)
        {
            // A null id list means no item is selected. Matching compares strings exactly, so an
            // id "012" does not match function 12.
            return selectedIds != null && selectedIds.Any(id => id == function.FunctionNumber.ToString());
        }
    }
}
