/*
 * Keeps each report's selected object and event pairs in a shared cache, keyed by report id. It
 * serves that selection to a paged grid and to checkbox lists of object types, objects and events.
 * Every public method follows one pattern under a single lock. It reads the SearchableNodeList
 * stored under the report id, or uses an empty list when none is found. It then queries or changes
 * that list, and after a change it stores the list back with addCashe. The constructor is private
 * and GetInstance hands out one static instance, so these read, change and store cycles run one at
 * a time for all reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;

using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Cache;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.SharedFunctionality;

namespace DRAREREX.Reporting.CommonPlugin.Code
{
    public class EventsGridLoader
    {
        /// <summary>
        /// Rows per grid page; GetSelectedNodes uses it for both the page count and the row offset.
        /// </summary>
        public const int PAGE_SIZE = 10;

        /// <summary>
        /// Created on the first GetInstance call; later calls return this same object and do not
        /// use their storage argument.
        /// </summary>
        private static EventsGridLoader _instance;
        private IStorage _storage;
        /// <summary>
        /// Every cache read, change and store happens inside this lock, so concurrent requests
        /// cannot interleave and overwrite each other's changes.
        /// </summary>
        private object _locker;

        private EventsGridLoader(IStorage storage)
        {
            _locker = new object();
            _storage = storage;
        }

        public static EventsGridLoader GetInstance(IStorage storage)
        {
            if (_instance == null)
            {
                _instance = new EventsGridLoader(storage);
            }

            return _instance;
        }

        /// <summary>
        /// Returns one page of the report's selected rows, narrowed by the JSON filter string, in
        /// the shape the grid expects.
        /// </summary>
        public JqPage GetSelectedNodes(string reportId, int pageNumber, string sidx, string sord, string filters)
        {
            JqPage result;


            lock (_locker)
            {
                SearchableNodeList cache = Cache.getCashe<SearchableNodeList>(reportId);
                if (cache == null) cache = new SearchableNodeList();

                // Applying the filter first makes Nodes return the filtered, name-sorted rows, so
                // the counts and paging below cover only matching rows; a null filter string shows
                // every row.
                cache.SetFilter(filters);

                List<Node> nodes = cache.Nodes;

                int totalRecords = nodes.Count;
                // Ceiling division: 23 records with PAGE_SIZE 10 give (23 + 9) / 10 = 3 pages, and
                // 0 records give 0 pages.
                int totalPages = (totalRecords + PAGE_SIZE - 1) / PAGE_SIZE;

                // The requested page is clamped to the last page: asking for page 5 of 3 skips (3
                // - 1) * 10 = 20 rows and takes the remaining 3.
                List<Node> nodesToSend =
                    nodes.Skip((Math.Min(totalPages, pageNumber) - 1) * PAGE_SIZE).Take(PAGE_SIZE).ToList();

                result = new JqPage
                {
                    total = totalPages,
                    page = Math.Min(totalPages, pageNumber),
                    records = totalRecords,
                    rows = nodesToSend
                };
            }


            return result;
        }

        /// <summary>
        /// Replaces the report's whole selection with the given rows.
        /// </summary>
        public void InitializeSelectedNodes(string reportId, IEnumerable<Node> elements)
        {
            lock (_locker)
            {
                Cache.deleteCashe(reportId);
                // Because the old entry is removed first, an empty input leaves no entry at all,
                // and later reads then start from an empty list.
                if (elements.ToList().Count != 0)
                {
                    Cache.addCashe(reportId, new SearchableNodeList(elements.ToList()), 60);
                }
            }
        }

        public void AddSelectedNodes(string reportId, List<Node> elements)
        {
            lock (_locker)
            {
                SearchableNodeList cache = Cache.getCashe<SearchableNodeList>(reportId);
                if (cache == null) cache = new SearchableNodeList();

                // AddNodes drops incoming rows equal by object id, type and action to rows already
                // held, so adding the same rows twice changes nothing.
                cache.AddNodes(elements);
                Cache.addCashe(reportId, cache, 60);
            }
        }

        public void DeleteSelectedNodes(string reportId, List<Node> elements)
        {
            lock (_locker)
            {
                SearchableNodeList cache = Cache.getCashe<SearchableNodeList>(reportId);
                if (cache == null) cache = new SearchableNodeList();

                // Rows are matched by object id, type and action only; names in the given rows do
                // not matter.
                cache.DeleteNodes(elements);
                Cache.addCashe(reportId, cache, 60);
            }
        }

        /// <summary>
        /// Selects every catalog event of the object's type for this one object, replacing any rows
        /// the object already has.
        /// </summary>
        public void AddSelectedObject(string reportId, IntellectObject element)
        {
            lock (_locker)
            {
                SearchableNodeList cache = Cache.getCashe<SearchableNodeList>(reportId);
                if (cache == null) cache = new SearchableNodeList();

                List<IntellectObjectWithCheckbox> o1 = cache.GetObjectTypes();
                IntellectObjectWithCheckbox objectType = o1.Where(o => o.Objtype == element.Objtype).FirstOrDefault();
                // An object type missing from the catalog yields an empty type name instead of
                // failing.
                string objectTypeName = objectType == null ? "" : objectType.Name;

                // The Select is lazy and runs inside AddNodes, after the delete below; the event
                // list itself is already materialized by GetEventsByType.
                IEnumerable<Node> nodesToAdd = cache.GetEventsByType(element.Objtype, element.Objid).Select(e => new Node
                {
                    Action = e.Action,
                    ActionName = e.Name,
                    ObjectId = element.Objid,
                    ObjectName = element.Name,
                    ObjectType = element.Objtype,
                    ObjectTypeName = objectTypeName
                });

                // Old rows go first because AddNodes keeps existing rows over equal new ones,
                // which would otherwise leave outdated object names in place.
                cache.DeleteByIdAndType(element.Objtype, element.Objid);
                cache.AddNodes(nodesToAdd);
                Cache.addCashe(reportId, cache, 60);
            }
        }

        public void DeleteSelectedObject(string reportId, IntellectObject element)
        {
            lock (_locker)
            {
                SearchableNodeList cache = Cache.getCashe<SearchableNodeList>(reportId);
                if (cache == null) cache = new SearchableNodeList();

                // Removes every row of this object, whatever its action.
                cache.DeleteByIdAndType(element.Objtype, element.Objid);
                Cache.addCashe(reportId, cache, 60);
            }
        }

        /// <summary>
        /// Selects every event of the given type for every object of that type, replacing the
        /// type's current rows.
        /// </summary>
        public void AddSelectedType(string reportId, string objectType)
        {
            lock (_locker)
            {
                SearchableNodeList cache = Cache.getCashe<SearchableNodeList>(reportId);

                if (cache == null) cache = new SearchableNodeList();
                // Clearing the type first makes the rows come fresh from the current catalogs
                // instead of being merged with old ones.
                cache.DeleteByType(objectType);

                List<IntellectObjectWithCheckbox> o1 = cache.GetObjectTypes();
                IntellectObjectWithCheckbox o2 = o1.Where(o => o.Objtype == objectType).FirstOrDefault();
                string objectTypeName = o2 == null ? "" : o2.Name;

                List<Event> eventDataList =
                    CommonObjects.GetInstance().Events.Where(q => q.ObjectType == objectType).ToList();
                // All objects of the type are used, whatever their Checked state; after the delete
                // above, none of them is checked anyway.
                List<IntellectObjectWithCheckbox> selectedObjectNames = cache.GetSelectedObject(objectType);

                List<Node> nodesToAdd = new List<Node>();
                // Builds the cross product: 3 objects and 4 events of the type give 12 rows.
                foreach (IntellectObjectWithCheckbox o in selectedObjectNames)
                {
                    foreach (Event e in eventDataList)
                    {
                        nodesToAdd.Add(new Node
                        {
                            Action = e.Action,
                            ActionName = e.Name,
                            ObjectId = o.Objid,
                            ObjectName = o.Name,
                            ObjectType = o.Objtype,
                            ObjectTypeName = objectTypeName
                        });
                    }
                }

                cache.AddNodes(nodesToAdd);
                Cache.addCashe(reportId, cache, 60);
            }
        }

        public void DeleteSelectedType(string reportId, string objectType)
        {
            lock (_locker)
            {
                SearchableNodeList cache = Cache.getCashe<SearchableNodeList>(reportId);
                if (cache == null) cache = new SearchableNodeList();

                cache.DeleteByType(objectType);
                Cache.addCashe(reportId, cache, 60);
            }
        }

        /// <summary>
        /// Returns the whole selection with any grid filter cleared.
        /// </summary>
        public List<Node> GetAllSelectedEvents(string reportId)
        {
            List<Node> nodes;
            lock (_locker)
            {
                SearchableNodeList cache = Cache.getCashe<SearchableNodeList>(reportId);
                if (cache == null) cache = new SearchableNodeList();

                // Clearing the filter makes Nodes return the full list. The list is stored back
                // only when it has rows, so an unknown report id creates no empty entry.
                cache.SetFilter(null);
                if (cache.Nodes.Count != 0)
                {
                    Cache.addCashe(reportId, cache, 60);
                }

                nodes = cache.Nodes;
            }
            return nodes;
        }

        public List<IntellectObjectWithCheckbox> GetObjectTypes(string reportId)
        {
            List<IntellectObjectWithCheckbox> selectedObjectTypes;
            lock (_locker)
            {
                SearchableNodeList cache = Cache.getCashe<SearchableNodeList>(reportId);
                if (cache == null) cache = new SearchableNodeList();

                // A type is marked checked when the selection has at least one row of that type.
                selectedObjectTypes = cache.GetObjectTypes();
            }
            return selectedObjectTypes;
        }

        public List<IntellectObjectWithCheckbox> GetObjectsByType(string type, string reportId, string filter)
        {
            List<IntellectObjectWithCheckbox> selectedObjectCache;
            lock (_locker)
            {
                SearchableNodeList cache = Cache.getCashe<SearchableNodeList>(reportId);
                if (cache == null) cache = new SearchableNodeList();

                // The name filter is a case-sensitive substring match, applied after the checked
                // states are computed.
                if (!string.IsNullOrEmpty(filter))
                {
                    List<IntellectObjectWithCheckbox> selectedObject = cache.GetSelectedObject(type);
                    selectedObjectCache = selectedObject.Where(o => o.Name.Contains(filter)).ToList();
                }
                else
                {
                    selectedObjectCache = cache.GetSelectedObject(type);
                }
            }
            return selectedObjectCache;
        }

        public List<EventWithCheckbox> GetEventsByType(string type, List<string> ids, string reportId)
        {
            List<EventWithCheckbox> eventsCache;
            lock (_locker)
            {
                SearchableNodeList cache = Cache.getCashe<SearchableNodeList>(reportId);
                if (cache == null) cache = new SearchableNodeList();

                // An event is checked when a selected row with the same action belongs to any of
                // the given ids.
                eventsCache = cache.GetEventsByType(type, ids);
            }
            return eventsCache;
        }
    }
}
