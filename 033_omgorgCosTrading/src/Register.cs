/*
 * Remote contract for ordinary offers. export takes a remote object reference as
 * MarshalByRefObject, a service type and properties, and returns a string offer id; withdraw,
 * describe and modify take that id, while withdraw_using_constraint picks offers by type and
 * constraint string instead of by id. resolve takes a sequence of name strings and returns another
 * Register reference, on which the same calls can then be made.
 */
using System;
using Ch.Elca.Iiop.Idl;

namespace omg.org.CosTrading {

  [InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
  [RepositoryIDAttribute("IDL:omg.org/CosTrading/Register:1.0")]
  public interface Register : TraderComponents, SupportAttributes {
    #region Operations
    /// <summary>
    /// The reference is typed only as MarshalByRefObject, so any IIOP.NET remote object can be
    /// passed; besides property and type errors, InterfaceTypeMismatch and InvalidObjectRef are
    /// declared.
    /// </summary>
    [FromIdlName("export")]    
    [ThrowsIdlException(typeof(omg.org.CosTrading.DuplicatePropertyName))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.IllegalPropertyName))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.IllegalServiceType))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.MissingMandatoryProperty))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.PropertyTypeMismatch))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.ReadonlyDynamicProperty))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Register_package.InterfaceTypeMismatch))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Register_package.InvalidObjectRef))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.UnknownServiceType))]
    [return: StringValue][return: WideCharAttribute(false)]
    string export(System.MarshalByRefObject reference, [StringValue][WideCharAttribute(false)] string type, [IdlSequence(0)] omg.org.CosTrading._Property[] properties);
    [FromIdlName("withdraw")]    
    [ThrowsIdlException(typeof(omg.org.CosTrading.IllegalOfferId))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.UnknownOfferId))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Register_package.ProxyOfferId))]
    void withdraw([StringValue][WideCharAttribute(false)] string id);
    [FromIdlName("describe")]    
    [ThrowsIdlException(typeof(omg.org.CosTrading.IllegalOfferId))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.UnknownOfferId))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Register_package.ProxyOfferId))]
    omg.org.CosTrading.Register_package.OfferInfo describe([StringValue][WideCharAttribute(false)] string id);
    /// <summary>
    /// Two lists go in one call, a string sequence del_list and a _Property sequence modify_list.
    /// NotImplemented is declared only on this operation in Register, so callers of modify need a
    /// handler that the other Register calls do not.
    /// </summary>
    [FromIdlName("modify")]    
    [ThrowsIdlException(typeof(omg.org.CosTrading.DuplicatePropertyName))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.IllegalOfferId))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.IllegalPropertyName))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.NotImplemented))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.PropertyTypeMismatch))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.ReadonlyDynamicProperty))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.UnknownOfferId))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Register_package.MandatoryProperty))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Register_package.ProxyOfferId))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Register_package.ReadonlyProperty))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Register_package.UnknownPropertyName))]
    void modify([StringValue][WideCharAttribute(false)] string id, [StringValue][WideCharAttribute(false)][IdlSequence(0)] string[] del_list, [IdlSequence(0)] omg.org.CosTrading._Property[] modify_list);
    /// <summary>
    /// Takes no offer id and returns nothing, so the only signal besides normal return is one of
    /// the four declared exceptions, NoMatchingOffers among them.
    /// </summary>
    [FromIdlName("withdraw_using_constraint")]    
    [ThrowsIdlException(typeof(omg.org.CosTrading.IllegalConstraint))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.IllegalServiceType))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.UnknownServiceType))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Register_package.NoMatchingOffers))]
    void withdraw_using_constraint([StringValue][WideCharAttribute(false)] string type, [StringValue][WideCharAttribute(false)] string constr);
    /// <summary>
    /// The name is a sequence of narrow strings rather than a single string, and the result is
    /// itself a Register, so resolve can be called again on what it returns.
    /// </summary>
    [FromIdlName("resolve")]    
    [ThrowsIdlException(typeof(omg.org.CosTrading.Register_package.IllegalTraderName))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Register_package.RegisterNotSupported))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Register_package.UnknownTraderName))]
    omg.org.CosTrading.Register resolve([WideCharAttribute(false)][IdlSequence(0)][StringValue] string[] name);
    #endregion Operations
  } // interface Register
}
