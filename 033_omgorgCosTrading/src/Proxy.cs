/*
 * Remote contract for proxy offers: export_proxy registers one against a target Lookup and returns
 * a string id, and withdraw_proxy and describe_proxy take that id back. The id is the only link
 * between the calls. Both later calls declare NotProxyOfferId, the counterpart of the ProxyOfferId
 * exception that Register declares for its withdraw, describe and modify.
 */
using Ch.Elca.Iiop.Idl;

namespace omg.org.CosTrading {
  [InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
  [RepositoryIDAttribute("IDL:omg.org/CosTrading/Proxy:1.0")]
  public interface Proxy : TraderComponents, SupportAttributes {
    #region Operations
    /// <summary>
    /// Besides the offer's type and properties the call carries if_match_all, a recipe string and
    /// policies_to_pass_on; every string goes over the wire as a narrow IDL string because of
    /// StringValue with WideCharAttribute(false).
    /// </summary>
    [FromIdlName("export_proxy")]    
    [ThrowsIdlException(typeof(omg.org.CosTrading.IllegalPropertyName))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.IllegalServiceType))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.InvalidLookupRef))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.PropertyTypeMismatch))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.ReadonlyDynamicProperty))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.MissingMandatoryProperty))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Proxy_package.IllegalRecipe))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.UnknownServiceType))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.DuplicatePropertyName))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.DuplicatePolicyName))]
    [return: StringValue][return: WideCharAttribute(false)]
    string export_proxy(omg.org.CosTrading.Lookup target, [StringValue][WideCharAttribute(false)] string type, [IdlSequence(0)] omg.org.CosTrading._Property[] properties, bool if_match_all, [StringValue][WideCharAttribute(false)] string recipe, [IdlSequence(0)] omg.org.CosTrading.Policy[] policies_to_pass_on);
    [FromIdlName("withdraw_proxy")]    
    [ThrowsIdlException(typeof(omg.org.CosTrading.IllegalOfferId))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.UnknownOfferId))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Proxy_package.NotProxyOfferId))]
    void withdraw_proxy([StringValue][WideCharAttribute(false)] string id);
    [FromIdlName("describe_proxy")]    
    [ThrowsIdlException(typeof(omg.org.CosTrading.IllegalOfferId))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.UnknownOfferId))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Proxy_package.NotProxyOfferId))]
    omg.org.CosTrading.Proxy_package.ProxyInfo describe_proxy([StringValue][WideCharAttribute(false)] string id);
    
    #endregion Operations
  } // interface Proxy
}
