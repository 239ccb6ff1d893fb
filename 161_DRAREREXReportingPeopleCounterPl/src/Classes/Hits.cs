/*
 * Describes one candidate match attached to a Protocol through its Hits array: a person
 * identifier, a similarity score, a timestamp and that person's name and descriptive text fields.
 */
using DRAREREX.Reporting.SharedFunctionality;
using System;



namespace DRAREREX.Reporting.PeopleCounterPlugin.Classes
{
    public class Hits
    {
        public Guid id { get; set; }

        public string person_id { get; set; }

        public double sim { get; set; }

        public DateTime timestamp { get; set; }

        public string name { get; set; }

        public string surname { get; set; }

        public string patronymic { get; set; }

        public string comment { get; set; }

        public string department { get; set; }
    }
}
