/*
 * Remote iterator over offer id strings: max_left returns a count or raises UnknownMaxLeft, next_n
 * takes a count n and returns ids through an out array plus a bool, and destroy ends the remote
 * object.
 */
using Ch.Elca.Iiop.Idl;

namespace omg.org.CosTrading {
  [InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
  [RepositoryIDAttribute("IDL:omg.org/CosTrading/OfferIdIterator:1.0")]
  public interface OfferIdIterator : Ch.Elca.Iiop.Idl.IIdlEntity {
    #region Operations
    [FromIdlName("max_left")]
    [ThrowsIdlException(typeof(omg.org.CosTrading.UnknownMaxLeft))]    
    int max_left();
    [FromIdlName("next_n")]    
    bool next_n(int n, [StringValue][WideCharAttribute(false)][IdlSequence(0)] out string[] ids);
    [FromIdlName("destroy")]    
    void destroy();
    
    #endregion Operations
  } // interface OfferIdIterator
}
