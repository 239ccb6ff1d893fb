/*
 * Loads persons, departments, access levels, readers and operator rights from the Intellect
 * database into one process-wide cache, and answers lookups from that cache. GetInstance creates
 * the single instance, and its constructor runs init, which loads once and then starts a timer
 * that reloads every 70 minutes; Update reloads on demand. Each load builds everything into locals
 * first: persons with their levels, schedules and root departments, the reader tree with each
 * reader's levels and persons, and operators with per-plugin sections. It then swaps them into the
 * public properties under locker2. Lookups resolve the web user through CurrentOperator; two
 * further methods read and upsert PersonColumns in the report system database.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Web;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Localization;
using MoreLinq;
using DRAREREX.Logging;
using DRAREREX.Reporting.SharedFunctionality.Types;

namespace DRAREREX.Reporting.SharedFunctionality
{
    /// <summary>
    /// Process-wide cache of persons, departments, readers and operator sections; use GetInstance,
    /// since the constructor is private.
    /// </summary>
    public class PersonsAndDepartments
    {
        /// <summary>
        /// Replaced as a whole on each successful reload, never edited in place.
        /// </summary>
        public List<Department> AllDepartments { get; set; }
        /// <summary>
        /// Each person carries the resolved level_id string, its Levels, its Workschedules and,
        /// when the department has an owner chain, its root department.
        /// </summary>
        public List<PersonData> AllPersons { get; set; }

        /// <summary>
        /// Flat list of readers, root and child alike; the tree is expressed through
        /// ParentId/ParentType, with roots having no Parent.
        /// </summary>
        public List<PointPassAndAccessLevels> AllPointPassWithLevelAccess { get; set; }
        /// <summary>
        /// Filled by ClearAll/AddRange on reload rather than reassigned, so code holding this
        /// object sees the new operators.
        /// </summary>
        public Operators Operatorses { get; set; }
        private static PersonsAndDepartments _instance;

        /// <summary>
        /// Holds the reload timer so it stays referenced; each init call replaces it with a new
        /// one.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// Reset to true at the start of every load and set false when a load throws; Update
        /// returns it.
        /// </summary>
        private bool IsInSuccessState;

        public Operator CurrentOperator
        {
            get
            {
                // Outside a web request there is no HttpContext, so the lookup falls back to the
                // "anonymous" operator that every load adds.
                return Operatorses[HttpContext.Current != null ? HttpContext.Current.User.Identity.Name : "anonymous"];
            }
        }

        private PersonsAndDepartments()
        {
            IsInSuccessState = true;
            Operatorses = new Operators();
            // The whole first load runs here, synchronously, so the first GetInstance call blocks
            // until the database reads finish.
            init();
        }

        /// <summary>
        /// Guards creation of the singleton only.
        /// </summary>
        private static object locker = new object();
        /// <summary>
        /// Taken while a load publishes its results, so the property swap and the operator section
        /// rebuild happen as one step.
        /// </summary>
        private static object locker2 = new object();


        //Собираем дерево по считывателей
        private IList<PointPassAndAccessLevels> getReaders(List<PersonData> allPersons, List<AccessLevels> levels)
        {
            List<ReaderAccessLevel> readersAccess;
            // Each row ties a level id (main_id) to one reader, keyed by reader_id plus
            // reader_type; fillReaderAccessLevelsAndPersons matches readers against it.
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
                readersAccess = ctx.Database
                    .SqlQuery<ReaderAccessLevel>("select main_id, reader_id, reader_type from OBJ_LEVEL_READER")
                    .ToList();
            // Top-level readers from the Intellect core service; they may already carry their
            // child points in PointsArray.
            var allPointPassWithLevelAccess = IntellectCoreHttp.Instance.GetReaders().ToList();
            Log.Info($"DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.getReaders() load parent readers: {allPointPassWithLevelAccess.Count}");
            // Reader types of the top-level readers; they anchor the type-hierarchy walk and are
            // exempt from the child-type check further down.
            var ACRtypes = allPointPassWithLevelAccess.Select(p => p.ReaderType).Distinct().ToList();
            // When no top-level reader came with PointsArray, the child tree is rebuilt from
            // database procedures instead.
            var isTreeExist = allPointPassWithLevelAccess.Any(e => e.PointsArray != null);
            if (!isTreeExist)
            {
                //Даем id дочерним считывателям и их типы
                const string sql = @"exec [dbo].[wt2_get_child_readers] @readers_list";

                // The procedure receives the top-level types as one comma-joined string.
                SqlParameter readersListParameter = new SqlParameter
                {
                    Value = string.Join(",", ACRtypes),
                    DbType = System.Data.DbType.String,
                    ParameterName = "readers_list",
                };

                List<PointPassAndAccessLevels> children;

                using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
                {
                    children = ctx.Database
                        .SqlQuery<PointPassAndAccessLevels>(@sql, readersListParameter).ToList();
                }
                var tt = new List<PointPassAndAccessLevels>();
                // A failure here is only logged; tt stays empty, and the tree is built from the
                // procedure children alone.
                try
                {
                    using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
                    {
                       tt = ctx.Database
                            .SqlQuery<PointPassAndAccessLevels>(@"exec [dbo].[wt2_get_readers_of_access_with_parent]").ToList();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "PersonsAndSepartments error load dbReaders");
                }

                List<TypeTree> types;
                using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
                {
                    types = (ctx.Database.SqlQuery<TypeTree>(@"SELECT objtype, parent_type FROM OBJTYPE").ToList());
                }
                // A reader whose Parent key ("ReaderId:ReaderType") matches no reader in the list
                // is turned into a root by clearing both parent fields.
                allPointPassWithLevelAccess
                    .Where(p => allPointPassWithLevelAccess.All(p2 => p.Parent != p2.ReaderId + ":" + p2.ReaderType))
                    .ForEach(p =>
                {
                    p.ParentId = null;
                    p.ParentType = null;
                });

                // Walks each child's type up the OBJTYPE hierarchy until it reaches a top-level
                // type, adding 2 to offset per step. The parent id is then the child id minus its
                // last offset characters: one step up from child "1203" gives parent "12" of that
                // type. If the walk never reaches a top-level type, the child keeps the parent
                // fields the procedure returned. An offset longer than the id throws, and the load
                // fails.
                foreach (var item in children)
                {
                    var current = types.FirstOrDefault(o => o.objtype == item.ReaderType);
                    int offset = 0;
                    while (current != null && !ACRtypes.Contains(current.objtype))
                    {
                        current = types.FirstOrDefault(o => o.objtype == current.parent_type);
                        offset += 2;
                    }
                    if (current != null)
                    {
                        item.ParentType = current.objtype;
                        var parentReader = allPointPassWithLevelAccess.FirstOrDefault(
                            p => p.ReaderType == current.objtype && p.ReaderId == item.ReaderId.Substring(0, item.ReaderId.Length - offset));
                        // When no top-level reader has the derived id, ParentType stays set but
                        // ParentId is null.
                        item.ParentId = ReferenceEquals(parentReader, null) ? null : parentReader.ReaderId;
                    }
                }
                allPointPassWithLevelAccess.AddRange(children);
                //Добавлен двочерних считыватлей
                foreach (var dbReader in tt)
                {
                    var reader =
                        allPointPassWithLevelAccess.FirstOrDefault(
                            r => r.ReaderId == dbReader.ReaderId && r.ReaderType == dbReader.ReaderType);

                    if (reader == null)
                        allPointPassWithLevelAccess.Add(dbReader);
                    else if (!string.IsNullOrEmpty(dbReader.Parent))
                        {
                            reader.ParentType = dbReader.ParentType;
                            reader.ParentId = dbReader.ParentId;
                        }
                    
                }
            }
            // Runs whether or not the tree was rebuilt. Any reader whose Parent key points outside
            // the list becomes a root, so the recursive walks below start only from readers that
            // are present.
            foreach (var item in allPointPassWithLevelAccess)
            {
                if (!allPointPassWithLevelAccess.Any(r => r.ReaderId + ":" + r.ReaderType == item.Parent))
                {
                    item.ParentId = null;
                    item.ParentType = null;
                }
            }

            // Strips, from each inner reader's PointsArray, points that a descendant already
            // lists, so a point ends up under the deepest reader that claims it.
            foreach (var parent in allPointPassWithLevelAccess.Where(r => r.Parent == null))
            {
                removeExtraChildrenFromPointPass(allPointPassWithLevelAccess, parent);
            }
            // Lazy query over the list; new entries go to newReaders and are added only after the
            // loop, since adding to the list during enumeration would throw.
            var childrens = allPointPassWithLevelAccess.Where(r => r.PointsArray != null && r.PointsArray.Any(ch => !allPointPassWithLevelAccess.Any(pr => pr.ReaderId == ch.Id && pr.ReaderType == ch.Type)));
            var newReaders = new List<PointPassAndAccessLevels>();
            foreach (var reader in childrens)
            {
                foreach (var child in reader.PointsArray)
                {
                    if (!allPointPassWithLevelAccess.Any(r => r.ReaderId == child.Id && r.ReaderType == child.Type))
                    {
                        // Each point that has no reader entry of its own becomes a child reader of
                        // the reader that lists it.
                        newReaders.Add(new PointPassAndAccessLevels
                        {
                            ReaderId = child.Id,
                            ReaderName = child.Name,
                            ReaderType = child.Type,
                            ParentId = reader.ReaderId,
                            ParentType = reader.ReaderType
                        });
                    }
                }
            }
            allPointPassWithLevelAccess.AddRange(newReaders);
        
            /*
             *  Проверка на тип считывателя. Уделение невалидных считывателей
             */
            var types2 = allPointPassWithLevelAccess.Where(r => ACRtypes.All(acr => acr != r.ReaderType)).Select(r => r.ReaderType).Distinct().ToList();
            // types2 holds every non-top-level reader type; the procedure returns the subset it
            // accepts as child reader types.
            const string sqlt = @"exec [dbo].[wt2_is_child_reader_type] @readers_list";

            SqlParameter readersListParameter2 = new SqlParameter
            {
                Value = string.Join(",", types2),

                DbType = System.Data.DbType.String,
                ParameterName = "readers_list",
            };
            var types3 = new List<string>();
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                types3 = ctx.Database
                    .SqlQuery<string>(sqlt, readersListParameter2)
                    .ToList();
            }

            var del1 = new List<PointPassAndAccessLevels>();
            // Each rejected type is removed: its readers are marked for deletion, their children
            // are re-parented to the removed reader's parent, and the removed reader is dropped
            // from its parent's PointsArray, so the tree stays connected.
            foreach (var t in types2.Except(types3))
            {
                var current = allPointPassWithLevelAccess.Where(p => p.ReaderType == t).ToList();
                if (current.Any())
                    del1.AddRange(current);
                foreach (var reader in current)
                {
                    foreach (
                        var child in
                            allPointPassWithLevelAccess.Where(
                                r => r.ParentId == reader.ReaderId && r.ParentType == reader.ReaderType))
                    {
                        child.ParentId = reader.ParentId;
                        child.ParentType = reader.ParentType;
                    }
                    var parent =
                        allPointPassWithLevelAccess.Where(
                            p => p.ReaderType == reader.ParentType && p.ReaderId == reader.ParentId).FirstOrDefault();
                    if (parent != null && parent.PointsArray != null)
                    {
                        parent.PointsArray =
                            parent.PointsArray.Where(ch => ch.Id != reader.ReaderId || ch.Type != reader.ReaderType).ToList();
                    }
                }
            }
            // Except also yields distinct elements, so entries equal under the type's equality
            // collapse to one.
            allPointPassWithLevelAccess = allPointPassWithLevelAccess.Except(del1).ToList();

            /*
             * Проверяем, что считыватель является считывателем пропуска
             */
            var target = string.Join(",", allPointPassWithLevelAccess.Select(r => r.ReaderType).Distinct());
            // The procedure receives all remaining reader types joined by commas and returns those
            // it treats as access-event reader types.
            const string sql2 = @"exec [dbo].[wt2_is_reader_type] @reader_types_list";


            SqlParameter readersTypesListParameter = new SqlParameter
            {
                Value = target,

                DbType = System.Data.DbType.String,
                ParameterName = "reader_types_list",
            };
            List<string> targetTypes;

            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                targetTypes = ctx.Database
                    .SqlQuery<string>(@sql2, readersTypesListParameter)
                    .ToList();
            }

            foreach (var r in allPointPassWithLevelAccess)
            {
                // A reader whose type the procedure did not return gets HasAccessEvent = false.
                r.HasAccessEvent = targetTypes.Any(t => r.ReaderType == t);
            }
            // Level and person assignment starts from roots with null parent levels and recurses
            // down the ParentId/ParentType links.
            foreach (var r in allPointPassWithLevelAccess.Where(r => r.Parent == null))
            {
                fillReaderAccessLevelsAndPersons(allPointPassWithLevelAccess, readersAccess, levels, allPersons, r, null);
            }

            return allPointPassWithLevelAccess;
        }

        /// <summary>
        /// Заполняем считыватели уровнями доступа и людьми
        /// </summary>
        /// <param name="allPointPassWithLevelAccess">Точки входа проходов с уровнями доступа</param>
        /// <param name="readersAccess">Уровни доступа считывателей</param>
        /// <param name="levels">Уровни доступа</param>
        /// <param name="allPersons">Все люди</param>
        /// <param name="currentReader">Текущий считыватель</param>
        /// <param name="parentLevels">Уровни доступа родителя</param>
        private void fillReaderAccessLevelsAndPersons(List<PointPassAndAccessLevels> allPointPassWithLevelAccess, List<ReaderAccessLevel> readersAccess, List<AccessLevels> levels, List<PersonData> allPersons, PointPassAndAccessLevels currentReader,
            List<string> parentLevels)
        {
            // Level ids bound directly to this reader. With none, a reader that has a parent
            // inherits the parent's resolved ids, so a child with no own binding shows the same
            // persons as its parent; a root with none stays without levels.
            var cLevel = readersAccess.Where(a => currentReader.ReaderId == a.reader_id && currentReader.ReaderType == a.reader_type).Select(a => a.main_id).ToList();
            if (cLevel == null || !cLevel.Any())
            {
                if (!string.IsNullOrEmpty(currentReader.Parent))
                    cLevel = parentLevels;
            }
            if (currentReader.PointsArray == null)
            {
                // PointsArray is made non-null for every reader visited, so later consumers need
                // no null check on it.
                currentReader.PointsArray = new List<PointPass>();
            }
            // An empty list is stored as null, and on that path PersonIdArray, DepartmentIdArray
            // and Levels are left untouched.
            currentReader.LevelIds = (cLevel == null || !cLevel.Any()) ? null : cLevel;
            if(currentReader.LevelIds != null && currentReader.LevelIds.Any())
            {
                // A person's level_id containing "*" matches every reader with levels. Otherwise
                // the comma-split ids are tested with ContainsAny against this reader's LevelIds;
                // an empty level_id never matches.
                var p = allPersons.Where(q =>
                {
                    if (!string.IsNullOrEmpty(q.level_id))
                    {
                        if (!q.level_id.Contains("*"))
                            return q.level_id.Split(new char[] { ',' }).ContainsAny(currentReader.LevelIds);
                        else
                            return true;
                    }
                    return false;
                }).ToList();
                // Department ids are taken from the matched persons and deduplicated, so only
                // departments with at least one matching person appear.
                currentReader.PersonIdArray = p.Select(s => s.Id).ToArray();
                currentReader.DepartmentIdArray = p.Select(s => s.DepartmentId).Distinct().ToArray();
                currentReader.Levels = levels.Where(q => currentReader.LevelIds.Contains(q.id)).ToArray();
            }
            // Children get this reader's resolved LevelIds, inherited ones included, so
            // inheritance chains through several levels.
            foreach (var r in allPointPassWithLevelAccess.Where(r => r.ParentId == currentReader.ReaderId && r.ParentType == currentReader.ReaderType))
            {
                fillReaderAccessLevelsAndPersons(allPointPassWithLevelAccess, readersAccess, levels, allPersons, r, currentReader.LevelIds);
            }

        }

        /// <summary>
        /// Returns a leaf's own points; for an inner reader, it returns the points gathered from
        /// its descendants' leaves. Example: root R with child C whose PointsArray is {p1}, and R
        /// listing {p1, p2}, leaves R with {p2}, and the call returns {p1}.
        /// </summary>
        private List<PointPass> removeExtraChildrenFromPointPass(List<PointPassAndAccessLevels> readers, PointPassAndAccessLevels currentReader)
        {
            var children =
                readers.Where(r => r.Parent == currentReader.ReaderId + ":" + currentReader.ReaderType);
            var result = new List<PointPass>();
            if (children.Count() == 0)
            {
                if (currentReader.PointsArray != null)
                {
                    // The leaf's own list object is returned, not a copy; callers only read it.
                    return currentReader.PointsArray;
                }
                else
                {
                    return new List<PointPass>();
                }
            }
            foreach (var child in children)
            {
                var list = removeExtraChildrenFromPointPass(readers, child);
                result.AddRange(list);
            }
            if (currentReader.PointsArray != null)
            {
                // Points are compared by Id and Type; entries of this reader's list that no
                // descendant leaf claims remain.
                currentReader.PointsArray.RemoveAll(p => result.Any(c => c.Id == p.Id && c.Type == p.Type));
            }
            // The result excludes this reader's own remaining points, so an ancestor only loses
            // points listed at leaf level below it.
            return result;
        }

        private class Reader
        {
            public string PersonId { get; set; }
            public string ReaderType { get; set; }
            public string Type { get; set; }
            public string Id { get; set; }
        }

        private void _init()
        {
            // Marks the run as successful up front; only the catch below turns it false.
            IsInSuccessState = true;
            try
            {
                using (DRAREREX_DBContext ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
                {
                    Log.Info("DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init() start");

                    var allDepartments = ctx.Database.SqlQuery<Department>("SELECT id as Id, name, Owner_id FROM obj_department").ToList();

                    // Each optional column that exists in obj_person adds an aliased select item
                    // ending in a comma, so the "{0}" slot in the query stays valid whether zero
                    // or all four are present.
                    string optionalColumns = "";

                    if (CheckExistFiledOnPerson("contractNum"))
                    {
                        optionalColumns += "p.contractNum as ContractNumber,";
                    }

                    if (CheckExistFiledOnPerson("personnelCat"))
                    {
                        optionalColumns += "p.personnelCat as Category,";
                    }

                    if (CheckExistFiledOnPerson("specialty"))
                    {
                        optionalColumns += "p.specialty as Specialty,";
                    }

                    if (CheckExistFiledOnPerson("course"))
                    {
                        optionalColumns += "p.course as Course,";
                    }

                    // level_id is resolved in SQL. An empty person value takes the department's; a
                    // value starting with ',' is appended to the department's (department "3,4"
                    // and person ",7" give "3,4,7"); any other value replaces it. IsOperator is 1
                    // when the person has a non-empty login in OBJ_RIGHTS_PERSON.
                    var query = @"SELECT p.id as Id, p.external_id as ExternalId, p.name as surname, p.surname as name, p.patronymic, p.tabnum, 
                                                                    p.post, p.card, p.[begin] as 'Begin',  p.auto_brand as AutoBrand, p.auto_number as AutoNumber, p.phone as Phone,
                                                                    p.card_date as CardCreatedDate, p.card as CardNumber, p.facility_code as CardCode, {0}
                                                                    d.id as DepartmentId, d.name as DepartmentName, p.pin as PinCode, p.expired, p.comment as CommentOfCard,
	                                                                case when len(cast (p.level_id as nvarchar(max)))>0 
	                                                                    then case when SUBSTRING(p.level_id, 1,1) = ',' 
	                                                                        then  cast (d.level_id as nvarchar(max)) + cast (p.level_id as nvarchar(max))
	                                                                        else cast (p.level_id as nvarchar(max))
	                                                                    end
	                                                                else cast (d.level_id as nvarchar(max)) end as level_id,
                                                                    case when len(cast(o.login as nvarchar)) > 0 then 1 else 0 end as IsOperator,
                                                                    o.login as Login,
                                                                    p.begin_temp_level,
                                                                    p.end_temp_level,
                                                                    p.is_locked,
                                                                    p.levels_times
                                                                    from OBJ_PERSON p
                                                                    inner join OBJ_DEPARTMENT d on p.parent_id = d.id
                                                                    left join [OBJ_RIGHTS_PERSON] o on p.Id = o.person";

                    // Inner join to OBJ_DEPARTMENT, so persons whose parent_id matches no
                    // department are not loaded.
                    var allPersons = ctx.Database.SqlQuery<PersonData>(string.Format(query, optionalColumns)).ToList();
                    Log.Info($"DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init() load persons: {allPersons.Count}");
                    var levels = ctx.Database.SqlQuery<AccessLevels>("select * from OBJ_LEVEL").ToList();
                    // Reader tree built against this run's persons and levels, not against the
                    // published ones.
                    var allPointPassWithLevelAccess = getReaders(allPersons, levels);
                    Log.Info($"DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init() load readers: {allPointPassWithLevelAccess.Count}");
                    // Each login row becomes an operator linked to its person, with one plugin
                    // section per PluginType whose departments and persons start empty; access
                    // rows below fill them.
                    var logins = ctx.Database.SqlQuery<Operator>("select [login] as Login, person as PersonId from [OBJ_RIGHTS_PERSON]").ToList();
                    var ops = new Operators();
                    foreach (var op in logins)
                    {
                        op.PersonalInfo = allPersons.FirstOrDefault(f => f.Id == op.PersonId);
                        op.Plugins = Enum.GetValues(typeof(PluginType)).Cast<PluginType>().Select(s => new Plugin()
                        {
                            PluginName = Enum.GetName(typeof(PluginType), s),
                            Type = s,
                            Departments = new List<Department>(),
                            Persons = new List<PersonData>()
                        }).ToList();
                        ops.Add(op);
                    }
                    Log.Info($"DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init() fill _ops: {ops.Count}");
                    // Full-access sections covering all departments and persons; the same Plugin
                    // objects are shared by "rs" and "anonymous".
                    var plugins = Enum.GetValues(typeof(PluginType)).Cast<PluginType>().Select(s => new Plugin()
                    {
                        PluginName = Enum.GetName(typeof(PluginType), s),
                        Type = s,
                        Departments = allDepartments,
                        Persons = allPersons,
                        DepartmentsIds = allDepartments.Select(ss => ss.Id).ToList()
                    }).ToList();
                    // "rs" and "anonymous" always get full access and are excluded from the
                    // access-row query below, so stored rows never narrow them.
                    var admin = new Operator
                    {
                        Login = "rs",
                        Plugins = new List<Plugin>()
                    };
                    admin.Plugins.AddRange(plugins);

                    var anonymous = new Operator
                    {
                        Login = "anonymous",
                        Plugins = new List<Plugin>()
                    };
                    anonymous.Plugins.AddRange(plugins);

                    ops.Add(admin);
                    ops.Add(anonymous);
                    Log.Info($"DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init() add admins in _ops: {ops.Count}");

                    var workschedules = new List<Workschedule>();
                    // Without the department schedule table, every person gets an empty
                    // Workschedules array.
                    if (CheckExistTable("OBJ_DEPARTMENT_WT_SCHEDULE"))
                    {
                        // A person's own schedule wins when its schedule_id is non-blank after
                        // trimming; otherwise the department's schedule and times apply.
                        workschedules = ctx.Database.SqlQuery<Workschedule>(
                            @"select pers.id as PersonId, schedule.name, 
                                    case when LTRIM(RTRIM(isnull(ps.schedule_id, '')))='' then ds.start else ps.start end as Start,
                                    case when LTRIM(RTRIM(isnull(ps.schedule_id, '')))='' then ds.[end] else ps.[end] end as 'End',
                                    schedule.id as ScheduleId
                                    from OBJ_PERSON pers
                                    left join OBJ_DEPARTMENT_WT_SCHEDULE ds on ds.main_id = pers.parent_id
                                    left join OBJ_PERSON_DOCS_SCHEDULE ps on ps.main_id = pers.id
                                    LEFT join OBJ_WORK_SCHEDULE schedule ON schedule.id= 
	                                    case when LTRIM(RTRIM(isnull(ps.schedule_id, '')))='' then ds.schedule_id else ps.schedule_id end").ToList();
                    }

                    foreach (var person in allPersons)
                    {
                        person.Workschedules = workschedules.Where(q => q.PersonId == person.Id).ToArray();

                        if (!string.IsNullOrEmpty(person.level_id))
                        {
                            // Ids are deduplicated, so "5,5" counts as one id and takes the
                            // single-level path.
                            var ids = person.level_id.Split(',').Distinct().ToArray();
                            var countLevels = ids.Length;
                            // With several ids, known ids become named levels and "*" becomes the
                            // localized full level; unknown ids are skipped. Every level gets the
                            // person's shared temporary begin/end dates.
                            if (countLevels > 1)
                            {
                                for (var i = 0; i < countLevels; i++)
                                {
                                    var levelById = levels.FirstOrDefault(q => q.id == ids[i]);
                                    if (levelById != null)
                                    {
                                        var level = new Level();
                                        level.Name = levelById.name;
                                        level.Number = levelById.id;
                                        var bTmp = person.begin_temp_level.ConvertToDateTime();
                                        if (bTmp.HasValue)
                                            level.Start = bTmp;
                                        var eTmp = person.end_temp_level.ConvertToDateTime();
                                        if (eTmp.HasValue)
                                            level.End = eTmp;
                                        person.Levels.Add(level);
                                    }
                                    else if (ids[i] == "*")
                                    {
                                        // "*" reaches this branch only because no OBJ_LEVEL row
                                        // has that id.
                                        var level = new Level();
                                        level.Number = "*";
                                        level.Name = SharpShooterMultiLanguage.GetInstance().GetString("AccessManager", "FullLevel");

                                        person.Levels.Add(level);
                                    }
                                }
                            }
                            else
                            {
                                // A single id is kept even when unknown, named with the localized
                                // "NoLevel" text.
                                var level = new Level();
                                level.Number = person.level_id;
                                if (person.level_id == "*")
                                {
                                    level.Name = SharpShooterMultiLanguage.GetInstance().GetString("AccessManager",
                                        "FullLevel");
                                }
                                else
                                {
                                    var access = levels.FirstOrDefault(q => q.id == person.level_id);

                                    if (access != null)
                                    {
                                        level.Name = access.name;
                                    }
                                    else
                                    {
                                        level.Name = SharpShooterMultiLanguage.GetInstance().GetString("AccessManager",
                                            "NoLevel");
                                    }
                                }
                                // Start and End stay unset when the stored temporary dates do not
                                // convert.
                                var bTmp = person.begin_temp_level.ConvertToDateTime();
                                if (bTmp.HasValue)
                                    level.Start = bTmp;
                                var eTmp = person.end_temp_level.ConvertToDateTime();
                                if (eTmp.HasValue)
                                    level.End = eTmp;
                                person.Levels.Add(level);
                            }

                            // Per-level times override the shared temporary dates. Each
                            // comma-separated entry must split on '_' or '*' into exactly three
                            // parts: levelId, start, end. "7_a_b" gives ["7","a","b"]; an entry
                            // such as "*_a_b" splits into four parts and is ignored.
                            if (!string.IsNullOrEmpty(person.levels_times))
                            {
                                var levelsTimes = person.levels_times.Split(',');
                                foreach (var t in levelsTimes)
                                {
                                    var timeSplit = t.Split('_', '*');
                                    if (timeSplit.Length == 3)
                                    {
                                        string levelId = timeSplit[0];
                                        string timeStart = timeSplit[1];
                                        string timeEnd = timeSplit[2];
                                        DateTime? start = timeStart.ConvertToDateTime();
                                        if (start.HasValue && person.Levels.IsContains(levelId))
                                        {
                                            person.Levels[levelId].Start = start;
                                        }
                                        DateTime? end = timeEnd.ConvertToDateTime();
                                        if (end.HasValue && person.Levels.IsContains(levelId))
                                        {
                                            person.Levels[levelId].End = end;
                                        }
                                    }
                                }
                            }
                        }

                        // Root department is recorded only when it differs from the person's own
                        // department; otherwise both root fields stay unset.
                        var root = GetRootDepartment(person.DepartmentId, allDepartments);
                        if (root != null && root.Id != person.DepartmentId)
                        {
                            person.RootDepartmentId = root.Id;
                            person.RootDepartmentName = root.Name;
                        }
                    }

                    Log.Info($"DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init() fill plugins");
                    // Everything above works on locals, so readers of the properties see the
                    // previous snapshot until this swap.
                    lock (locker2)
                    {
                        AllPersons = allPersons;
                        AllDepartments = allDepartments;


                        AllPointPassWithLevelAccess = allPointPassWithLevelAccess.ToList();
                        // Operators are cleared and refilled in place, so the new operator objects
                        // must be complete, including default plugin sections, before the access
                        // rows below edit them.
                        Operatorses.ClearAll();
                        Operatorses.AddRange(ops);

                        string query2 =
                            "SELECT plugin as Plugin, user_login as 'Login', departmentIds FROM OBJ_ACCESS_TO_DEPARTMENTS WHERE user_login != 'rs' and user_login != 'anonymous'";

                        // Each row narrows one plugin section of one operator to the listed
                        // department ids and the persons directly in those departments;
                        // sub-departments are not added.
                        var sections = ctx.Database.SqlQuery<AccesSection>(string.Format(query2, CurrentOperator)).ToList();
                        foreach (var ss in sections)
                        {
                            // Names parse case-insensitively. A row with an unknown name is
                            // skipped and the remaining rows are still applied.
                            PluginType pl;
                            if (!Enum.TryParse(ss.Plugin, true, out pl))
                            {
                                continue;
                            }
                            var opls = Operatorses[ss.Login];
                            if (opls != null)
                            {
                                var _pl = opls[pl];
                                // The stored departmentIds string is split on ','; ids that match
                                // no department are kept in DepartmentsIds but add nothing to
                                // Departments or Persons.
                                _pl.DepartmentsIds = new List<string>(ss.DepartmentIds.Split(','));
                                _pl.Departments = new List<Department>(allDepartments.Where(q => _pl.DepartmentsIds.Contains(q.Id)));
                                _pl.Persons = new List<PersonData>(allPersons.Where(q => _pl.DepartmentsIds.Contains(q.DepartmentId)));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure leaves the previous snapshot published and only flags the state; the
                // timer keeps calling this method.
                IsInSuccessState = false;
                Log.Error(ex, $"Exception in method DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init()");
            }
        }

        public void init()
        {
            using (DRAREREX_DBContext ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {
                    // _init catches its own exceptions, so this handler covers only failures
                    // outside its try block.
                    _init();
                }
                catch (Exception ex)
                {
                    IsInSuccessState = false;
                    Log.Error(ex, $"Exception in method DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init()");
                }
            }

            // Due time 0 starts the first timer run at once on a thread-pool thread, in addition
            // to the synchronous load above; after that it runs every 70 minutes.
            _timer = new Timer(x =>
            {
                Log.Info("Start init method in PersonsAndDepartments class");
                _init();
            }, null, 0, (int)TimeSpan.FromMinutes(70).TotalMilliseconds);
        }

        /// <summary>
        /// Reloads synchronously and reports whether that run succeeded; a failed run keeps the old
        /// data.
        /// </summary>
        public bool Update()
        {
            using (DRAREREX_DBContext ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {
                    _init();
                }
                catch (Exception ex)
                {
                    IsInSuccessState = false;
                    Log.Error(ex, $"Exception in method DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init()");
                }
            }
            return IsInSuccessState;
        }

        /// <summary>
        /// Checks sys.columns for a column of that name on dbo.obj_person; a null name is sent as
        /// an empty string.
        /// </summary>
        public bool CheckExistFiledOnPerson(string field)
        {
            using (DRAREREX_DBContext ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                string query =
                    @"IF EXISTS(SELECT 1 FROM sys.columns 
                                  WHERE Name = @field
                                  AND Object_ID = Object_ID(N'dbo.obj_person'))
		                          select 1
		                          ELSE
		                          select 0";

                // The IF/ELSE always returns one row with 1 or 0, and SingleOrDefault maps no row
                // to 0, so the method returns false rather than throwing.
                int result = ctx.Database.SqlQuery<int>(query, new SqlParameter("@field", field ?? string.Empty)).SingleOrDefault();
                return result == 1;
            }
        }

        /// <summary>
        /// Matches the table name in sys.tables without a schema filter, so a table of that name in
        /// any schema counts.
        /// </summary>
        public bool CheckExistTable(string name)
        {
            using (DRAREREX_DBContext ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                string query =
                    @"IF EXISTS(SELECT 1 FROM sys.tables 
                                    WHERE Name = @name)
		                            select 1
		                            ELSE
		                            select 0";

                int result = ctx.Database.SqlQuery<int>(query, new SqlParameter("@name", name ?? string.Empty)).SingleOrDefault();
                return result == 1;
            }
        }

        /// <summary>
        /// Follows Owner_id links to the top. Example: A owned by B, and B owned by C, which has no
        /// Owner_id, returns C. The walk stops at the last department found when an owner id
        /// matches none, and returns null when depId itself is unknown.
        /// </summary>
        public Department GetRootDepartment(string depId, List<Department> deps = null)
        {
            if (deps == null)
                deps = AllDepartments;
            var department = deps.FirstOrDefault(q => q.Id == depId);
            var result = department;
            while (department != null && !string.IsNullOrEmpty(department.Owner_id))
            {
                department = deps.FirstOrDefault(q => q.Id == department.Owner_id);
                if (department != null)
                {
                    result = department;
                }
            }
            return result;
        }

        /// <summary>
        /// Double creation is prevented by the lock; since the constructor loads data, concurrent
        /// first callers wait for that load.
        /// </summary>
        public static PersonsAndDepartments GetInstance()
        {
            lock (locker)
            {
                if (_instance == null)
                {
                    _instance = new PersonsAndDepartments();
                }
            }
            return _instance;
        }

        public Plugin GetSection(PluginType type)
        {
            // Operatorses[CurrentOperator.Login] is CurrentOperator itself (the first login match),
            // so the operator is read once.
            return CurrentOperator?[type];
        }

        public List<PersonData> GetPersons(PluginType type)
        {
            // Returns an empty list instead of null when the operator or section is missing.
            return GetSection(type)?.GetCopyPersons() ?? new List<PersonData>();
        }

        public string GetAllowReadersForPerson(string id)
        {
            // Readers without levels have a null PersonIdArray and are skipped; the result is
            // distinct reader names joined by ", ", or an empty string.
            return string.Join(", ", AllPointPassWithLevelAccess.Where(q => q.PersonIdArray != null && q.PersonIdArray.Contains(id)).Select(s => s.ReaderName).Distinct());
        }

        public List<Department> GetDepartments(PluginType type)
        {
            var section = GetSection(type);
            // Returns the section's own list, not a copy, so changes by the caller affect the
            // cached section.
            return section != null ? section.Departments : new List<Department>();
        }

        public string GetUserName(string id)
        {
            var person = AllPersons.FirstOrDefault(f => f.Id == id);
            if (person != null)
            {
                return person.FullName;
            }
            // Unknown ids get a localized placeholder rather than null.
            return SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Unknow");
        }

        public IEnumerable<PersonColumn> GetPersonColumns()
        {
            // Uses the report system database, not the Intellect one.
            using (DRAREREX_DBContext ctx = new DRAREREX_DBContext(DBSettings.ReportSystemDB))
            {
                string query =
                    @"
                    SELECT Name, Description
                    FROM [dbo].[PersonColumns]
                    ORDER BY Description, Name";

                var userColumns = ctx.Database.SqlQuery<PersonColumn>(query).ToList();
                return userColumns;
            }
        }

        public void UpdatePersonColumns(IEnumerable<PersonColumn> columns)
        {
            using (DRAREREX_DBContext ctx = new DRAREREX_DBContext(DBSettings.ReportSystemDB))
            {
                var parameters = new List<object>();
                // Builds one parameterized VALUES row per column with indexed names; two columns
                // give "(@name0,@description0),(@name1,@description1)". The lambda adds parameters
                // as a side effect, and string.Join enumerates once, so parameters and
                // placeholders line up.
                var values = string.Join(",", columns.Select((c, i) =>
                {
                    parameters.Add(new SqlParameter("@name" + i, c.Name ?? string.Empty));
                    parameters.Add(new SqlParameter("@description" + i, c.Description ?? string.Empty));
                    return string.Format("(@name{0},@description{0})", i);
                }));

                // Upserts by Name: existing rows get the new Description, new names are inserted,
                // and rows absent from the input are left untouched. SERIALIZABLE holds the key
                // range so concurrent merges cannot insert the same name twice.
                string query =
                    @"
                    MERGE dbo.PersonColumns WITH (SERIALIZABLE) AS T
                    USING (VALUES {0}) AS U (Name, Description)
                        ON U.Name = T.Name 
                    WHEN MATCHED THEN 
                        UPDATE SET T.Description = U.Description
                    WHEN NOT MATCHED THEN
                        INSERT (Name, Description) 
                        VALUES (U.Name, U.Description);";

                ctx.Database.ExecuteSqlCommand(string.Format(query, values), parameters.ToArray());
            }
        }
    }
}
