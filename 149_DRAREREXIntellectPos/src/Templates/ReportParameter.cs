/*
 * Base for report parameters: a subclass turns Value into database parameters for a given command,
 * named from DbParameterNames, and returns an empty array when IsForDatabase is false.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace DRAREREX.Intellect.Pos.Templates
{
    internal abstract class ReportParameter
    {
        [Obsolete("Delete this property support in the next refactoring.")]
        public delegate IEnumerable<object> GetPossibleValuesDelegate(string name);
        [Obsolete("Delete this property support in the next refactoring.")]
        public GetPossibleValuesDelegate GetPossibleValues;
        /// <summary>
        /// Parameters are created through the command's CreateParameter, so they match that
        /// command's provider, but they are only returned and not added to it.
        /// </summary>
        public abstract DbParameter[] GetDbParameters(DbCommand command);
            
        public string Name { get; set; }
        [Obsolete("Delete this property support in the next refactoring.")]
        public bool IsMandatory { get; set; }
        [Obsolete("Delete this property support in the next refactoring.")]
        public bool HasDependents { get; set; }
        [Obsolete("Delete this property support in the next refactoring.")]
        public bool IsDependent { get; set; }
        [Obsolete("Delete this property support in the next refactoring.")]
        public string DependsOn { get; set; }
        [Obsolete("Delete this property support in the next refactoring.")]
        public IEnumerable<object> PossibleValues { get; set; }
        [Obsolete("Delete this property support in the next refactoring.")]
        public Type Type { get; set;}
        public object Value { get; set; }
        public string[] DbParameterNames { get; set; }
        public bool IsForDatabase { get; set; }

        /// <summary>
        /// True when DbParameterNames is non-null and holds at least length names; with length 1,
        /// both null and an empty array give false, which subclasses treat as a cue to fall back to
        /// Name.
        /// </summary>
        protected bool CheckParameterNamesLength(int length)
        {
            return DbParameterNames != null && DbParameterNames.Length >= length;
        }
    }
}
