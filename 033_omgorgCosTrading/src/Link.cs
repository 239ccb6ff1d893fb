/*
 * Remote CORBA contract, mapped through IIOP.NET, for keeping a table of named links, each pairing
 * a target Lookup with two FollowOption rules. add_link creates an entry, modify_link replaces its
 * two rules, describe_link reads one back, remove_link drops it and list_links returns the names,
 * so the link name string is the key shared by the calls. Inheriting TraderComponents,
 * SupportAttributes and LinkAttributes puts the component references, support flags and
 * max_link_follow_policy on the same reference.
 */
using Ch.Elca.Iiop.Idl;

namespace omg.org.CosTrading {
  [InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
  [RepositoryIDAttribute("IDL:omg.org/CosTrading/Link:1.0")]
  public interface Link : TraderComponents, 
                          SupportAttributes, 
                          LinkAttributes {
    #region Operations
    /// <summary>
    /// Both rules are passed together, and the declared exceptions separate name problems, illegal
    /// or duplicate, from a rejected target and from either rule being refused.
    /// </summary>
    [FromIdlName("add_link")]    
    [ThrowsIdlException(typeof(omg.org.CosTrading.Link_package.IllegalLinkName))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Link_package.DuplicateLinkName))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.InvalidLookupRef))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Link_package.DefaultFollowTooPermissive))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Link_package.LimitingFollowTooPermissive))]
    void add_link([StringValue][WideCharAttribute(false)] string name, omg.org.CosTrading.Lookup target, omg.org.CosTrading.FollowOption def_pass_on_follow_rule, omg.org.CosTrading.FollowOption limiting_follow_rule);
    [FromIdlName("remove_link")]    
    [ThrowsIdlException(typeof(omg.org.CosTrading.Link_package.IllegalLinkName))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Link_package.UnknownLinkName))]
    void remove_link([StringValue][WideCharAttribute(false)] string name);
    [FromIdlName("describe_link")]    
    [ThrowsIdlException(typeof(omg.org.CosTrading.Link_package.IllegalLinkName))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Link_package.UnknownLinkName))]
    omg.org.CosTrading.Link_package.LinkInfo describe_link([StringValue][WideCharAttribute(false)] string name);
    [FromIdlName("list_links")]    
    [return: StringValue][return: WideCharAttribute(false)][return: IdlSequence(0)]
    string[] list_links();
    /// <summary>
    /// Unlike add_link there is no target argument, so an existing link keeps its Lookup and only
    /// its two rules are sent again.
    /// </summary>
    [FromIdlName("modify_link")]    
    [ThrowsIdlException(typeof(omg.org.CosTrading.Link_package.IllegalLinkName))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Link_package.UnknownLinkName))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Link_package.DefaultFollowTooPermissive))]
    [ThrowsIdlException(typeof(omg.org.CosTrading.Link_package.LimitingFollowTooPermissive))]
    void modify_link([StringValue][WideCharAttribute(false)] string name, omg.org.CosTrading.FollowOption def_pass_on_follow_rule, omg.org.CosTrading.FollowOption limiting_follow_rule);
    
    #endregion Operations
  } // interface Link
}
