/*
 * Public fields receive an operator action's JSON parameters through Newtonsoft.Json. The nullable
 * timeFrom and timeTo stay null when no value is given. Revision pairs a source Guid with a
 * revision Guid.
 */
using System;
using Newtonsoft.Json;


namespace DRAREREX.Intellect.Auto.Models
{
    /// <summary>
    /// Мапинг параметров действия оператора
    /// </summary>
    public class  OperatorLogParamJson
    {
        public Guid id;

        public string plate;

        public string comment;
        public string user_name;
        public Revision[] revisions;
        public DateTime? timeFrom;
        public DateTime? timeTo;
    }

    public class Revision
    {
        public Guid source;
        public Guid revision;
    }
}
