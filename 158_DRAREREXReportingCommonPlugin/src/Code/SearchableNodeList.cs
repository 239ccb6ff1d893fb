/*
 * Holds one report's selected rows with an optional name filter. It also builds checkbox lists of
 * object types, objects and events from the shared catalogs, taking each item's Checked state from
 * the selection. The full list and a filtered, name-sorted copy are kept side by side. The Filter
 * setter rebuilds the copy only when the criteria change, and each add or delete rebuilds it at
 * once, so Nodes returns the current list without recomputing. AddNodes and DeleteNodes treat rows
 * as the same when object id, object type and action match.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;

using Newtonsoft.Json;
using DRAREREX.Reporting.SharedFunctionality;

namespace DRAREREX.Reporting.CommonPlugin.Code
{
    /// <summary>
    /// Filter criteria; an empty string matches every value, because a substring test against it is
    /// always true.
    /// </summary>
    public class SearchByFields
    {
        public string ObjectName;
        public string ActionName;

        public SearchByFields()
        {
            ObjectName = "";
            ActionName = "";
        }

        /// <summary>
        /// Value comparison that the Filter setter uses to detect a real change; a null argument is
        /// never equal.
        /// </summary>
        public bool Equals(SearchByFields obj)
        {
            return obj != null && ObjectName == obj.ObjectName && ActionName == obj.ActionName;
        }
    }

    public class SearchableNodeList
    {
        private List<Node> _filteredNodes;
        private List<Node> _nodes;
        private SearchByFields _filter;

        /// <summary>
        /// The filtered, sorted copy while a filter is set, otherwise the full list.
        /// </summary>
        public List<Node> Nodes
        {
            get
            {
                if (Filter != null)
                {
                    return _filteredNodes;
                }
                else
                {
                    return _nodes;
                }
            }
        }

        /// <summary>
        /// Reads a JSON object with a rules array of field and data entries. Only the ObjectName
        /// and ActionName fields set criteria, and a later rule for the same field replaces an
        /// earlier one. A null string or an empty rules array clears the filter. For example,
        /// {"rules":[{"field":"ObjectName","data":"Cam"}]} keeps names containing Cam with any
        /// action name.
        /// </summary>
        public void SetFilter(string filters)
        {
            Filters filterJson = filters == null ? null : JsonConvert.DeserializeObject<Filters>(filters);

            SearchByFields newFilter = null;

            if (filterJson != null && filterJson.rules.Count > 0)
            {
                newFilter = new SearchByFields();

                foreach (FilterData filter in filterJson.rules)
                {
                    if (filter.field == "ObjectName") newFilter.ObjectName = filter.data;
                    else if (filter.field == "ActionName") newFilter.ActionName = filter.data;
                }
            }

            Filter = newFilter;
        }

        private class FilterData
        {
            public string field;
            public string op;
            public string data;
        }

        private class Filters
        {
            public string groupOn;
            public List<FilterData> rules;
        }

        public SearchByFields Filter
        {
            get { return _filter; }
            private set
            {
                // A filter with both criteria empty matches everything, so it is stored as null to
                // take the unfiltered path.
                if (value != null && value.ObjectName == "" && value.ActionName == "")
                {
                    value = null;
                }

                // Rebuilds only on a real change: from cleared to set, from set to cleared, or to
                // different criteria. Setting the same filter again keeps the existing copy.
                if ((_filter == null && value != null) || (value == null && _filter != null || (_filter != null && !_filter.Equals(value))))
                {
                    _filter = value;
                    updateFilteredNodes();
                }
            }
        }

        private void updateFilteredNodes()
        {
            if (Filter != null)
            {
                // Both criteria must match as case-sensitive substrings, and the result is ordered
                // by object name. For example, ActionName "" with ObjectName "Cam" keeps every row
                // whose object name contains Cam.
                _filteredNodes =
                    _nodes.Where(n => n.ActionName.Contains(Filter.ActionName) && n.ObjectName.Contains(Filter.ObjectName))
                        .OrderBy(n => n.ObjectName)
                        .ToList();
            }
            else
            {
                _filteredNodes = null;
            }
        }

        public SearchableNodeList(List<Node> nodes)
        {
            _nodes = nodes ?? new List<Node>();
            // _filter is still null here, so this assignment changes nothing and triggers no
            // rebuild.
            Filter = null;
            _filteredNodes = null;
        }

        public SearchableNodeList()
        {
            _nodes = new List<Node>();
            Filter = null;
            _filteredNodes = null;
        }

        /// <summary>
        /// Union keeps rows already held ahead of equal incoming ones and also removes duplicates
        /// within the input, producing a new list.
        /// </summary>
        public void AddNodes(IEnumerable<Node> nodes)
        {
            _nodes = _nodes.Union(nodes, new NodeComparer()).ToList();
            updateFilteredNodes();
        }

        public void DeleteNodes(IEnumerable<Node> nodes)
        {
            NodeComparer comparer = new NodeComparer();
            _nodes.RemoveAll(n1 => nodes.Any(n2 => comparer.Equals(n1, n2)));
            updateFilteredNodes();
        }

        /// <summary>
        /// Removes every action of one object, matched by id and type.
        /// </summary>
        public void DeleteByIdAndType(string objectType, string objectId)
        {
            _nodes.RemoveAll(n => n.ObjectId == objectId && n.ObjectType == objectType);
            updateFilteredNodes();
        }

        public void DeleteByType(string objectType)
        {
            _nodes.RemoveAll(n => n.ObjectType == objectType);
            updateFilteredNodes();
        }

        /// <summary>
        /// Возвращает объекты указанного типа с состоянием галочки. Если тип "PERSON", то выводятся сотрудники с номером карты.
        /// </summary>
        /// <param name="type">Тип объектов</param>
        /// <returns></returns>
        public List<IntellectObjectWithCheckbox> GetSelectedObject(string type)
        {
            List<IntellectObjectWithCheckbox> intellectObjectsWithCheckboxCache;
            if (type == "PERSON")
            {
                // Names take the form full name, two spaces, then the card number in parentheses.
                // A person without a card number shows the full name alone, and Checked is true
                // when any selected row is that person.
                intellectObjectsWithCheckboxCache = PersonsAndDepartments.GetInstance().AllPersons.Select(s => new IntellectObjectWithCheckbox
                {
                    Objid = s.Id,
                    Objtype = "PERSON",
                    Name =
                        s.FullName + (string.IsNullOrEmpty(s.CardNumber)
                            ? ""
                            : "  (" + s.CardNumber + ")"),
                    Checked = _nodes.Any(n => n.ObjectId == s.Id && n.ObjectType == "PERSON")
                }).ToList();
            }
            else
            {
                // ObjectName -> IntellectObject
                intellectObjectsWithCheckboxCache =
                    CommonObjects.GetInstance().ObjectNames.Where(q => q.Objtype == type)
                        .Select(o => new IntellectObjectWithCheckbox
                        {
                            Objid = o.Objid,
                            Objtype = o.Objtype,
                            Name = o.Name,
                            Checked = _nodes.Any(n => n.ObjectId == o.Objid && n.ObjectType == o.Objtype)
                        })
                        .ToList();
            }


            return intellectObjectsWithCheckboxCache.ToList();
        }

        public List<IntellectObjectWithCheckbox> GetObjectTypes()
        {
            // Objid is left empty because each item stands for a whole type; a type is checked
            // when any row of it is selected.
            return CommonObjects.GetInstance().ObjectTypes.Select(o => new IntellectObjectWithCheckbox
            {
                Objid = "",
                Objtype = o.Objtype,
                Name = o.Name,
                Checked = _nodes.Any(n => n.ObjectType == o.Objtype)
            }).ToList();
        }

        /// <summary>
        /// Wraps the single id in a list and delegates to the overload below.
        /// </summary>
        public List<EventWithCheckbox> GetEventsByType(string type, string id)
        {
            List<string> ids = new List<string> { id };
            return GetEventsByType(type, ids);
        }

        public List<EventWithCheckbox> GetEventsByType(string type, List<string> ids)
        {
            // Every catalog event of the type is returned. Checked compares only the action and
            // the object id, and a null ids list leaves every event unchecked.
            List<Event> eventDataList = CommonObjects.GetInstance().Events.Where(q => q.ObjectType == type).ToList();

            var eventsCache = eventDataList
                .Select(e => new EventWithCheckbox
                {
                    Action = e.Action,
                    Name = e.Name,
                    ObjectType = e.ObjectType,
                    Checked = ids != null && _nodes.Any(n => e.Action == n.Action && ids.Any(i => i == n.ObjectId))
                });

            return eventsCache.ToList();
        }
    }
}
