/*
 * Works out the component's kind as a ComponentType value. It prefers the ObjectType sub-message
 * and falls back to the obsolete Type enum only when ObjectType is null. A name from
 * ObjectType.Name is matched against a fixed set of exact strings, and the result is cached in
 * _type. The fallback path is not cached and is recomputed on every read. Unmatched names or enum
 * values give AcfaUndefined, which is distinct from ComponentType.Undefined, the sentinel for "not
 * yet computed".
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.LocalizableResources;
using System;

namespace Norvivio.Bl.Domain
{
    partial class AcfaComponent
    {
        /// <summary>
        /// Cache for the result taken from ObjectType; ComponentType.Undefined means nothing is
        /// cached yet. The copy constructor does not copy this field and Equals does not compare
        /// it, so a clone recomputes it on its first read.
        /// </summary>
        private ComponentType _type;
        public ComponentType ComponentType
        {
            get
            {
                // Once a value is cached it is returned as is, so assigning a different ObjectType
                // afterwards does not change the result for this instance.
                if (_type != ComponentType.Undefined)
                    return _type;

                // Without ObjectType the obsolete Type enum decides. Its default is Acfa, so a new
                // instance with nothing set reads as ComponentType.Acfa here.
                if (ObjectType is null)
                {
                    switch (Type)
                    {
                        case EAcfaComponentType.Acfa:
                            return ComponentType.Acfa;
                        case EAcfaComponentType.Acfacontroller:
                            return ComponentType.AcfaController;
                        case EAcfaComponentType.Acfaloop:
                            return ComponentType.AcfaLoop;
                        case EAcfaComponentType.Acfareader:
                            return ComponentType.AcfaReader;
                        case EAcfaComponentType.Acfarelay:
                            return ComponentType.AcfaRelay;
                        case EAcfaComponentType.Acfalock:
                            return ComponentType.AcfaLock;
                        case EAcfaComponentType.Acfaarea:
                            return ComponentType.AcfaArea;
                        case EAcfaComponentType.AcfagroupArea:
                            return ComponentType.AcfaGroupArea;
                        case EAcfaComponentType.Acfafence:
                            return ComponentType.AcfaFence;
                        case EAcfaComponentType.Acfasensor:
                            return ComponentType.AcfaSensor;
                        default:
                            return ComponentType.AcfaUndefined;
                    }
                }

                // Names match case-sensitively, so "Acfa" falls to the default branch.
                // AcfaUndefined is cached as well, so an unrecognised name is not looked at again.
                switch (ObjectType.Name)
                {
                    case "ACFA":
                        _type = ComponentType.Acfa;
                        break;
                    case "ACFAController":
                        _type = ComponentType.AcfaController;
                        break;
                    case "ACFALoop":
                        _type = ComponentType.AcfaLoop;
                        break;
                    case "ACFAReader":
                        _type = ComponentType.AcfaReader;
                        break;
                    case "ACFARelay":
                        _type = ComponentType.AcfaRelay;
                        break;
                    case "ACFASensor":
                        _type = ComponentType.AcfaSensor;
                        break;
                    case "ACFALock":
                        _type = ComponentType.AcfaLock;
                        break;
                    case "ACFAArea":
                        _type = ComponentType.AcfaArea;
                        break;
                    case "ACFAGroupArea":
                        _type = ComponentType.AcfaGroupArea;
                        break;
                    case "ACFAFence":
                        _type = ComponentType.AcfaFence;
                        break;
                    default:
                        _type = ComponentType.AcfaUndefined;
                        break;
                }
                return _type;
            }
        }
    }
}
