/*
 * Builds a selectable tree of departments for a selection control, with each department's persons
 * added when asked for. getDepartmentsTree picks the root departments and hands each one to
 * getChailds. getChailds recurses by Owner_id through the same department list and, when persons
 * are wanted, adds the persons that getPersonList fetches for that department. An item is marked
 * selected when its value appears in the selector. Child sequences are deferred LINQ queries, so
 * the recursion and the storage calls run only when the children are enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.AccessManager.Models.Reports;

namespace DRAREREX.Reporting.AccessManager.Code
{

    /// <summary>
    /// Класс используемый для построения дерева департаментов и персон
    /// </summary>
    class DepartmentsTreeBuilder
    {
       
        
        /// <summary>
        /// Roots are departments with a null or empty Owner_id, plus departments whose Owner_id
        /// names no department in the loaded list, so a partial list still shows branches whose
        /// parent was left out. With needPersons a department value becomes "DEP:" plus its id (id
        /// 7 gives "DEP:7"), so it cannot clash with a person id in the selector; selection is
        /// tested against the same prefixed form.
        /// </summary>
        internal static IEnumerable<SelectTreeItem> getDepartmentsTree(IWorkTimeStorage storage, IEnumerable<string> selector, bool fullTree = false, bool needPersons = false)
        {
            // fullTree chooses between all departments and the GetAMDepartments set; this one
            // sequence is reused for root detection and every child lookup below.
            var departments = fullTree ? storage.GetAllDepartments() : storage.GetAMDepartments();
            /*
             * возвращаем корень и все департаменты верхнего уровня, 
             * забираем его потомков(дочерние департаменты и персон)
             */
            return departments
                .Where(d => string.IsNullOrEmpty(d.Owner_id))
                .Select(d => new SelectTreeItem
                {
                    Value = needPersons ? "DEP:" + d.Id : d.Id,
                    Text = d.Name, 
                    Name = "Persons",
                    Children = getChailds(storage, departments, selector, d.Id, needPersons),
                    Selected = selector.Contains(needPersons ? "DEP:" + d.Id : d.Id)
                }).Union(departments.Where(d => !string.IsNullOrEmpty(d.Owner_id) && !departments.Any(p => p.Id == d.Owner_id)).Select(d => new SelectTreeItem
                {
                    Value = needPersons ? "DEP:" + d.Id : d.Id,
                    Text = d.Name,
                    Name = "Persons",
                    Children = getChailds(storage, departments, selector, d.Id, needPersons),
                    Selected = selector.Contains(needPersons ? "DEP:" + d.Id : d.Id)
                }));
        }

        /// <summary>
        /// Рекурсивная функция возвращает дерево элементов дптартаментов (дочерние департаменты и персоны) 
        /// </summary>
        private static IEnumerable<SelectTreeItem> getChailds(IWorkTimeStorage storage, IEnumerable<IDepartment> departments, IEnumerable<string> selector, string depId, bool needPersons)
        {
            // собираем список  департаментов дочерних от департамента теущего департамента
            if (!needPersons)
                return departments.Where(d => d.Owner_id == depId)
                    .Select(d => new SelectTreeItem
                {
                    Value = d.Id,
                    Text = d.Name,
                    Name = "Persons",
                    Children = getChailds(storage, departments, selector, d.Id, needPersons),
                    Selected = selector.Contains(d.Id)
                });

            else
                return departments
                .Where(d => d.Owner_id == depId)
                .Select(d => new SelectTreeItem
                {
                    Value = needPersons ? "DEP:" + d.Id : d.Id,
                    Text = d.Name,
                    Name = "Persons",
                    Children = getChailds(storage, departments, selector, d.Id, needPersons),
                    Selected = selector.Contains(needPersons ? "DEP:" + d.Id : d.Id)
                })
                .Union(getPersonList(storage, selector, depId));
        }

        /// <summary>
        /// Функция возвращает список персон  указанного департамента
        /// </summary>
        private static IEnumerable<SelectTreeItem> getPersonList(IWorkTimeStorage storage, IEnumerable<string> selector, string depId)
        {
            // собираем список персон текущего департамента
            return storage
                .GetPersons(depId)
                .Select(p => new SelectTreeItem
                {

                    Value = p.Id,
                    Text = p.Name,
                    Name = "Persons",
                    Selected = selector.Contains(p.Id)
                });
               
        }
    }
}
