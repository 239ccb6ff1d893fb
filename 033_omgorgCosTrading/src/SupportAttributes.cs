/*
 * Four read-only remote attributes: three bool flags and type_repos, a remote reference given only
 * as MarshalByRefObject. Each getter maps to an IDL _get_ operation, so every read is a separate
 * remote call.
 */
using System;
using Ch.Elca.Iiop.Idl;

namespace omg.org.CosTrading {

  [InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
  [RepositoryIDAttribute("IDL:omg.org/CosTrading/SupportAttributes:1.0")]
  public interface SupportAttributes : Ch.Elca.Iiop.Idl.IIdlEntity {
    #region Properties
    [FromIdlName("supports_modifiable_properties")]
    bool supports_modifiable_properties {
      [FromIdlName("_get_supports_modifiable_properties")]
      get;
    }
    
    [FromIdlName("supports_dynamic_properties")]
    bool supports_dynamic_properties {
      [FromIdlName("_get_supports_dynamic_properties")]
      get;
    }
    
    [FromIdlName("supports_proxy_offers")]
    bool supports_proxy_offers {
      [FromIdlName("_get_supports_proxy_offers")]
      get;
    }
    
    /// <summary>
    /// Typed only as MarshalByRefObject, so a caller must cast to the expected interface before
    /// use.
    /// </summary>
    [FromIdlName("type_repos")]
    System.MarshalByRefObject type_repos {
      [FromIdlName("_get_type_repos")]
      get;
    }
    
    #endregion Properties
  } // interface SupportAttributes
}
