/*
 * Builds an in-memory snapshot from the Intellect database and keeps it refreshed: persons with
 * their access levels, schedules and root departments; departments; readers with their levels and
 * allowed persons; and operators with the departments and persons each plugin may show.
 * GetInstance creates the single instance, whose constructor calls init. init runs _init once on
 * the calling thread and then starts a timer that runs _init again at once and every 70 minutes
 * after that. _init fills local lists first and then, under locker2, swaps them into the public
 * properties and applies per-operator department access. The query methods read that snapshot for
 * CurrentOperator, and two further methods read and upsert person columns in the report database.
 */
using Newtonsoft.Json;

namespace DRAREREX.Reporting.SharedFunctionality
{
    using DRAREREX.Intellect.DataTypes;
    using DRAREREX.Intellect.DataTypes.Extensions;
    using DRAREREX.Intellect.DataTypes.TableModels;
    using DRAREREX.Logging;
    using DRAREREX.Reporting.SharedFunctionality.Types;
    using MoreLinq;
    using RestSharp;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Threading;
    using System.Web;

    using Formatting = Newtonsoft.Json.Formatting;

    public class PersonsAndDepartments
	{
        /// <summary>
        /// Created lazily under locker in GetInstance and never replaced afterwards.
        /// </summary>
        private static PersonsAndDepartments _instance;

        /// <summary>
        /// Holds the refresh timer so a live reference to it remains for as long as the instance
        /// exists.
        /// </summary>
        private Timer _timer;

        private class Reader
        {
            public string PersonId { get; set; }
            public string ReaderType { get; set; }
            public string Type { get; set; }
            public string Id { get; set; }
        }

        /// <summary>
        /// Replaced as a whole list on each completed refresh, so a caller that kept an earlier
        /// reference still sees the older snapshot.
        /// </summary>
        public List<Department> AllDepartments { get; set; }

        public List<PersonData> AllPersons { get; set; }

        public List<PointPassAndAccessLevels> AllPointPassWithLevelAccess { get; set; }

        /// <summary>
        /// Created once in the constructor, then cleared and refilled in place on every refresh
        /// rather than replaced.
        /// </summary>
        public Operators Operatorses { get; set; }

        /// <summary>
        /// The login is the current HTTP user's name, or "anonymous" when there is no HttpContext,
        /// as on the timer thread. _init registers an "anonymous" operator whose plugins hold every
        /// department and person.
        /// </summary>
        public Operator CurrentOperator => Operatorses[(HttpContext.Current != null ? HttpContext.Current.User.Identity.Name : "anonymous")];
        /// <summary>
        /// locker guards creation of the single instance, and locker2 guards the swap of the
        /// snapshot together with the access sections applied after it.
        /// </summary>
        private static Object locker = new object();
        private static Object locker2 = new object();

        /// <summary>
        /// init loads the data on this thread, so the first GetInstance call returns only after the
        /// first load has finished or its failure has been logged.
        /// </summary>
        private PersonsAndDepartments()
		{
            Operatorses = new Operators();
            init();
        }

        /// <summary>
        /// Returns every reader with its parent link, its points, its level ids and the persons and
        /// departments allowed through it. The parent hierarchy is rebuilt from database data only
        /// when the HTTP source returned no reader with a points list. Any exception other than the
        /// one caught around dbReaders ends this method and is logged by _init's catch.
        /// </summary>
        private IList<PointPassAndAccessLevels> getReaders(List<PersonData> allPersons, List<AccessLevels> levels)
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Each row links a level (main_id) to one reader, identified by reader_id and
                // reader_type.
                var readersAccession = context.Database.SqlQuery<ReaderAccessLevel>("select main_id, reader_id, reader_type from OBJ_LEVEL_READER").ToList();

                var allPointPassWithLevelAccess = IntellectCoreHttp.Instance.GetReaders().ToList();
                Log.Info($"DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.getReaders() load parent readers: {allPointPassWithLevelAccess.Count}");

