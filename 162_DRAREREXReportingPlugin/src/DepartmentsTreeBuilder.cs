/*
 * Builds SelectTreeItem2 nodes for a department/person selector from IWorkTimeStorage data. The
 * public entry points pick the AM or the plain department list and set two flags, then hand off to
 * getTree. getTree makes root nodes and either marks children as present (children = true) or
 * builds them through getChailds. getChailds recurses down the departments and can append the
 * persons of each department. Department ids get a "DEP:" prefix while person ids stay raw, so one
 * personsIds list can mark both kinds as selected. GetChildValues and GetAllParents produce ids in
 * that same form by walking down or up an already-loaded department list.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;

namespace DRAREREX.Reporting.Plugin
{
    public class DepartmentsTreeBuilder
    {
        public static IEnumerable<SelectTreeItem2> GetAMDepartmentsTree(IWorkTimeStorage storage, List<string> personsIds=null)
        {
            var depItems = storage.GetAMDepartments();
            
            // Full depth with persons: every level is expanded through getChailds.
            return getTree(storage, depItems, personsIds, true, false);
        }
        public static IEnumerable<SelectTreeItem2> GetWTDepartmentsTree(IWorkTimeStorage storage, List<string> personsIds = null)
        {
            var depItems = storage.GetDepartments();
            return getTree(storage, depItems, personsIds, true, false);
        }

        public static IEnumerable<SelectTreeItem2> GetAMOnlyDepartmentsTopLevelTree(IWorkTimeStorage storage, List<string> personsIds = null, bool needPerson=true)
        {
            var depItems = storage.GetAMDepartments();            
            // Roots only: noChildren is true, so getChailds is never called and needPerson has no
            // effect.
            return getTree(storage, depItems, personsIds, needPerson, true);
        }

        public static IEnumerable<SelectTreeItem2> GetWTOnlyDepartmentsTopLevelTree(IWorkTimeStorage storage, IEnumerable<string> personsIds = null, bool needPerson = true)
        {
            var depItems = storage.GetDepartments();
            return getTree(storage, depItems, personsIds, needPerson, true);
        }

        public static IEnumerable<SelectTreeItem2> GetOnlyDepartmetsTree(IWorkTimeStorage storage, List<string> personsIds = null)
        {
            var depItems = storage.GetDepartments();
            // Full department hierarchy without persons.
            return getTree(storage, depItems, personsIds, false, false);
        }
        private static IEnumerable<SelectTreeItem2> getTree(IWorkTimeStorage storage, IEnumerable<IDepartment> departments, IEnumerable<string> personsIds = null, bool needPersons = false, bool noChildren = true)
        {
            // Roots are departments with no owner, plus departments whose owner is not in the
            // given list. Roots default to selected when personsIds is null, while getChailds
            // nodes default to unselected. Whichever list the roots came from, their children are
            // looked up in storage.GetDepartments().
            return departments.Where(d => string.IsNullOrEmpty(d.Owner_id)).
                Select(
                d => new SelectTreeItem2
                {
                    id = "DEP:" + d.Id,
                    text = d.Name,
                    type = "folder",
                    state = new Dictionary<string, bool> { { "selected", personsIds != null ? personsIds.Contains("DEP:" + d.Id) : true } },
                    children = noChildren ? (object)true : getChailds(storage, d.Id, needPersons, false, personsIds)
                })
                .Union(
                departments.Where(d => !string.IsNullOrEmpty(d.Owner_id) && !departments.Any(p => p.Id == d.Owner_id)).
                Select(
                d => new SelectTreeItem2
                {
                    id = "DEP:" + d.Id,
                    text = d.Name,
                    type = "folder",
                    state = new Dictionary<string, bool> { { "selected", personsIds != null ? personsIds.Contains("DEP:" + d.Id) : true } },
                    children = noChildren ? (object)true : getChailds(storage, d.Id, needPersons, false, personsIds)
                })
                );
        }

        /// <summary>
        /// Each call re-reads GetDepartments, so a tree costs one storage query per expanded
        /// department. Recursive calls pass noChildren false, so the whole subtree is built.
        /// </summary>
        public static List<SelectTreeItem2> getChailds(IWorkTimeStorage storage, string depId, bool needPersons, bool noChildren = true, IEnumerable<string> personsIds = null)
        {
            var depItems = storage.GetDepartments().ToList();
            if (!needPersons)
            {
                return depItems.Where(d => d.Owner_id == depId).
                               Select(
                                   d => new SelectTreeItem2
                                   {
                                       id = "DEP:" + d.Id,
                                       text = d.Name,
                                       type = "folder",
                                       state = new Dictionary<string, bool> { { "selected", personsIds != null ? personsIds.Contains("DEP:" + d.Id) : false } },
                                       children = noChildren ? (object)true : getChailds(storage, d.Id, needPersons, false, personsIds)
                                   }).ToList();
            }
            // Sub-department nodes come first, followed by the persons belonging directly to
            // depId.
            return depItems.Where(d => d.Owner_id == depId).
                            Select(
                                d => new SelectTreeItem2
                                {
                                    id = "DEP:" + d.Id,
                                    text = d.Name,
                                    type = "folder",
                                    state = new Dictionary<string, bool> { { "selected", personsIds != null ? personsIds.Contains("DEP:" + d.Id) : false } },
                                    children = noChildren ? (object)true : getChailds(storage, d.Id, needPersons, false, personsIds)
                                }).
                                Union(getPersonList(storage, depId, personsIds)).ToList();
        }

        /// <summary>
        /// Depth-first collection into one shared list. With needPerson it gathers the person ids
        /// of depId and all its descendants, with no department ids. Without it, if A owns B and B
        /// owns C, starting at A gives ["DEP:A", "DEP:B", "DEP:C"].
        /// </summary>
        public static List<string> GetChildValues(IWorkTimeStorage storage, string depId, List<IDepartment> departments, bool needPerson=true, List<string> result =null)
        {
            if (result == null)
            {
                result = new List<string>();
            }
            if (needPerson)
            {
                // Called without personsIds; only the ids are used, so the selection states are
                // irrelevant.
                result.AddRange(getPersonList(storage, depId).Select(s => s.id));
            }
            else {
                result.Add("DEP:" + depId);
            }
            var subDep = departments.Where(d => d.Owner_id == depId).Select(s => s.Id).ToList();
            foreach (var d in subDep)
            {
                GetChildValues(storage, d,departments,needPerson, result);
            }
            return result;
        }



        /// <summary>
        /// Walks upward. If C is owned by B and B by A (A has no owner), starting at C gives
        /// ["DEP:C", "DEP:B", "DEP:A"].
        /// </summary>
        public static List<string> GetAllParents(IWorkTimeStorage storage, string depId, List<IDepartment> departments, List<string> result = null)
        {
            if (result == null)
            {
                result = new List<string>();
            }
            // The empty owner id reached above a root is not added.
            if (!string.IsNullOrEmpty(depId))
            {
                result.Add("DEP:" + depId);
            }
            var owner = departments.Where(d => d.Id == depId).Select(s => s.Owner_id).ToList();
            foreach (var o in owner)
            {
                GetAllParents(storage, o, departments, result);
            }
            return result;
        }
        private static IEnumerable<SelectTreeItem2> getPersonList(IWorkTimeStorage storage, string depId, IEnumerable<string> personsIds = null)
        {
            // Person nodes keep their raw ids, have type "user" and no children value.
            return storage.GetPersons(depId).Select(
                s => new SelectTreeItem2
                {
                    id = s.Id,
                    text = s.Name,
                    type = "user",
                    state = new Dictionary<string, bool> { { "selected", personsIds != null ? personsIds.Contains(s.Id) : false } }
                });
        }
    }
}
