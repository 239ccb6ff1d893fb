/*
 * Five read-only remote attributes, each returning a reference to another trader interface:
 * Lookup, Register, Link, Proxy or Admin. Lookup, Register, Link and Proxy all inherit this
 * interface, so from any one of them a caller can reach the others, and each read is a remote
 * _get_ call.
 */
using Ch.Elca.Iiop.Idl;

namespace omg.org.CosTrading {
  [InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
  [RepositoryIDAttribute("IDL:omg.org/CosTrading/TraderComponents:1.0")]
  public interface TraderComponents : Ch.Elca.Iiop.Idl.IIdlEntity {
    #region Properties
    [FromIdlName("lookup_if")]
    omg.org.CosTrading.Lookup lookup_if {
      [FromIdlName("_get_lookup_if")]
      get;
    }
    
    [FromIdlName("register_if")]
    omg.org.CosTrading.Register register_if {
      [FromIdlName("_get_register_if")]
      get;
    }
    
    [FromIdlName("link_if")]
    omg.org.CosTrading.Link link_if {
      [FromIdlName("_get_link_if")]
      get;
    }
    
    [FromIdlName("proxy_if")]
    omg.org.CosTrading.Proxy proxy_if {
      [FromIdlName("_get_proxy_if")]
      get;
    }
    
    [FromIdlName("admin_if")]
    omg.org.CosTrading.Admin admin_if {
      [FromIdlName("_get_admin_if")]
      get;
    }
    
    #endregion Properties
  } // interface TraderComponents
}
