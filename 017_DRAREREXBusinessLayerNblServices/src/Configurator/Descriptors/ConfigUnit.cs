/*
 * Holds one configuration unit as plain settable data: identity, type, status, etag, child units
 * and several property lists. Children are exposed for traversal. Clone copies the unit with a new
 * list for each collection but the same elements. GetPropertyValue finds a property by Id and
 * returns its value only if it already has the requested type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class ConfigUnit : IConfigUnit
    {
        public string       Uid         { get; set; }
        public string       DisplayId   { get; set; }

        public string       AccessPoint { get; set; }

        public string       DisplayName { get; set; }

        public string       Type        { get; set; }
        public string       ConfigName  { get; set; }

        public Norvivio.Bl.Config.EUnitStatus Status { get; set; }
        public bool                            Stripped { get; set; }
        public bool                            NotFound { get; set; }
        /// <summary>
        /// Detector descriptors compare this with their own Etag to decide whether an incoming
        /// update may replace a local draft.
        /// </summary>
        public string                          ConfigEtag          { get; set; }

        /// <summary>
        /// Collections start empty, but the setters accept null; Clone and GetPropertyValue both
        /// tolerate null lists through ?.
        /// </summary>
        public IList<string>                             FactoryTypes        { get; set; } = new List<string>();
        public IList<IConfigUnit>                        Units               { get; set; } = new List<IConfigUnit>();
        public IList<Norvivio.Bl.Config.PropertyDescriptor>       Properties          { get; set; } = new List<Norvivio.Bl.Config.PropertyDescriptor>();
        public IList<Norvivio.Bl.Config.PropertyDescriptor>       Traits              { get; set; } = new List<Norvivio.Bl.Config.PropertyDescriptor>();
        public Norvivio.Bl.Config.PropertyCategoryDescriptor      PropertyCategory    { get; set; }
        public IList<Norvivio.Bl.Config.PropertyDescriptor>       DestructionArgs     { get; set; } = new List<Norvivio.Bl.Config.PropertyDescriptor>();
        public IList<ResetConfigurationOperation>        ResetOperations     { get; set; } = new List<ResetConfigurationOperation>();

        /// <summary>
        /// Adding to or removing from a cloned list leaves the original untouched, but child units
        /// and property descriptors are the same objects in both; a null list stays null.
        /// </summary>
        public IConfigUnit Clone()
        {
            // PropertyCategory is copied by reference, so both copies share it.
            var result          = new ConfigUnit
                                      {
                                          Uid            = Uid,
                                          DisplayId      = DisplayId,
                                          AccessPoint    = AccessPoint,
                                          ConfigName     = ConfigName,
                                          DisplayName    = DisplayName,
                                          Type           = Type,
                                          Status         = Status,
                                          Stripped       = Stripped,
                                          NotFound       = NotFound,
                                          ConfigEtag     = ConfigEtag,
                                          PropertyCategory = PropertyCategory,
                                          FactoryTypes   = FactoryTypes?.ToList(),
                                          Units          = Units?.ToList(),
                                          Properties     = Properties?.ToList(),
                                          Traits         = Traits?.ToList(),
                                          DestructionArgs= DestructionArgs?.ToList(),
                                          ResetOperations= ResetOperations?.ToList(),
                                      };

            return result;
        }

        /// <summary>
        /// Strings are read from ValueString, other types from Value, taking the first property
        /// with a matching Id. The result is returned only if it already is a T, otherwise
        /// default(T). Example: a missing property gives "" for string but 0 for int, and a boxed
        /// long 5 requested as int also gives 0.
        /// </summary>
        public T GetPropertyValue<T>( string propertyName )
        {
            object val;
            if ( typeof( T ) == typeof( string ) )
            {
                val = Properties?.FirstOrDefault( p => p.Id == propertyName )?.ValueString ?? "";
            }
            else
            {
                val = Properties?.FirstOrDefault( p => p.Id == propertyName )?.Value;
            }

            return val is T t ? t : default( T );
        }

        /// <summary>
        /// Traversal children are the child units; a null Units list is returned as null.
        /// </summary>
        IEnumerable<ITraversable> ITraversable.GetChildren() => Units;
    }
}