                // If even one reader from the HTTP source already carries PointsArray, the whole
                // database-based reconstruction below is skipped.
                var exist_state = allPointPassWithLevelAccess.Any(e => e.PointsArray != null);
                if (!exist_state)
                {
                    // The distinct reader types of the top-level readers. They are passed to the
                    // stored procedure and used as the stop condition of the type walk further
                    // down.
                    var readers = allPointPassWithLevelAccess.Select(p => p.ReaderType).Distinct();

                    string query = "exec [dbo].[wt2_get_child_readers] @readers_list";

                    // 2. Create the required Sql parameter
                    var param = new SqlParameter
                                    {
                                        Value = string.Join(",", readers),
                                        DbType = System.Data.DbType.String,
                                        ParameterName = "readers_list"
                                    };

                    // The procedure is given the types as one comma-joined string. The rows it
                    // returns are treated below as children whose parent must be found.
                    var parentReaders = context.Database.SqlQuery<PointPassAndAccessLevels>(query, param).ToList();

                    var dbReaders = new List<PointPassAndAccessLevels>();
                    try
                    {
                        // If this query fails, the error is logged and the list stays empty, so
                        // the merge loop further down simply adds nothing.
                        dbReaders = context.Database.SqlQuery<PointPassAndAccessLevels>("exec [dbo].[wt2_get_readers_of_access_with_parent]").ToList();
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "PersonsAndSepartments error load dbReaders");
                    }

                    var types = context.Database.SqlQuery<TypeTree>("SELECT objtype, parent_type FROM OBJTYPE").ToList();

                    // Parent is compared with the key form ReaderId:ReaderType. A reader whose
                    // parent key matches no reader in the list gets its parent fields cleared.
                    allPointPassWithLevelAccess.Where(p => !allPointPassWithLevelAccess.Any(p2 => p.Parent == (p2.ReaderId + ":" + p2.ReaderType))).ForEach(p =>
                    {
                        p.ParentId = null;
                        p.ParentType = null;
                    });

                    // For each child, OBJTYPE is walked up from its type until the walk reaches
                    // one of the top-level types, adding 2 to offset per step. The parent id is
                    // the child id with offset characters cut from the end, so one step up from
                    // child "1203" looks for parent "12". If no such ancestor type exists, the
                    // child's parent fields are left as they were. An id shorter than offset makes
                    // Substring throw.
                    foreach (var item in parentReaders)
                    {
                        var current = types.FirstOrDefault(o => o.objtype == item.ReaderType);
                        var offset = 0;
                        while (current != null && !readers.Contains(current.objtype))
                        {
                            current = types.FirstOrDefault(o => o.objtype == current.parent_type);
                            offset += 2;
                        }

                        if (current != null)
                        {
                            item.ParentType = current.objtype;
                            var parent = allPointPassWithLevelAccess.FirstOrDefault(p => p.ReaderType == current.objtype && p.ReaderId == item.ReaderId.Substring(0, item.ReaderId.Length - offset));
                            item.ParentId = parent == null ? null : parent.ReaderId;
                        }
                    }

                    // The children are appended only after the parent search, so that search
                    // matched only against readers from the HTTP source.
                    allPointPassWithLevelAccess.AddRange(parentReaders);

