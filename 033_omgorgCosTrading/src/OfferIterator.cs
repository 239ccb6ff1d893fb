/*
 * Same three-call shape as OfferIdIterator, but next_n yields Offer values instead of id strings;
 * Lookup.query hands one out through its offer_itr parameter.
 */
using Ch.Elca.Iiop.Idl;

namespace omg.org.CosTrading {
  [InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
  [RepositoryIDAttribute("IDL:omg.org/CosTrading/OfferIterator:1.0")]
  public interface OfferIterator : Ch.Elca.Iiop.Idl.IIdlEntity {
    #region Operations
    [FromIdlName("max_left")]
    [ThrowsIdlException(typeof(omg.org.CosTrading.UnknownMaxLeft))]    
    int max_left();
    [FromIdlName("next_n")]    
    bool next_n(int n, [IdlSequence(0)] out omg.org.CosTrading.Offer[] offers);
    [FromIdlName("destroy")]    
    void destroy();
    
    #endregion Operations
  } // interface OfferIterator
}
