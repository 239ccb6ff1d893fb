/*
 * Holds in-memory access data for report operators. Each Operator has a login, person data and a
 * list of Plugin entries, and each Plugin carries departments, persons and department ids for one
 * plugin type. Operators is a list that looks operators up by login, and ClearAll empties the
 * whole tree from the operators down to each plugin's lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.TableModels;

namespace DRAREREX.Reporting.SharedFunctionality
{
    public class AccesSection
    {
        public string Plugin { get; set; }
        public string Login { get; set; }
        public string DepartmentIds { get; set; }

    }

    public class Plugin
    {
        public PluginType Type { get; set; }
        public string PluginName { get; set; }
        public List<Department> Departments { get; set; }
        public List<PersonData> Persons { get; set; }
        public List<string> DepartmentsIds { get; set; }

        public void Clear()
        {
            if(Departments != null) Departments.Clear();
            if(Persons != null) Persons.Clear();
            if(DepartmentsIds != null) DepartmentsIds.Clear();

        }

        /// <summary>
        /// Returns a new list holding the same elements, so adding or removing items in Persons
        /// later does not change it; a null Persons makes the List constructor throw.
        /// </summary>
        public List<PersonData> GetCopyPersons()
        {
            return new List<PersonData>(this.Persons);
        }

    }

    public class Operators : List<Operator>
    {
        public Operator this[string login]
        {
            get
            {
                // The match ignores case using the current culture; with duplicates the first
                // operator added wins, and a miss gives null.
                var sss = this.FirstOrDefault(s => s.Login.Equals(login, StringComparison.CurrentCultureIgnoreCase));
                if (sss != null)
                {
                    return sss;
                }

                return null;
            }
        }

        public void ClearAll()
        {
            this.ForEach(f => f.Clear());
            this.Clear();
        }

    }

    public class Operator
    {
        public string Login { get; set; }
        public string PersonId { get; set; }
        public PersonData PersonalInfo { get; set; }
        public List<Plugin> Plugins { get; set; }

        /// <summary>
        /// Plugins must be set before this is called, and each plugin's lists are emptied before
        /// the plugin list itself.
        /// </summary>
        public void Clear() 
        {
            this.Plugins.ForEach(f => f.Clear());
            this.Plugins.Clear();
        
        }

        public Operator(string login)
        {
            this.Login = login;
        }

        public Operator()
        {

        }
        public Plugin this[PluginType type]
        {
            get
            {
                var obj = this.Plugins.FirstOrDefault(s => s.Type == type);
                if (obj != null)
                {
                    return obj;
                }

                return null;
            }
        }
    }
}