                    // A database reader that is not yet listed is added. A listed one takes the
                    // database parent only when the database row has a non-empty Parent.
                    foreach (var dbReader in dbReaders)
                    {
                        var reader = allPointPassWithLevelAccess.FirstOrDefault(r => r.ReaderId == dbReader.ReaderId && r.ReaderType == dbReader.ReaderType);
                        if (reader == null)
                        {
                            allPointPassWithLevelAccess.Add(dbReader);
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(dbReader.Parent))
                            {
                                reader.ParentType = dbReader.ParentType;
                                reader.ParentId = dbReader.ParentId;
                            }
                        }
                    }
                }

                // This runs on both branches, now over the merged list: any parent key that no
                // reader in the list matches is cleared.
                foreach (var item in allPointPassWithLevelAccess)
                {
                    if (!allPointPassWithLevelAccess.Any(r => r.ReaderId + ":" + r.ReaderType == item.Parent))
                    {
                        item.ParentId = null;
                        item.ParentType = null;
                    }
                }

                // Pruning starts from each root. A reader whose Parent is still set after the pass
                // above is reached through its parent's recursion.
                foreach (var reader in allPointPassWithLevelAccess.Where(r => r.Parent == null))
                {
                    removeExtraChildrenFromPointPass(allPointPassWithLevelAccess, reader);
                }

                // These are readers holding at least one point that is not itself listed as a
                // reader. The query is lazy, so new entries go into a separate list that is added
                // only after the loop; adding them during the loop would invalidate the
                // enumeration.
                var readersWithPoints = allPointPassWithLevelAccess.Where(r => r.PointsArray != null && r.PointsArray.Any(ch => !allPointPassWithLevelAccess.Any(pr => pr.ReaderId == ch.Id && pr.ReaderType == ch.Type)));

                List<PointPassAndAccessLevels> pointsAndParent = new List<PointPassAndAccessLevels>();

                foreach (var parent in readersWithPoints)
                {
                    foreach (var child in parent.PointsArray)
                    {
                        if (!allPointPassWithLevelAccess.Any(r => r.ReaderId == child.Id && r.ReaderType == child.Type))
                        {
                            // The check runs against the main list, not pointsAndParent. A point
                            // held by two readers therefore becomes two entries, one under each
                            // reader.
                            pointsAndParent.Add(new PointPassAndAccessLevels() { ReaderId = child.Id, ReaderName = child.Name, ReaderType = child.Type, ParentId = parent.ReaderId, ParentType = parent.ReaderType });
                        }
                    }
                }
                allPointPassWithLevelAccess.AddRange(pointsAndParent);

                foreach (var result in allPointPassWithLevelAccess)
                {
                    // A reader's own level links are used first. Only when it has none and has a
                    // parent are the parent's links used, and only one level up.
                    var ids = readersAccession.Where(a => result.ReaderId == a.reader_id && result.ReaderType == a.reader_type).Select(a => a.main_id).ToList();

                    if ((ids == null || !ids.Any()) && !string.IsNullOrEmpty(result.Parent))
                    {
                        ids = readersAccession.Where(a => result.ParentId == a.reader_id && result.ParentType == a.reader_type).Select(a => a.main_id).ToList();
                    }
                    // After this loop, PointsArray is never null for any reader.
                    if (result.PointsArray == null)
                    {
                        result.PointsArray = new List<PointPass>();
                    }

                    // LevelIds is null rather than an empty list when no level applies. Such
                    // readers get no PersonIdArray, DepartmentIdArray or Levels.
                    result.LevelIds = ids == null || !ids.Any() ? null : ids;
                    if (result.LevelIds != null && result.LevelIds.Any())
                    {
                        // A person matches when level_id is non-empty and either contains "*"
                        // anywhere or its comma-split parts are matched against LevelIds with
                        // ContainsAny. A "*" person therefore appears on every reader that has
                        // levels.
                        var persons = allPersons.Where(q => !string.IsNullOrEmpty(q.level_id) && (!q.level_id.Contains("*") ? q.level_id.Split(',').ContainsAny(result.LevelIds) : true)).ToList();
                        result.PersonIdArray = persons.Select(s => s.Id).ToArray();
                        // One department id is taken per matched person, in the same order, so the
                        // array can repeat ids.
                        result.DepartmentIdArray = persons.Select(s => s.DepartmentId).ToArray();
                        result.Levels = levels.Where(q => result.LevelIds.Contains(q.id)).ToArray();
                    }
                }

                return allPointPassWithLevelAccess;
            }
        }

        /// <summary>
        /// Works depth first. A reader without children returns its own points, or an empty list. A
        /// reader with children removes from its own PointsArray every point (same Id and Type)
        /// returned by its children, then returns the children's points rather than what it kept.
        /// Example: a leaf holds {a}, its parent holds {a,b} and the grandparent holds {a,b,c}. The
        /// parent keeps {b} and returns {a}, so the grandparent keeps {b,c}.
        /// </summary>
        private List<PointPass> removeExtraChildrenFromPointPass(List<PointPassAndAccessLevels> readers, PointPassAndAccessLevels currentReader)
        {
            var allChildren = readers.Where(r => r.Parent == currentReader.ReaderId + ":" + currentReader.ReaderType);
            List<PointPass> points = new List<PointPass>();
            if (allChildren.Count() == 0)
            {
                return currentReader.PointsArray ?? new List<PointPass>();
            }
            foreach (var child in allChildren)
            {
                points.AddRange(removeExtraChildrenFromPointPass(readers, child));
            }
            currentReader.PointsArray?.RemoveAll(p => points.Any(c => c.Id == p.Id && c.Type == p.Type));
            return points;
        }


        /// <summary>
        /// All data is loaded into locals before locker2 is taken, so a failure before that point
        /// is only logged and the previous snapshot stays in place.
        /// </summary>
        private void _init()
		{
            using (var context = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {
                    Log.Info("DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init() start");
                    var allDepartments = context.Database.SqlQuery<Department>("SELECT id as Id, name, Owner_id FROM obj_department").ToList();
                    // Each optional column that exists on obj_person adds a fragment ending in a
                    // comma, because the {0} slot sits just before d.id in the select list. If
                    // only contractNum exists, "p.contractNum as ContractNumber," is inserted
                    // there.
                    var specialParamsPerson = "";
                    if (CheckExistFiledOnPerson("contractNum"))
                    {
                        specialParamsPerson += @"p.contractNum as ContractNumber,";
                    }
                    if (CheckExistFiledOnPerson("personnelCat"))
                    {
                        specialParamsPerson += @"p.personnelCat as Category,";
                    }
                    if (CheckExistFiledOnPerson("specialty"))
                    {
                        specialParamsPerson += @"p.specialty as Specialty,";
                    }
                    if (CheckExistFiledOnPerson("course"))
                    {
                        specialParamsPerson += @"p.course as Course,";
                    }


                    // p.name is read into surname and p.surname into name. The resulting level_id
                    // is the person's own value if it is non-empty; if that value starts with a
                    // comma, the department's levels are put in front, so a department value "1,2"
                    // with a person value ",5" gives "1,2,5". An empty person value takes the
                    // department's value. The left join yields one row per rights row of the
                    // person.
                    var sql = @"SELECT p.id as Id, p.external_id as ExternalId, p.name as surname, p.surname as name, p.patronymic, p.tabnum, 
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

                    var allPersons = context.Database.SqlQuery<PersonData>(string.Format(sql, specialParamsPerson)).ToList();
                    Log.Info($"DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init() load persons: {allPersons.Count}");
                    var levels = context.Database.SqlQuery<AccessLevels>("select * from OBJ_LEVEL").ToList();
                    var allPointPassWithLevelAccess = getReaders(allPersons, levels);
                    Log.Info($"DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init() load readers: {allPointPassWithLevelAccess.Count}");

                    // Each operator first receives one empty Plugin per PluginType value. The
                    // access sections applied under locker2 fill these in later.
                    var operatorsses = context.Database.SqlQuery<Operator>("select [login] as Login, person as PersonId from [OBJ_RIGHTS_PERSON]").ToList();
                    var ops = new Operators();

                    foreach (var op in operatorsses)
                    {
                        op.PersonalInfo = allPersons.FirstOrDefault(f => f.Id == op.PersonId);
                        op.Plugins = ((PluginType[])Enum.GetValues(typeof(PluginType))).Select(s =>
                                new Plugin
                                    {
                                    PluginName = Enum.GetName(typeof(PluginType), s), Type = s, Departments = new List<Department>(), Persons = new List<PersonData>()
                                    }).ToList();
                        ops.Add(op);
                    }
                    Log.Info($"DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init() fill _ops: {ops.Count}");

                    // One shared set of plugins that covers every department and person. The "rs"
                    // and "anonymous" operators both receive these same entries.
                    List<Plugin> adminPlugins = ((PluginType[])Enum.GetValues(typeof(PluginType))).Select(s =>
                                new Plugin
                                    {
                                    PluginName = Enum.GetName(typeof(PluginType), s), Type = s, Departments = allDepartments, Persons = allPersons, DepartmentsIds = allDepartments.Select(ss => ss.Id).ToList()
                                    }
                                ).ToList();

                    var opsAll = new Operator();
                    opsAll.Login = "rs";
                    opsAll.Plugins = new List<Plugin>();
                    opsAll.Plugins.AddRange(adminPlugins);

                    var opsGuest = new Operator();
                    opsGuest.Login = "anonymous";
                    opsGuest.Plugins = new List<Plugin>();
                    opsGuest.Plugins.AddRange(adminPlugins);

                    // These two logins are excluded by the access-section query further down, so
                    // their full view is never narrowed.
                    ops.Add(opsAll);
                    ops.Add(opsGuest);
                    Log.Info($"DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init() add admins in _ops: {ops.Count}");
                    var workschedules = new List<Workschedule>();
                    // Without the schedule table every person gets an empty schedule array. In the
                    // query, a person's own schedule is used when its schedule_id is not blank,
                    // and the department's schedule otherwise.
                    if (CheckExistTable("OBJ_DEPARTMENT_WT_SCHEDULE"))
                    {
                        workschedules = context.Database.SqlQuery<Workschedule>(@"select pers.id as PersonId, schedule.name, 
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
                            // With several distinct ids, only ids found in OBJ_LEVEL or equal to
                            // "*" become levels, and unknown ids are skipped. Every level gets the
                            // same temporary begin and end dates.
                            var ids = person.level_id.Split(',').Distinct().ToArray();
                            var count = ids.Length;
                            if (count > 1)
                            {
                                for (int i = 0; i < count; i++)
                                {
                                    var item = levels.FirstOrDefault(q => q.id == ids[i]);
                                    if (item != null)
                                    {
                                        var level = new Level();

                                        level.Name = item.name;
                                        level.Number = item.id;

                                        var start = person.begin_temp_level.ConvertToDateTime();
                                        if (start.HasValue)
                                        {
                                            level.Start = start;
                                        }
                                        var end = person.end_temp_level.ConvertToDateTime();
                                        if (end.HasValue)
                                        {
                                            level.End = end;
                                        }


                                        person.Levels.Add(level);
                                    }
                                    else if (ids[i] == "*")
                                    {
                                        var level = new Level();
                                        level.Number = "*";
                                        level.Name = Localization.SharpShooterMultiLanguage.GetInstance().GetString("AccessManager", "FullLevel");
                                        person.Levels.Add(level);
                                    }
                                }
                            }
                            else
                            {
                                // With a single id, a level is always added: "*" gets the
                                // full-access name, and an id missing from OBJ_LEVEL gets the
                                // localized no-level name.
                                var level = new Level();

                                level.Number = person.level_id;
                                if (person.level_id == "*")
                                {
                                    level.Name = Localization.SharpShooterMultiLanguage.GetInstance().GetString("AccessManager", "FullLevel");
                                }
                                else
                                {
                                    var item = levels.FirstOrDefault(q => q.id == person.level_id);
                                    if (item != null)
                                    {
                                        level.Name = item.name;
                                    }
                                    else
                                    {
                                        level.Name = Localization.SharpShooterMultiLanguage.GetInstance().GetString("AccessManager", "NoLevel");
                                    }
                                }

                                var start = person.begin_temp_level.ConvertToDateTime();
                                if (start.HasValue)
                                {
                                    level.Start = start;
                                }
                                var end = person.end_temp_level.ConvertToDateTime();
                                if (end.HasValue)
                                {
                                    level.End = end;
                                }

                                person.Levels.Add(level);
                            }

                            // Each comma-separated entry is split on '_' or '*'. Only an entry
                            // with exactly three parts (level id, start, end) is used, and each
                            // date overrides the level's value only when it converts and
                            // person.Levels reports containing that level id.
                            if (!string.IsNullOrEmpty(person.levels_times))
                            {
                                var list = person.levels_times.Split(',');
                                foreach (var item in list)
                                {
                                    var element = item.Split(new char[] { '_', '*' });
                                    if (element.Length == 3)
                                    {
                                        var levelId = element[0];
                                        var p1 = element[1];
                                        var p2 = element[2];

                                        var date = p1.ConvertToDateTime();
                                        if (date.HasValue && person.Levels.IsContains(levelId))
                                        {
                                            person.Levels[levelId].Start = date;
                                        }

                                        date = p2.ConvertToDateTime();
                                        if (date.HasValue && person.Levels.IsContains(levelId))
                                        {
                                            person.Levels[levelId].End = date;
                                        }
                                    }
                                }
                            }

                        }

                        // The root is stored only when it differs from the person's own
                        // department, so a person placed directly in a root department keeps
                        // RootDepartmentId unset.
                        var rootDepartment = GetRootDepartment(person.DepartmentId, allDepartments);

                        if (rootDepartment != null && rootDepartment.Id != person.DepartmentId)
                        {
                            person.RootDepartmentId = rootDepartment.Id;
                            person.RootDepartmentName = rootDepartment.Name;
                        }
                    }
                    Log.Info($"DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init() fill plugins");

                    // The snapshot swap, the refill of the operators and the access sections
                    // happen together under this lock, so a concurrent refresh cannot interleave
                    // its own swap with them.
                    lock (locker2)
                    {
                        AllPersons = allPersons;
                        AllDepartments = allDepartments;
                        AllPointPassWithLevelAccess = allPointPassWithLevelAccess.ToList();
                        Operatorses.ClearAll();
                        Operatorses.AddRange(ops);
                        // The query has no {0} slot, so string.Format returns it unchanged.
                        string query = "SELECT plugin as Plugin, user_login as 'Login', departmentIds FROM OBJ_ACCESS_TO_DEPARTMENTS WHERE user_login != 'rs' and user_login != 'anonymous'";

                        var accesSections = context.Database.SqlQuery<AccesSection>(string.Format(query, this.CurrentOperator)).ToList();

                        foreach (var section in accesSections)
                        {
                            // A section with an unknown plugin name is skipped and the remaining
                            // sections are still applied.
                            PluginType type;
                            // Parsing ignores case, so a plugin stored in the table as "reports"
                            // would still match a PluginType member named Reports.
                            if (!Enum.TryParse(section.Plugin, true, out type))
                            {
                                continue;
                            }
                            // The lookup runs against the operators just refilled, so it sees only
                            // logins from OBJ_RIGHTS_PERSON.
                            var op = Operatorses[section.Login];

                            if (op != null)
                            {
                                // Each operator got one plugin per PluginType above. If several
                                // sections target the same login and plugin, the last one
                                // processed wins. Persons are matched on their direct DepartmentId
                                // only: with ids "4,9", only persons whose department is 4 or 9
                                // are included, and persons in sub-departments not listed are left
                                // out.
                                var _pl = op[type];
                                _pl.DepartmentsIds = new List<string>(section.DepartmentIds.Split(','));
                                _pl.Departments = new List<Department>(allDepartments.Where(q => _pl.DepartmentsIds.Contains(q.Id)));
                                _pl.Persons = new List<PersonData>(allPersons.Where(q => _pl.DepartmentsIds.Contains(q.DepartmentId)));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init()");
                }
            }
		}

		/// <summary>
		/// After the first synchronous load, the timer's due time of 0 starts another load on a
		/// pool thread at once, and it repeats every 4,200,000 ms. _init logs its own failures.
		/// </summary>
		public void init()
		{
            using (var context = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {
                    _init();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init()");
                }
            }
            _timer = new Timer((_) =>
            {
                Log.Info("Start init method in PersonsAndDepartments class");
                this._init();
            }, null, 0, (int)TimeSpan.FromMinutes(70).TotalMilliseconds);
        }

        /// <summary>
        /// Runs one refresh on the calling thread. It can overlap a timer run; each run swaps in
        /// its own data under locker2, and the last to get there wins.
        /// </summary>
        public void Update()
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {
                    _init();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method DRAREREX.Reporting.SharedFunctionality.PersonsAndDepartments.init()");
                }
            }
        }

        /// <summary>
        /// Looks for a column with this name on dbo.obj_person. A null name is sent as DBNull,
        /// which matches no row, so the result is false.
        /// </summary>
        public bool CheckExistFiledOnPerson(string field)
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                string query = @"IF EXISTS(SELECT 1 FROM sys.columns 
                                  WHERE Name = @field
                                  AND Object_ID = Object_ID(N'dbo.obj_person'))
		                          select 1
		                          ELSE
		                          select 0";
                int intValue = context.Database.SqlQuery<int>(query, new SqlParameter("field", (object)field ?? DBNull.Value)).SingleOrDefault();
                return intValue == 1;
            }
        }

        /// <summary>
        /// Matches a table by name in any schema.
        /// </summary>
        public bool CheckExistTable(string name)
        {
            using (var context = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                string query = @"IF EXISTS(SELECT 1 FROM sys.tables 
                                    WHERE Name = @name)
		                            select 1
		                            ELSE
		                            select 0";
                int intValue = context.Database.SqlQuery<int>(query, new SqlParameter("name", (object)name ?? DBNull.Value)).SingleOrDefault();
                return intValue == 1;
            }
        }

        /// <summary>
        /// Follows Owner_id upwards until an owner is empty or not found, and returns the last
        /// department found. Example: 7 is owned by 3, 3 by 1, and 1 has no owner, so the result is
        /// 1. An unknown depId returns null. When no list is passed, the current AllDepartments
        /// snapshot is used.
        /// </summary>
        public Department GetRootDepartment(string depId, List<Department> deps = null)
        {
            if (deps == null)
            {
                deps = AllDepartments;
            }
            var d = deps.FirstOrDefault(q => q.Id == depId);
            Department r = d;
            while (d != null && !string.IsNullOrEmpty(d.Owner_id))
            {
                d = deps.FirstOrDefault(q => q.Id == d.Owner_id);
                if (d != null)
                {
                    r = d;
                }
            }


            return r;
        }

        /// <summary>
        /// Every call takes locker, and the call that creates the instance blocks until the first
        /// load is done.
        /// </summary>
        public static PersonsAndDepartments GetInstance()
		{
			lock (locker)
			{
				if (_instance == null)
					_instance = new PersonsAndDepartments();
			}
			return _instance;
		}

		/// <summary>
		/// Returns null when there is no current operator.
		/// </summary>
		public Plugin GetSection(PluginType type)
		{
			// Operatorses[CurrentOperator.Login] is CurrentOperator itself (the first login match),
			// so the operator is read once.
			return CurrentOperator?[type];
		}
		/// <summary>
		/// Falls back to an empty list when there is no section, so callers never receive null.
		/// </summary>
		public List<PersonData> GetPersons(PluginType type)
		{
			return GetSection(type)?.GetCopyPersons() ?? new List<PersonData>();
		}

        /// <summary>
        /// Only readers that have level ids carry PersonIdArray. The reader names are de-duplicated
        /// and joined with ", ".
        /// </summary>
        public string GetAllowReadersForPerson(string id)
        {
            return string.Join(", ", this.AllPointPassWithLevelAccess.Where(q => q.PersonIdArray != null && q.PersonIdArray.Contains(id)).Select(s => s.ReaderName).Distinct());
        }

		/// <summary>
		/// Returns the section's own Departments list, not a copy, unlike GetPersons.
		/// </summary>
		public List<Department> GetDepartments(PluginType type)
		{
			var section = GetSection(type);
			return section != null ? section.Departments : new List<Department>();
		}

		/// <summary>
		/// Looks the person up in the current snapshot and falls back to the localized unknown
		/// text.
		/// </summary>
		public string GetUserName(string id)
		{
			var p = AllPersons.FirstOrDefault(f => f.Id == id);
			if (p != null)
			{
				return p.FullName;
			}
			return Localization.SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Unknow");
		}
        /// <summary>
        /// Reads from the report database, not the Intellect database. The rows are materialized
        /// before the context is disposed.
        /// </summary>
        public IEnumerable<PersonColumn> GetPersonColumns()
        {
            using (var context = new DRAREREX_DBContext(DBSettings.ReportSystemDB))
            {
                var sql = @"
                    SELECT Name, Description
                    FROM [dbo].[PersonColumns]
                    ORDER BY Description, Name";
                var personColumns = context.Database.SqlQuery<PersonColumn>(sql).ToList();
                return personColumns;
            }
        }
        public void UpdatePersonColumns(IEnumerable<PersonColumn> columns)
        {
            using (var context = new DRAREREX_DBContext(DBSettings.ReportSystemDB))
            {
                var parameters = new List<object>();
                var rows = new List<string>();
                foreach (var c in columns)
                {
                    var index = rows.Count;
                    parameters.Add(new SqlParameter("name" + index, c.Name ?? string.Empty));
                    parameters.Add(new SqlParameter("description" + index, c.Description ?? string.Empty));
                    rows.Add(string.Format("(@name{0},@description{0})", index));
                }
                var values = string.Join(",", rows);

                // MERGE updates the description of names that already exist and inserts new names,
                // leaving other rows untouched. The SERIALIZABLE hint holds range locks so that
                // two concurrent calls cannot both insert the same name.
                var sql = @"
                    MERGE dbo.PersonColumns WITH (SERIALIZABLE) AS T
                    USING (VALUES {0}) AS U (Name, Description)
                        ON U.Name = T.Name 
                    WHEN MATCHED THEN 
                        UPDATE SET T.Description = U.Description
                    WHEN NOT MATCHED THEN
                        INSERT (Name, Description) 
                        VALUES (U.Name, U.Description);";

                context.Database.ExecuteSqlCommand(string.Format(sql, values), parameters.ToArray());
            }
        }
	}
}
