/*
 * Attribute that carries settings for a linked editor: a domain, the current object, a scope
 * internal type and the constraint criteria types. The constructor stores each value unchanged in
 * a read-only property.
 */
using Type = Norvivio.Bl.Config.ReferencePropertyAttribute.Types.Constraints.Types.Type;
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class LinkedAcfaEditorSettingsAttribute : Attribute
    {
        public LinkedAcfaEditorSettingsAttribute(string domain, string currentObject, string scopeInternalType, IEnumerable<Type> criteriaTypes)
        {
            Domain = domain;
            CurrentObject = currentObject;
            ScopeInternalType = scopeInternalType;
            CriteriaTypes = criteriaTypes;
        }
        public string Domain { get; }

        public string CurrentObject { get; }

        public string ScopeInternalType { get; }

        public IEnumerable<Type> CriteriaTypes { get; }
    }
}
