/*
 * A configuration tree node: identity and display strings, a status, child units, separate lists
 * of properties, traits and destruction arguments, and reset operations.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Utility;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IConfigUnit : ITraversable
    {
        /// <summary>
        /// Uid, DisplayId, AccessPoint and ConfigName are separate strings, so code matching units
        /// must use the one it means.
        /// </summary>
        string Uid { get; set; }
        string DisplayId { get; set; }
        string AccessPoint { get; set; }
        string DisplayName { get; set; }
        string Type { get; set; }
        string ConfigName { get; set; }
        EUnitStatus Status { get; set; }
        bool Stripped { get; set; }
        bool NotFound { get; set; }
        string ConfigEtag { get; set; }
        PropertyCategoryDescriptor PropertyCategory { get; set; }

        IList<string> FactoryTypes { get; set; }
        /// <summary>
        /// Units holds child nodes of the same interface, which together with ITraversable makes
        /// each unit a tree.
        /// </summary>
        IList<IConfigUnit> Units { get; set; }

        IList<PropertyDescriptor> Properties { get; set; }
        IList<PropertyDescriptor> Traits { get; set; }
        IList<PropertyDescriptor> DestructionArgs { get; set; }
        
        IList<ResetConfigurationOperation> ResetOperations { get; set; }

        IConfigUnit Clone();
        T GetPropertyValue<T>(string propertyName);
    }
}
