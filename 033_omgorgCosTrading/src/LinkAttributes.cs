/*
 * Read-only IDL attribute holding a FollowOption; the getter maps to the remote
 * _get_max_link_follow_policy call, and with no setter no _set_ operation exists.
 */
using Ch.Elca.Iiop.Idl;

namespace omg.org.CosTrading {
  [InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
  [RepositoryIDAttribute("IDL:omg.org/CosTrading/LinkAttributes:1.0")]
  public interface LinkAttributes : Ch.Elca.Iiop.Idl.IIdlEntity {
    #region Properties
    [FromIdlName("max_link_follow_policy")]
    omg.org.CosTrading.FollowOption max_link_follow_policy {
      [FromIdlName("_get_max_link_follow_policy")]
      get;
    }

    #endregion Properties
  } // interface LinkAttributes
}
