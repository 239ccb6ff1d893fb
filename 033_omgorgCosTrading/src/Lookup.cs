/*
 * Single remote query operation that takes a service type, constraint and preference as narrow IDL
 * strings, plus policies, desired_props and a how_many count, and hands back three results through
 * out parameters. Inheriting TraderComponents, SupportAttributes and ImportAttributes puts those
 * attributes on the same reference.
 */
using Ch.Elca.Iiop.Idl;

namespace omg.org.CosTrading {
  [InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
  [RepositoryIDAttribute("IDL:omg.org/CosTrading/Lookup:1.0")]
  public interface Lookup : TraderComponents, 
                            SupportAttributes, 
                            ImportAttributes {
    #region Operations
    /// <summary>
    /// offers and offer_itr come back from the same call; the OfferIterator is a remote object
    /// whose max_left, next_n and destroy the caller drives afterwards, and limits_applied is a
    /// string sequence returned alongside them.
    /// </summary>
    [FromIdlName("query")]    
    [ThrowsIdlException(typeof(omg.org.CosTrading.IllegalServiceType))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.UnknownServiceType))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.IllegalConstraint))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Lookup_package.IllegalPreference))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Lookup_package.IllegalPolicyName))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Lookup_package.PolicyTypeMismatch))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Lookup_package.InvalidPolicyValue))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.IllegalPropertyName))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.DuplicatePropertyName))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.DuplicatePolicyName))]
    void query([StringValue][WideCharAttribute(false)] string type, [StringValue][WideCharAttribute(false)] string constr, [StringValue][WideCharAttribute(false)] string pref, [IdlSequence(0)] omg.org.CosTrading.Policy[] policies, omg.org.CosTrading.Lookup_package.SpecifiedProps desired_props, int how_many, [IdlSequence(0)] out omg.org.CosTrading.Offer[] offers, out omg.org.CosTrading.OfferIterator offer_itr, [StringValue][WideCharAttribute(false)][IdlSequence(0)] out string[] limits_applied);
    
    #endregion Operations
  } // interface Lookup
}
