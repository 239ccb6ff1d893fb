/*
 * Provides a serializable abstract report base that lets the user pick departments and people from
 * a tree, plus a date period, and then expands that pick into concrete person and department id
 * lists. Construction runs init, which loads all departments and the departments and persons for
 * the chosen section, then widens the visible departments with their ancestors so the tree can
 * reach them from a root. Tree entries use "DEP:<department id>" for departments and a bare id for
 * persons. getTree, getChailds and getPersonList build SelectTreeItem2 nodes from the shared lists
 * and mark selection through _isSelect, while the GetListSelected methods walk the same lists
 * recursively to turn selected department nodes into their subtree members. Deserialization
 * restores Period and PersonsOrDepartments and then rewrites the selection into its expanded form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.AccessManager;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.URV;
using DRAREREX.Utility;

namespace DRAREREX.Reporting.BaseURV.Models.Reports
{
    /// <summary>
    /// Базовый класс для отчетов URV
    /// </summary>
    [Serializable()]
    public abstract class BaseURVReport : ReportBase
    {
        #region Constants

        /// <summary>
        /// View-data key under which InitializeAdditionalViewData stores the allowed period type;
        /// the Period property editor reads it through the same constant.
        /// </summary>
        protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        /// <summary>
        /// Key linking the TreeView attribute on PersonsOrDepartments to its view-data entry, which
        /// InitializeAdditionalViewData registers with a null value.
        /// </summary>
        protected const string DEPARTMENTS_VIEWDATA_KEY = "DepartmentList";

        #endregion

        #region Fields

        /// <summary>
        /// When true, tree building and subtree expansion work with departments only: _isSelect
        /// matches only "DEP:" entries, getChailds omits persons, and GetChildPersonsOrDepartments
        /// collects department ids instead of person ids. GetTree sets it, and nothing here resets
        /// it.
        /// </summary>
        protected bool isOnlyDepartmentsTree;

        #endregion

        #region Properties

        /// <summary>
        /// Список id доступных подразделений пользователя 
        /// </summary>
        protected List<string> departmentsIds { get; set; }

        /// <summary>
        /// Список всех подразделений
        /// </summary>
        protected List<Department> allDepartments { get; set; }

        /// <summary>
        /// Список доступных подразделений пользователя
        /// </summary>
        protected List<Department> departments { get; set; }

        /// <summary>
        /// Список доступных персон
        /// </summary>
        protected List<PersonData> persons { get; set; }

        /// <summary>
        /// подразделения и персоны
        /// </summary>
        [LocalizedDisplayName("PersonsOrDepartments")]
        [TreeView(DEPARTMENTS_VIEWDATA_KEY, IsRequired = true, LoadOnDemand = true, LoadOnDemandMethod = "GetChildDepartmentOrPersons", HowReturnData = HowReturnDataEnum.OnlyId, MethodGetDataForSheduler = "GetTree")]
        public virtual IEnumerable<string> PersonsOrDepartments { get; set; }

        /// <summary>
        /// Период
        /// </summary>
        [LocalizedDisplayName("Period")]
		[PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        public virtual DateTimePeriod Period
        {
            get;
            set;
        }

        #endregion
        
        /// <summary>
        /// Chooses the storage that init loads departments and persons from; any value other than
        /// AccessManager takes the work-time branch.
        /// </summary>
        protected PluginType sectionReport = PluginType.AccessManager;

        #region Constructor(s)

        /// <summary>
        /// Period is created and sectionReport assigned before init runs, because init reads
        /// sectionReport to pick its data source.
        /// </summary>
        protected BaseURVReport(PluginType type, string browser = "IE")
        {
            Period = new DateTimePeriod();
            this.sectionReport = type;
            this.init();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Restores a saved report. sectionReport is set to AccessManager here, so init loads the
        /// access-manager departments and persons before the stored selection is read, and the
        /// expansion at the end walks those lists.
        /// </summary>
        protected BaseURVReport(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            this.sectionReport = PluginType.AccessManager;
            this.init();
            // Both values are read under their property names, matching the keys written by
            // GetObjectData.
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName<DateTimePeriod>(() => Period), typeof(DateTimePeriod));
            // The stored list is then replaced by its expanded form, e.g. a saved "DEP:5" becomes
            // "DEP:5", its persons and every nested department with its persons, while bare person
            // ids stay as they are and repeats are dropped.
            PersonsOrDepartments = (IEnumerable<string>) info.GetValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => PersonsOrDepartments), typeof (IEnumerable<string>));
            //сформируем список выбранных подразделений и персон для корректного сохранения
            PersonsOrDepartments = this.GetListSelectedDepartmentAndPersons();
        }

        /// <summary>
        /// Writes Period and PersonsOrDepartments under their property names after the base data,
        /// which is what the deserializing constructor reads back.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName<DateTimePeriod>(() => Period), Period);
            si.AddValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => PersonsOrDepartments), PersonsOrDepartments);
        }

        /// <summary>
        /// Fills allDepartments, departments, persons and departmentsIds. Example: if only
        /// department 7 is available and its owner chain is 3 then 1, parentsAll becomes [3, 1, 7],
        /// so departments ends up holding 1, 3 and 7 taken from allDepartments, and the tree can be
        /// opened from root 1 down to 7.
        /// </summary>
        protected virtual void init()
        {
            this.allDepartments = AccessManagerStorage.GetInstance().GetDepartments().ToList();

            // Both branches pass null to the storage call; only this flag picks access-manager
            // versus work-time data.
            if (sectionReport == PluginType.AccessManager)
            {
                this.departments = AccessManagerStorage.GetInstance().GetAvailableAMDepartments(null).ToList();
                this.persons = PD.GetPersons(PluginType.AccessManager);
            }
            else
            {
                this.departments = WorkTimeStorageNew.GetInstance().GetAvailableWTDepartments(null).ToList();
                this.persons = PD.GetPersons(PluginType.WorkTime);
            }

            // At this point the ids are only the user's available departments; they are recomputed
            // below once ancestors are added.
            this.departmentsIds = departments.Select(s => s.Id).ToList();

            //получим список для родительских подразделений выбранных подразделений
            var parentsAll = this.GetParentsByDepartments(this.departmentsIds);
            //добавим к родительским подразделениям и отдельные подразделения
            parentsAll.AddRange(this.departmentsIds);
            //оставим доступные подразделения вместе с их родительскими
            this.departments = allDepartments.Where(q => parentsAll.Contains(q.Id)).ToList();
            //сохраним id подразделений для дерева
            this.departmentsIds = departments.Select(s => s.Id).ToList();
        }

        /// <summary>
        /// Initializes the additional view data.
        /// </summary>
        /// <param name="data">The data.</param>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            data.Add(DEPARTMENTS_VIEWDATA_KEY, null);
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, getAvailablePeriodTypes());
            // Registered under the same name as the TreeView LoadOnDemandMethod, so child nodes
            // are loaded through this delegate.
            data.Add("GetChildDepartmentOrPersons", (Func<string, IEnumerable<SelectTreeItem2>>)GetChildDepartmentOrPersons);
        }

        /// <summary>
        /// Возвращает список id отобранных персон
        /// </summary>
        /// <returns></returns>
        protected List<string> GetListSelectedPersons()
        {
            // Expands the selection into ids: a department entry contributes what
            // GetChildPersonsOrDepartments returns for it and all nested departments (persons
            // normally, department ids in departments-only mode), and a bare id is added once. The
            // duplicate check applies only to bare ids, not to ids reached through departments.
            var person = new List<string>();
            foreach (var persDep in PersonsOrDepartments)
            {
                // Entries are either "DEP:n" for a department or a bare person id.
                var data = persDep.Split(':');
                // Any entry containing a colon counts as a department, and the part after the
                // first colon is taken as its id.
                if (data.Count() > 1)
                {
                    person.AddRange(GetChildPersonsOrDepartments(data[1]));
                }
                else if (!person.Contains(persDep))
                {
                    person.Add(persDep);
                }
            }
            return person;
        }


        /// <summary>
        /// Возвращает список id отобранных dep
        /// </summary>
        /// <returns></returns>
        public List<string> GetListSelectedDepartment()
        {
            // For each "DEP:" entry it adds the subtree result of GetChildPersonsOrDepartments
            // (department ids when isOnlyDepartmentsTree is set, person ids otherwise) plus all
            // ancestor ids from allDepartments. Bare entries are skipped, and Distinct removes
            // repeats.
            var depart = new List<string>();
            foreach (var persDep in PersonsOrDepartments)
            {
                var data = persDep.Split(':');
                if (data.Count() > 1)
                {
                    depart.AddRange(GetChildPersonsOrDepartments(data[1]));
                    depart.AddRange(GetParentsDepartments(data[1]));
                }
            }
            return depart.Distinct().ToList();
        }

        /// <summary>
        /// Called from the deserializing constructor to store the selection in expanded form; both
        /// person ids and "DEP:" ids are kept, so _isSelect and getTree can mark nested nodes.
        /// </summary>
        private List<String> GetListSelectedDepartmentAndPersons()
        {
            var data = new List<String>();
            foreach (var persDep in PersonsOrDepartments)
            {
                var dataSplit = persDep.Split(':');
                if (dataSplit.Count() > 1)
                {
                    data.AddRange(GetChildPersonsAndDepartments(dataSplit[1]));
                }
                else
                {
                    data.Add(persDep);
                }
            }
            return data.Distinct().ToList();
        }

        /// <summary>
        /// Depth-first walk over departments that adds the persons of depId, then "DEP:"+depId,
        /// then recurses into each child department, with every level appending to the one list
        /// passed down. Example: department 2 with person 10 and child 4 holding person 11 gives
        /// [10, DEP:2, 11, DEP:4].
        /// </summary>
        private List<String> GetChildPersonsAndDepartments(string depId, List<String> result = null)
        {
            if (result == null) result = new List<String>();

            //получим id персон
            result.AddRange(persons.Where(x => x.DepartmentId == depId)
                                   .Select(s => s.Id));
            //подразделение
            result.Add("DEP:" + depId);

            //получим id подразделений
            var depIds = departments.Where(d => d.Owner_id == depId)
                                    .Select(s => s.Id)
                                    .ToList();
            //запускаем рекурсию для подразделений 
            foreach (var id in depIds)
            {
                GetChildPersonsAndDepartments(id, result);
            }
            return result;
        }


        /// <summary>
        /// Возвращает список id для дочерних подразделений и сотрудников, кроме сотрудников дочерних подразделений
        /// </summary>
        /// <param name="depId"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        protected List<string> GetChildPersonsOrDepartments(string depId, List<string> result = null)
        {
            if (result == null) result = new List<string>();

            //получим id персон
            if (!isOnlyDepartmentsTree)
            {
                // Persons are matched by DepartmentId, and recursion follows only the departments
                // list, so departments outside the user's widened set are never visited.
                result.AddRange(persons.Where(x => x.DepartmentId == depId)
                                      .Select(s => s.Id));
            }
            else
            {
                // In departments-only mode each visited department adds its own id, so department
                // 2 with child 4 gives [2, 4].
                result.Add(depId);
            }

            //получим id подразделений
            var depIds = departments.Where(d => d.Owner_id == depId)
                                    .Select(s => s.Id)
                                    .ToList();
            //запускаем рекурсию для подразделений 
            foreach (var id in depIds)
            {
                GetChildPersonsOrDepartments(id, result);
            }
            return result;
        }

        /// <summary>
        /// Возвращает список id для родительских подразделений 
        /// </summary>
        /// <param name="depId"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        protected List<string> GetParentsDepartments(string depId, List<string> result = null)
        {
            // Climbs Owner_id links in allDepartments, nearest parent first; an unknown id or an
            // empty Owner_id stops the walk. Example: 7 owned by 3 owned by 1 gives [3, 1].
            if (result == null) result = new List<string>();

            //получим подразделение
            var dep = allDepartments.Where(d => d.Id == depId).SingleOrDefault();
            if (dep != null && !string.IsNullOrEmpty(dep.Owner_id))
            {
                result.Add(dep.Owner_id);
                GetParentsDepartments(dep.Owner_id, result);
            }
            return result;
        }

        /// <summary>
        /// Возвращает list id для родительских подразделений для списка подразделений
        /// </summary>
        /// <param name="depIds"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        protected List<string> GetParentsByDepartments(List<string> depIds, List<string> result = null)
        {
            if (result == null) result = new List<string>();
            foreach (var id in depIds)
            {
                //получим подразделение
                var dep = allDepartments.Where(d => d.Id == id).SingleOrDefault();
                // The walk is skipped when the direct owner is itself in depIds, since that
                // owner's chain comes from its own entry. Ancestors shared by several ids can be
                // added more than once; init only uses the result through Contains.
                if (dep != null && !string.IsNullOrEmpty(dep.Owner_id) && !depIds.Contains(dep.Owner_id))
                {
                    result.Add(dep.Owner_id);
                    GetParentsDepartments(dep.Owner_id, result);
                }
            }
            return result;
        }

        #endregion
        
        /// <summary>
        /// Метод для получения дерева для Scheduler
        /// </summary>
        /// <returns></returns>
        public List<SelectTreeItem2> GetTree()
        {
            // Switches this instance to departments-only mode before building, so the scheduler
            // tree holds folders only, and the flag stays set for later calls.
            isOnlyDepartmentsTree = true;
            return getTree(false).ToList();
        }

        /// <summary>
        /// Метод для построения дочернего дерева подразделений
        /// </summary>
        /// <returns></returns>
        public List<SelectTreeItem2> GetChildDepartmentOrPersons(string type)
        {
            // "#" requests the top level. Otherwise the node id is either "DEP:<id>" or a bare id,
            // and in both cases that id is used as the owner when looking up children.
            if (type == "#")
            {
                return getTree().ToList();
            }
            var data = type.Split(':');
            if (data.Length > 1)
            {
                return getChailds(data[1]).ToList();
            }
            else
            {
                return getChailds(type).ToList();
            }
        }
        
        /// <summary>
        /// Доступные форматы отчета
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            // Only Excel and PDF output is offered.
            return new[]
            {
                ReportFormat.Xlsx, 
                ReportFormat.Pdf
            };
        }

        #region Tree

        /// <summary>
        /// Метод для получения дерева подразделенй
        /// </summary>
        /// <returns></returns>
        protected IEnumerable<SelectTreeItem2> getTree(bool noChildren = true)
        {
            // Выбранные узлы
            var selectIds = PersonsOrDepartments != null ? PersonsOrDepartments.ToList() : null;
            // Ancestor ids of every selected node, so folders on a path to a selection are built
            // expanded instead of being left for on-demand loading.
            List<string> parents = new List<string>();
            //сформируем список родительских подразделений
            if (selectIds != null)
            {
                foreach (var item in selectIds)
                {
                    var data = item.Split(':');
                    if (data.Length > 1)
                    {
                        parents.AddRange(GetParentsDepartments(data[1]));
                    }
                    else
                    {
                        // A bare id that matches no person is ignored. For a selected person, its
                        // department and that department's ancestors are added, so the tree opens
                        // down to the person.
                        var person = persons.FirstOrDefault(q => q.Id == item);
                        if (person != null)
                        {
                            //сотрудник выбран
                            parents.AddRange(GetParentsDepartments(person.DepartmentId));
                            parents.Add(person.DepartmentId); //берем department родителя 
                        }
                    }
                }
            }

            //получим корневые подразделения
            var rootDepartments = departments.Where(d => String.IsNullOrEmpty(d.Owner_id));

            // Roots are departments without Owner_id. children is either true, meaning load on
            // demand, or a prebuilt list when the root is selected or lies above a selection.
            // Example: with "DEP:7" selected and ancestors [3, 1], root 1 is expanded, and
            // getChailds receives parents and expands 3 in turn.
            return rootDepartments.Select(d => new SelectTreeItem2
            {
                id = "DEP:" + d.Id,
                text = d.Name,
                type = "folder",
                state = new Dictionary<string, bool> { { "selected", _isSelect(d.Id) } },//Если список пустой то нет выделенных пункто и не нужно формировать список 
                children = PersonsOrDepartments == null ? (object)true : (PersonsOrDepartments.Contains("DEP:" + d.Id) || parents.Contains(d.Id)) ? getChailds(d.Id, parents, false) : (object)true
            });
        }

        /// <summary>
        /// Получить список дочерних элементов, включая дочерние личности
        /// </summary>
        /// <param name="depId"></param>
        /// <returns></returns>
        protected List<SelectTreeItem2> getChailds(string depId, List<string> parents = null, bool noChildren = true)
        {
            // Folder-only children. When noChildren is false and a selection exists, a child is
            // expanded if it is selected or listed in parents, recursing with the same parents
            // list; otherwise children is true.
            if (isOnlyDepartmentsTree)
            {
                //отобразим только подразделения 
                return departments.Where(d => d.Owner_id == depId)
                                      .Select(d => new SelectTreeItem2
                                      {
                                          id = "DEP:" + d.Id,
                                          text = d.Name,
                                          type = "folder",
                                          state = new Dictionary<string, bool> { { "selected", _isSelect(d.Id) } },
                                          children = noChildren && PersonsOrDepartments == null ? (object)true : (PersonsOrDepartments.Contains("DEP:" + d.Id) || (parents != null && parents.Contains(d.Id))) ? getChailds(d.Id, parents, false) : (object)true
                                      })
                                      .ToList();
            }
            else
            {
                // Same folder children as the branch above, with the persons of depId appended
                // through Union.
                return departments.Where(d => d.Owner_id == depId)
                                      .Select(d => new SelectTreeItem2
                                      {
                                          id = "DEP:" + d.Id,
                                          text = d.Name,
                                          type = "folder",
                                          state = new Dictionary<string, bool> { { "selected", _isSelect(d.Id) } },
                                          children = noChildren && PersonsOrDepartments == null ? (object)true : (PersonsOrDepartments.Contains("DEP:" + d.Id) || (parents != null && parents.Contains(d.Id))) ? getChailds(d.Id, parents, false) : (object)true
                                      })
                                      .Union(getPersonList(depId))
                                      .ToList();
            }
        }

        /// <summary>
        /// Получить список личностей
        /// </summary>
        /// <param name="depId"></param>
        /// <returns></returns>
        protected IEnumerable<SelectTreeItem2> getPersonList(string depId)
        {
            // Person leaves sorted by surname and labelled "Surname Name Patronymic"; they carry
            // no children value.
            return persons.Where(x => x.DepartmentId == depId)
                                  .OrderBy(o => o.Surname)
                                  .Select(s => new SelectTreeItem2
                                  {
                                      id = s.Id,
                                      text = string.Format("{0} {1} {2}", s.Surname, s.Name, s.Patronymic),
                                      type = "user",
                                      state = new Dictionary<string, bool> { { "selected", _isSelect(s.Id) } }
                                  });
        }

        /// <summary>
        /// Метод возвращает true если в  списке выбранных дерева нашел относящийся к этому элементу id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private Boolean _isSelect(string id)
        {
            // With no selection nothing is marked. Otherwise a department matches by its "DEP:"
            // form, and outside departments-only mode any id also matches bare, which is how
            // person nodes become selected.
            if (PersonsOrDepartments != null)
            {
                if (!isOnlyDepartmentsTree)
                {
                    return PersonsOrDepartments.Contains("DEP:" + id) || PersonsOrDepartments.Contains(id);
                }
                else
                {
                    return PersonsOrDepartments.Contains("DEP:" + id);
                }

            }
            else
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Возвращает доступные периоды
        /// </summary>
        /// <returns></returns>
        protected virtual DatePeriodType? getAvailablePeriodTypes()
        {
            // Allows any month range; subclasses can override this to change what the period
            // editor offers.
            return DatePeriodType.AnyMonths;
        }
    }
}
