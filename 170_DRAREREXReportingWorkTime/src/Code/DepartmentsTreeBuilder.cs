/*
 * Builds a tree of SelectTreeItem nodes from the departments in a work-time storage, optionally
 * with each department's people as leaves. getDepartmentsTree chooses the root departments, and
 * getChailds recursively hangs under each node the departments it owns. When persons are
 * requested, getPersonList adds that department's people. In that mode department values carry a
 * "DEP:" prefix so they differ from person ids. A node is marked selected when its value appears
 * in selector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;

namespace DRAREREX.Reporting.WorkTime.Code
{
    class DepartmentsTreeBuilder
    {
        internal static IEnumerable<SelectTreeItem> getDepartmentsTree(IWorkTimeStorage storage, IEnumerable<string> selector, Boolean fullTree = false, Boolean needPersons = false)
        {
            // fullTree picks between GetAllDepartments and GetDepartments. This one list is then
            // used both to find the roots and to look up children at every level.
            var departments = fullTree? storage.GetAllDepartments() : storage.GetDepartments();
            // Roots are departments with no owner, plus departments whose owner is not in the
            // loaded list. For example, with A (no owner), B (owned by A) and C (owned by X, not
            // loaded), the roots are A and C, and B appears under A.
            return
                departments.Where(
                    d => string.IsNullOrEmpty(d.Owner_id))
                    .Select(d =>
                        new SelectTreeItem
                            {
                                Value = needPersons ? "DEP:" + d.Id : d.Id,
                                Text = d.Name,
                                Name = "Persons",
                                Children = getChailds(storage, departments, selector, d.Id, needPersons),
                                Selected = selector.Contains(needPersons ? "DEP:" + d.Id : d.Id)
                            })
                .Union(departments.Where(d => !string.IsNullOrEmpty(d.Owner_id) && (!departments.Any(p => p.Id == d.Owner_id)))
                        .Select(d =>
                        new SelectTreeItem
                        {
                            Value = needPersons ? "DEP:" + d.Id : d.Id,
                            Text = d.Name,
                            Name = "Persons",
                            Children = getChailds(storage, departments, selector, d.Id, needPersons),
                            Selected = selector.Contains(needPersons ? "DEP:" + d.Id : d.Id)
                        }));
        }

        /// <summary>
        /// Returns the departments whose Owner_id equals depId, each with its own subtree built by
        /// calling itself. Recursion stops at a department that no other department names as owner.
        /// </summary>
        private static IEnumerable<SelectTreeItem> getChailds(IWorkTimeStorage storage, IEnumerable<IDepartment> departments, IEnumerable<string> selector, string depId, Boolean needPersons)
        {
            // Without persons, values are bare department ids and storage is never asked for
            // people.
            if (!needPersons)
                return departments.Where(d => d.Owner_id == depId).Select(d =>
                            new SelectTreeItem
                                {
                                    Value = d.Id,
                                    Text = d.Name,
                                    Name = "Persons",
                                    Children = getChailds(storage, departments, selector, d.Id, needPersons),
                                    Selected = selector.Contains(d.Id)
                                });

            else
                return
                    departments.Where(d => d.Owner_id == depId)
                    .Select(d =>
                        new SelectTreeItem
                            {
                                Value = needPersons ? "DEP:" + d.Id : d.Id,
                                Text = d.Name,
                                Name = "Persons",
                                Children = getChailds(storage, departments, selector, d.Id, needPersons),
                                Selected = selector.Contains(needPersons ? "DEP:" + d.Id : d.Id)
                            }).Union(getPersonList(storage, selector, depId));
        }

        /// <summary>
        /// Lists the people of one department as leaf items with no Children. Their values are
        /// plain person ids without the "DEP:" prefix.
        /// </summary>
        private static IEnumerable<SelectTreeItem> getPersonList(IWorkTimeStorage storage, IEnumerable<string> selector, string depId)
        {
            return storage.GetPersons(depId)
                        .Select(s => new SelectTreeItem
                                {
                                    Value = s.Id,
                                    Text = s.Name,
                                    Name = "Persons",
                                    Selected = selector.Contains(s.Id)
                                });
        }
    }
}
