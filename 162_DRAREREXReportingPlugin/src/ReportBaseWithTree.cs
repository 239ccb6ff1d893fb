/*
 * Builds the department-and-person tree behind a report's "PersonsOrDepartments" selection and
 * turns the stored selection back into lists of ids. Department entries are stored as "DEP:<id>"
 * and person entries as a bare id, so nearly every method splits on ':' and uses the second part
 * as a department id. The tree view calls GetChildDepartmentOrPersons, FindPersons and GetTree
 * through the names registered in InitializeAdditionalViewData and named in the TreeView
 * attribute. These build nodes from PersonsAndDepartments.GetInstance(), filtered by
 * sectionReport, and mark nodes selected by matching against PersonsOrDepartments. The
 * isOnlyDepartmentsTree flag changes both tree building and id expansion to leave persons out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes.TableModels;
using System.Linq.Expressions;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Utility;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Plugin.Attributes;
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Reporting.Plugin
{
    [Serializable]
    public abstract class ReportBaseWithTree : ReportBase
    {
        /// <summary>
        /// View-data key under which InitializeAdditionalViewData registers the tree; it is also
        /// the first argument of the TreeView attribute below.
        /// </summary>
        protected const string DEPARTMENTS_VIEWDATA_KEY = "DepartmentList";
        /// <summary>
        /// When true, child nodes contain only departments, and GetChildPersonsOrDepartments
        /// returns department ids instead of person ids.
        /// </summary>
        protected bool isOnlyDepartmentsTree;

        /// <summary>
        /// Static, so every construction or deserialization overwrites a single count shared by all
        /// report instances.
        /// </summary>
        protected static int TotalPersons { get; set;}
        protected string browserName { get; set; }
        /// <summary>
        /// The stored values mix "DEP:&lt;id&gt;" for departments and bare ids for persons. The
        /// method-name strings in the attribute must match the public methods below and the keys
        /// added in InitializeAdditionalViewData.
        /// </summary>
        [LocalizedDisplayName("PersonsOrDepartments")]
        [TreeView(DEPARTMENTS_VIEWDATA_KEY, IsRequired = true, LoadOnDemand = true, LoadOnDemandMethod = "GetChildDepartmentOrPersons", SearchMethod = "FindPersons", HowReturnData = HowReturnDataEnum.All, WarningMassage="Messages,WarningMessage", MethodGetDataForSheduler="GetTree", TextKeySearchPlaceholder="FindPersonPlaceholder", TextKeySearchNotFound="PersonNotFound")]
        public virtual IEnumerable<string> PersonsOrDepartments { get; set; }

        /// <summary>
        /// Selects which subset of persons and departments GetPersons/GetDepartments return, so it
        /// scopes every tree and every id expansion.
        /// </summary>
        protected PluginType sectionReport = PluginType.StateAnalytics;
        protected ReportBaseWithTree(PluginType type, string browser = "IE")
        {
            this.browserName = browser;
            this.sectionReport = type;
            TotalPersons = PersonsAndDepartments.GetInstance().AllPersons.Count;
        }

        /// <summary>
        /// Rebuilds the report from serialized state; the keys read here must match those written
        /// in GetObjectData, or GetValue fails on a missing name.
        /// </summary>
        protected ReportBaseWithTree(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
            base(info, context)
        {
            sectionReport = PluginType.StateAnalytics;
            TotalPersons = PersonsAndDepartments.GetInstance().AllPersons.Count;
            // The StateAnalytics assignment above is replaced here by the serialized value.
            sectionReport = (PluginType)info.GetValue(ReflectionUtility.GetMemberName(() => this.sectionReport), typeof(PluginType));
            PersonsOrDepartments = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => this.PersonsOrDepartments), typeof(IEnumerable<string>));
            browserName = (string)info.GetValue(ReflectionUtility.GetMemberName(() => this.browserName), typeof(string));
        }

        /// <summary>
        /// Writes the three members this class adds on top of the base state, under the same
        /// member-name keys the serialization constructor reads.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => this.PersonsOrDepartments), (IEnumerable<string>)this.PersonsOrDepartments);
            si.AddValue(ReflectionUtility.GetMemberName(() => this.browserName), this.browserName);
            si.AddValue(ReflectionUtility.GetMemberName(() => this.sectionReport), this.sectionReport);
        }

        /// <summary>
        /// Registers null under the tree key and the two callbacks under the exact names the
        /// TreeView attribute uses for on-demand loading and search.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add(DEPARTMENTS_VIEWDATA_KEY, null);
            data.Add("GetChildDepartmentOrPersons", new Func<string, IEnumerable<SelectTreeItem2>>(this.GetChildDepartmentOrPersons));
            data.Add("FindPersons", new Func<string, IEnumerable<SelectTreeItem2>>(this.FindPersons));
        }

        public void SetBrowser(string name)
        {
            this.browserName = name;
        }
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new ReportFormat[] { ReportFormat.Xlsx, ReportFormat.Pdf };
        }

        /// <summary>
        /// Builds "&lt;localized menu name&gt; &lt;timestamp&gt;". For an IE browser name the
        /// result is URL-encoded, and because UrlEncode writes spaces as '+', those are turned into
        /// "%20" so a name like "Report 01" stays "Report%2001".
        /// </summary>
        protected string getFileName(string reportName)
        {
            string fileName = string.Format("{0} {1}", SharpShooterMultiLanguage.GetInstance(null).GetString("Menu", reportName), DateTime.Now.ToString(DateTimeFormat.DateTimeInFileName));
            if (this.browserName == "IE" || this.browserName == "InternetExplorer")
            {
                fileName = HttpUtility.UrlEncode(fileName);
                if (fileName != null) fileName = fileName.Replace("+", "%20");
            }
            return fileName;
        }

        /// <summary>
        /// Climbs Owner_id links through all departments until one has no owner and returns that
        /// top department's name. The ref result is assigned only at the top, and the recursive
        /// calls pass it along.
        /// </summary>
        protected string GetParentDepartment(string depId, ref string result)
        {
            Department par = PersonsAndDepartments.GetInstance().AllDepartments.Where(d => d.Id == depId).FirstOrDefault();
            if (!string.IsNullOrEmpty(par.Owner_id))
            {
                GetParentDepartment(par.Owner_id, ref result);
            }
            else
            {
                result = par.Name;
            }
            return result;
        }

        /// <summary>
        /// Expands the selection into distinct person ids. Persons picked directly are kept, and
        /// each "DEP:x" adds x and all its section sub-departments. For example "DEP:5" with child
        /// 7 collects [5,7] and then every person whose DepartmentId is 5 or 7.
        /// </summary>
        protected List<string> GetListSelectedPersons()
        {
            List<string> result = new List<string>();
            List<string> departmentsIds = new List<string>();
            if (PersonsOrDepartments != null)
                foreach (string id in PersonsOrDepartments)
                {
                    string[] ids = id.Split(new char[] { ':' });
                    if (ids.Count() > 1)
                    {
                        departmentsIds.Add(ids[1]);
                        getChildsDepartments(ids[1], ref departmentsIds);
                    }
                    else if (!result.Contains(id))
                    {
                        result.Add(id);
                    }
                }

            // Persons are looked up in AllPersons, while the department subtree came from the
            // section-filtered list.
            result.AddRange(PersonsAndDepartments.GetInstance().AllPersons.Where(q => departmentsIds.Contains(q.DepartmentId)).Select(s => s.Id));
            return result.Distinct().ToList();
        }
        /// <summary>
        /// Depth-first walk that appends every descendant department id of depId, in the section,
        /// to the shared list.
        /// </summary>
        protected void getChildsDepartments(string depId, ref List<string> departments)
        {
            IEnumerable<Department> childDeps = PersonsAndDepartments.GetInstance().GetDepartments(this.sectionReport).Where(q => q.Owner_id == depId);
            foreach (var dep in childDeps)
            {
                departments.Add(dep.Id);
                getChildsDepartments(dep.Id, ref departments);
            }
        }

        /// <summary>
        /// For each selected department, adds its subtree result from GetChildPersonsOrDepartments
        /// and its ancestor ids. Bare person ids in the selection are ignored here.
        /// </summary>
        public List<string> GetListSelectedDepartment()
        {
            List<string> result = new List<string>();
            foreach (string id in PersonsOrDepartments)
            {
                string[] ids = id.Split(new char[] { ':' });
                if (ids.Count() > 1)
                {
                    result.AddRange(GetChildPersonsOrDepartments(ids[1]));
                    result.AddRange(GetParentsDepartments(ids[1]));
                }
            }
            return result.Distinct().ToList();
        }

        /// <summary>
        /// Like the method above, but keeps selected persons and expands departments into both
        /// person ids and "DEP:"-prefixed department ids.
        /// </summary>
        private List<string> GetListSelectedDepartmentAndPersons()
        {
            List<string> result = new List<string>();
            foreach (string id in PersonsOrDepartments)
            {
                string[] ids = id.Split(new char[] { ':' });
                if (ids.Count() > 1)
                {
                    result.AddRange(GetChildPersonsAndDepartments(ids[1]));
                }else{
                    result.Add(id);
                }
            }
            return result.Distinct().ToList();
        }
        /// <summary>
        /// Fills one shared list depth-first: the persons of depId, then "DEP:depId", then the same
        /// for each child department.
        /// </summary>
        private List<string> GetChildPersonsAndDepartments(string depId, List<string> result = null)
        {
            if (result == null) result = new List<string>();
            result.AddRange(PersonsAndDepartments.GetInstance().GetPersons(this.sectionReport).Where(x => x.DepartmentId == depId).Select(s => s.Id.ToString()));
            result.Add("DEP:" + depId);
            List<string> departments = PersonsAndDepartments.GetInstance().GetDepartments(this.sectionReport).Where(d => d.Owner_id == depId.ToString()).Select(s => s.Id).ToList();
            foreach (string dep_id in departments)
            {
                GetChildPersonsAndDepartments(dep_id, result);
            }
            return result;
        }
        /// <summary>
        /// Returns the person ids of the whole subtree, or the subtree's department ids when
        /// isOnlyDepartmentsTree is set. Recursion passes the same list down.
        /// </summary>
        protected List<string> GetChildPersonsOrDepartments(string depId, List<string> result = null)
        {
            if (result == null) result = new List<string>();
            if (!isOnlyDepartmentsTree)
            {
                result.AddRange(PersonsAndDepartments.GetInstance().GetPersons(this.sectionReport).Where(x => x.DepartmentId == depId).Select(s => s.Id));
            }
            else
            {
                result.Add(depId);
            }
            List<string> departments = PersonsAndDepartments.GetInstance().GetDepartments(this.sectionReport).Where(d => d.Owner_id == depId.ToString()).Select(s => s.Id).ToList();
            foreach (string dep_id in departments)
            {
                GetChildPersonsOrDepartments(dep_id, result);
            }
            return result;
        }

        /// <summary>
        /// Collects ancestors nearest first, but only while each owner exists in the section's
        /// departments. For example 9→4→1 with 1 having no owner gives [4,1], and an owner outside
        /// the section ends the chain there.
        /// </summary>
        protected List<string> GetParentsDepartments(string depId, List<string> result = null)
        {
            if (result == null) result = new List<string>();
            List<Department> departments = PersonsAndDepartments.GetInstance().GetDepartments(this.sectionReport);
            Department dep = departments.Where(d => d.Id == depId).SingleOrDefault();
            if (departments.Any(d => d.Id == depId) && !string.IsNullOrEmpty(dep.Owner_id) && departments.Any(d => d.Id == dep.Owner_id))
            {
                result.Add(dep.Owner_id);
                GetParentsDepartments(dep.Owner_id, result);
            }
            return result;
        }

        /// <summary>
        /// For each id whose direct owner is not itself among depIds, adds that owner and its
        /// section ancestors. When two ids share an owner, the result can hold the same id more
        /// than once.
        /// </summary>
        protected List<string> GetParentsByDepartments(List<string> depIds, List<string> result = null)
        {
            if (result == null) result = new List<string>();
            foreach (var id in depIds)
            {
                Department dep = PersonsAndDepartments.GetInstance().AllDepartments.Where(d => d.Id == id).SingleOrDefault();
                if (dep != null && !string.IsNullOrEmpty(dep.Owner_id) && !depIds.Contains(dep.Owner_id))
                {
                    result.Add(dep.Owner_id);
                    GetParentsDepartments(dep.Owner_id, result);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the full tree as a scheduler would need it, always with persons and with the
        /// selected branches expanded.
        /// </summary>
        public List<SelectTreeItem2> GetTree()
        {
            this.isOnlyDepartmentsTree = false;
            return getTree(false).ToList();
        }

        /// <summary>
        /// "#" asks for the roots. Otherwise the node id is a "DEP:x" or a bare id, and its
        /// children are built. When a list exceeds 1000 nodes it is cut to the first 500, with a
        /// notice node of id "-1" placed first.
        /// </summary>
        public List<SelectTreeItem2> GetChildDepartmentOrPersons(string type)
        {
            List<SelectTreeItem2> result;
            if (type == "#")
            {
                result = getTree().ToList();
            }
            else
            {
                string[] ids = type.Split(':');
                if (ids.Length > 1)
                {
                    result = getChailds(ids[1]).ToList();
                }else{
                    result = getChailds(type).ToList();
                }
            }
            if (result.Count > 1000)
            {
                result = result.Take(500).ToList();
                result.Insert(0, new SelectTreeItem2() { text = T("Messages", "NotAllItemsShown"), id = "-1", children = null });
            }
            return result;
        }

        /// <summary>
        /// Matches persons of the section whose first name or surname starts with searchStr,
        /// ignoring case, or whose full name contains it in lower case. It then builds only the
        /// branches that lead to those persons.
        /// </summary>
        public IEnumerable<SelectTreeItem2> FindPersons(string searchStr)
        {
            List<PersonData> pers = PersonsAndDepartments.GetInstance().GetPersons(this.sectionReport).Where(q => q.Name.StartsWith(searchStr, StringComparison.OrdinalIgnoreCase) || q.Surname.StartsWith(searchStr, StringComparison.OrdinalIgnoreCase) || q.FullName.ToLower().Contains(searchStr.ToLower())).ToList();
            List<string> ids = new List<string>();
            List<string> persIds = new List<string>();
            List<SelectTreeItem2> resReports = new List<SelectTreeItem2>();
            foreach (PersonData p in pers)
            {
                // Each matching person's department and all its ancestors are recorded in "DEP:"
                // form so getChaildsForSearch can keep exactly those branches.
                ids.Add("DEP:" + p.DepartmentId);
                ids.AddRange(GetParentsDepartments(p.DepartmentId).Select(s => "DEP:" + s));
                persIds.Add(p.Id);
            }
            List<Department> sectionDepartments = PersonsAndDepartments.GetInstance().GetDepartments(this.sectionReport);
            // A root is a department with no owner, an owner of "0", or an owner that is not in
            // this section. The same rule is used in getTree.
            List<Department> rootDepartments = sectionDepartments.Where(d => string.IsNullOrEmpty(d.Owner_id) || d.Owner_id == "0" || !sectionDepartments.Any(ad => ad.Id == d.Owner_id)).ToList();
            foreach (Department d in rootDepartments)
            {
                List<SelectTreeItem2> chails = getChaildsForSearch(d.Id, ids, persIds);
                // A root is shown only if some matched person lies beneath it.
                if (chails.Count > 0)
                resReports.Add(new SelectTreeItem2()
                {
                    id = "DEP:" + d.Id,
                    text = d.Name,
                    type = "folder",
                    state = new Dictionary<string, bool>() { { "selected", false } },
                    children = chails
                });
            }
            if (resReports.Count > 1000)
            {
                resReports = resReports.Take(500).ToList();
                resReports.Insert(0, new SelectTreeItem2() { text = T("Messages", "NotAllItemsShown2"), id = "-1", children = null });
            }
            return resReports;
        }

        /// <summary>
        /// Returns the root departments ordered by name. A root is expanded eagerly when it is
        /// selected or is an ancestor of a selected item, so the selection is visible. Otherwise
        /// its children are set to true, which leaves the node to be loaded later through
        /// GetChildDepartmentOrPersons.
        /// </summary>
        protected IEnumerable<SelectTreeItem2> getTree(bool noChildren = true)
        {
            List<string> selectedItems = PersonsOrDepartments != null ? PersonsOrDepartments.ToList() : null;
            List<string> parents = new List<string>();
            if (selectedItems != null)
                foreach (string item in selectedItems)
                {
                    string[] ids = item.Split(new char[] { ':' });
                    if (ids.Length > 1)
                    {
                        parents.AddRange(GetParentsDepartments(ids[1]));
                    }
                    else
                    {
                        // For a selected person, its own department is added along with the
                        // ancestors, so the branch holding the person is expanded too.
                        PersonData pers = PersonsAndDepartments.GetInstance().GetPersons(this.sectionReport).FirstOrDefault(q => q.Id == item);
                        if (pers != null)
                        {
                            parents.AddRange(GetParentsDepartments(pers.DepartmentId));
                            parents.Add(pers.DepartmentId);
                        }
                    }
                }
            List<Department> allowedDepartments = PersonsAndDepartments.GetInstance().GetDepartments(this.sectionReport);

            return allowedDepartments
                .Where(d => string.IsNullOrEmpty(d.Owner_id) || d.Owner_id == "0" || !allowedDepartments.Any(ad => ad.Id == d.Owner_id)).OrderBy(o => o.Name)
                .Select(d => new SelectTreeItem2()
                {
                    id = "DEP:" + d.Id,
                    text = d.Name,
                    type = "folder",
                    state = new Dictionary<string, bool>() { { "selected", _isSelect("DEP:" + d.Id) } },
                    children = PersonsOrDepartments == null ? true : (PersonsOrDepartments.Contains("DEP:" + d.Id) || parents.Contains(d.Id) ? getChailds(d.Id, parents, false) : true as object)
                });
        }
        /// <summary>
        /// Recursively keeps the child departments listed in depForSearch and appends the matched
        /// persons that sit directly in depId. No node is marked selected.
        /// </summary>
        protected List<SelectTreeItem2> getChaildsForSearch(string depId, List<string> depForSearch, List<string> persForSearch)
        {
            return PersonsAndDepartments.GetInstance().GetDepartments(this.sectionReport).Where(d => d.Owner_id == depId.ToString() && depForSearch.Contains("DEP:" + d.Id)).OrderBy(o => o.Name)
                .Select(d =>
                new SelectTreeItem2()
                {
                    id = "DEP:" + d.Id,
                    text = d.Name,
                    type = "folder",
                    state = new Dictionary<string, bool>() { { "selected", false } },
                    children = getChaildsForSearch(d.Id,depForSearch, persForSearch)
                }).Union(getPersonListForSearch(depId, persForSearch)
                ).ToList();
        }
        /// <summary>
        /// Lists the child departments of depId and expands those that are selected or listed in
        /// parents, leaving the rest as true for later loading. In the departments-only mode
        /// children are neither sorted nor followed by persons. Otherwise they are ordered by name
        /// and united with the department's persons.
        /// </summary>
        protected List<SelectTreeItem2> getChailds(string depId, List<string> parents = null, bool noChildren = true)
        {
            if (this.isOnlyDepartmentsTree)
            {
                return PersonsAndDepartments.GetInstance().GetDepartments(this.sectionReport).Where(d => d.Owner_id == depId.ToString()).Select(d =>
                {
                    SelectTreeItem2 item = new SelectTreeItem2();
                    item.id = "DEP:" + d.Id;
                    item.text = d.Name;
                    item.type = "folder";
                    item.state = new Dictionary<string, bool>() { { "selected", _isSelect("DEP:" + d.Id) } };
                    item.children = (noChildren && PersonsOrDepartments == null) ? true as object : (PersonsOrDepartments.Contains("DEP:" + d.Id) || (parents != null && parents.Contains(d.Id)) ? getChailds(d.Id, parents, false) : true as object);
                    return item;
                }).ToList();
            }
            return PersonsAndDepartments.GetInstance().GetDepartments(this.sectionReport).Where(d => d.Owner_id == depId.ToString()).OrderBy(o => o.Name)
                .Select(d =>
                {
                    SelectTreeItem2 item = new SelectTreeItem2();
                    item.id = "DEP:" + d.Id;
                    item.text = d.Name;
                    item.type = "folder";
                    item.state = new Dictionary<string, bool>() { { "selected", _isSelect("DEP:" + d.Id) } };
                    item.children = (noChildren && PersonsOrDepartments == null) ? true as object : (PersonsOrDepartments.Contains("DEP:" + d.Id) || (parents != null && parents.Contains(d.Id)) ? getChailds(d.Id, parents, false) : true as object);
                    return item;
                }
                ).Union(getPersonList(depId)
                ).ToList();
        }

        /// <summary>
        /// Person nodes of one department, ordered by surname and labelled "Surname Name
        /// Patronymic". Their id is the bare person id, which is the form stored in the selection.
        /// </summary>
        protected IEnumerable<SelectTreeItem2> getPersonList(string depId)
        {
            return PersonsAndDepartments.GetInstance().GetPersons(this.sectionReport).Where(x => x.DepartmentId == depId).OrderBy(o=>o.Surname)
                .Select(s => new SelectTreeItem2()
                {
                    id = s.Id.ToString(),
                    text = string.Format("{0} {1} {2}", s.Surname, s.Name, s.Patronymic),
                    type = "user",
                    state = new Dictionary<string, bool>() { { "selected", _isSelect(s.Id) } }
                });
        }
        /// <summary>
        /// Same as getPersonList, restricted to the persons found by a search and never
        /// pre-selected.
        /// </summary>
        protected IEnumerable<SelectTreeItem2> getPersonListForSearch(string depId, List<string> persForSearch)
        {
            return PersonsAndDepartments.GetInstance().GetPersons(this.sectionReport).Where(x => x.DepartmentId == depId && persForSearch.Contains(x.Id)).OrderBy(o => o.Surname)
                .Select(s => new SelectTreeItem2()
                {
                    id = s.Id.ToString(),
                    text = string.Format("{0} {1} {2}", s.Surname, s.Name, s.Patronymic),
                    type = "user",
                    state = new Dictionary<string, bool>() { { "selected", false } }
                });
        }

        /// <summary>
        /// A node counts as selected only if its exact id string ("DEP:x" or a bare person id) is
        /// in PersonsOrDepartments.
        /// </summary>
        private bool _isSelect(string id)
        {
            return PersonsOrDepartments != null && PersonsOrDepartments.Contains(id.ToString());
        }
        /// <summary>
        /// For a numeric id, both the department form and the bare form count as selected, unless
        /// the tree shows only departments, in which case just "DEP:&lt;id&gt;" counts.
        /// </summary>
        private bool _isSelect(int id)
        {
            if (PersonsOrDepartments != null)
            {
                if (!isOnlyDepartmentsTree) { return PersonsOrDepartments.Contains("DEP:" + id) || PersonsOrDepartments.Contains(id.ToString()); }
                return PersonsOrDepartments.Contains("DEP:" + id);
            }
            return false;
        }

    }//END CLASS
}
