/*
 * Declares the .NET side of the CORBA Trading service types used with IIOP.NET. These are the
 * Admin interface of setter and listing operations, the read-only ImportAttributes it inherits,
 * the FollowOption enum, the LinkInfo and ProxyInfo structs, and the user exceptions for link and
 * proxy operations. The Ch.Elca.Iiop attributes bind each member to its IDL name and repository
 * ID, and the ExplicitSerializationOrderNr values fix the order in which struct and exception
 * fields go on the wire. Each exception also carries its fields through .NET serialization, where
 * GetObjectData and the protected constructor must use identical keys. Warning 1591, about public
 * members without XML comments, stays off until the closing restore.
 */
#pragma warning disable 1591

namespace omg {
    namespace org {
        namespace CosTrading {
            
            using Ch.Elca.Iiop.Idl;
            
            
            /// <summary>RepositoryId for this interface</summary>
            [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Admin:1.0")]
            [Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(global::Ch.Elca.Iiop.Idl.IdlTypeInterface.Interface)]
            public interface Admin : global::Ch.Elca.Iiop.Idl.IIdlEntity, global::omg.org.CosTrading.TraderComponents, global::omg.org.CosTrading.SupportAttributes, global::omg.org.CosTrading.ImportAttributes, global::omg.org.CosTrading.LinkAttributes {
                
                /// <summary>Implementation of the IDL-attribute 'request_id_stem'</summary>
                [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(((uint)(0)))]
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("request_id_stem")]
                byte[] request_id_stem {
                    // The getter repeats the sequence marking on its return value so the byte
                    // array is marshalled as an IDL sequence. Its IDL name follows the CORBA rule
                    // that reading attribute x is the operation _get_x. With no setter declared,
                    // request_id_stem is read-only to remote callers.
                    [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(((uint)(0)))]
                    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_request_id_stem")]
                    get;
                }
                
                /// <summary>Implementation of the IDL-operation 'set_def_search_card'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("set_def_search_card")]
                int set_def_search_card(int value);
                
                /// <summary>Implementation of the IDL-operation 'set_max_search_card'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("set_max_search_card")]
                int set_max_search_card(int value);
                
                /// <summary>Implementation of the IDL-operation 'set_def_match_card'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("set_def_match_card")]
                int set_def_match_card(int value);
                
                /// <summary>Implementation of the IDL-operation 'set_max_match_card'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("set_max_match_card")]
                int set_max_match_card(int value);
                
                /// <summary>Implementation of the IDL-operation 'set_def_return_card'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("set_def_return_card")]
                int set_def_return_card(int value);
                
                /// <summary>Implementation of the IDL-operation 'set_max_return_card'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("set_max_return_card")]
                int set_max_return_card(int value);
                
                /// <summary>Implementation of the IDL-operation 'set_max_list'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("set_max_list")]
                int set_max_list(int value);
                
                /// <summary>Implementation of the IDL-operation 'set_supports_modifiable_properties'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("set_supports_modifiable_properties")]
                bool set_supports_modifiable_properties(bool value);
                
                /// <summary>Implementation of the IDL-operation 'set_supports_dynamic_properties'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("set_supports_dynamic_properties")]
                bool set_supports_dynamic_properties(bool value);
                
                /// <summary>Implementation of the IDL-operation 'set_supports_proxy_offers'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("set_supports_proxy_offers")]
                bool set_supports_proxy_offers(bool value);
                
                /// <summary>Implementation of the IDL-operation 'set_def_hop_count'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("set_def_hop_count")]
                int set_def_hop_count(int value);
                
                /// <summary>Implementation of the IDL-operation 'set_max_hop_count'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("set_max_hop_count")]
                int set_max_hop_count(int value);
                
                /// <summary>Implementation of the IDL-operation 'set_def_follow_policy'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("set_def_follow_policy")]
                global::omg.org.CosTrading.FollowOption set_def_follow_policy(global::omg.org.CosTrading.FollowOption policy);
                
                /// <summary>Implementation of the IDL-operation 'set_max_follow_policy'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("set_max_follow_policy")]
                global::omg.org.CosTrading.FollowOption set_max_follow_policy(global::omg.org.CosTrading.FollowOption policy);
                
                /// <summary>Implementation of the IDL-operation 'set_max_link_follow_policy'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("set_max_link_follow_policy")]
                global::omg.org.CosTrading.FollowOption set_max_link_follow_policy(global::omg.org.CosTrading.FollowOption policy);
                
                /// <summary>Implementation of the IDL-operation 'set_type_repos'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("set_type_repos")]
                System.MarshalByRefObject set_type_repos(System.MarshalByRefObject repository);
                
                /// <summary>Implementation of the IDL-operation 'list_offers'</summary>
                [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(global::omg.org.CosTrading.NotImplemented))]
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("list_offers")]
                void list_offers(int how_many, [Ch.Elca.Iiop.Idl.WideCharAttribute(false)] [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(((uint)(0)))] [Ch.Elca.Iiop.Idl.StringValueAttribute()] out string[] ids, out global::omg.org.CosTrading.OfferIdIterator id_itr);
                
                /// <summary>Implementation of the IDL-operation 'list_proxies'</summary>
                [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(global::omg.org.CosTrading.NotImplemented))]
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("list_proxies")]
                void list_proxies(int how_many, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(((uint)(0)))] [Ch.Elca.Iiop.Idl.StringValueAttribute()] [Ch.Elca.Iiop.Idl.WideCharAttribute(false)] out string[] ids, out global::omg.org.CosTrading.OfferIdIterator id_itr);
            }
            
            /// <summary>RepositoryId for this enum</summary>
            [Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
            [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/FollowOption:1.0")]
            [System.Serializable()]
            public enum FollowOption {
                
                /// <summary>
                /// FollowOption values travel as these numbers, so changing or reordering 0, 1 and
                /// 2 would make both ends read a different option from the same value.
                /// default(FollowOption) is local_only, so any unset FollowOption field in the
                /// structs and exceptions below holds local_only.
                /// </summary>
                local_only = 0,
                
                /// <summary>
                /// if_no_local is value 1. A C# cast lets any int become a FollowOption, so a
                /// number outside 0 to 2 would yield a value with no named member here.
                /// </summary>
                if_no_local = 1,
                
                /// <summary>
                /// always is the highest value, 2. Nothing in this file compares FollowOption
                /// values, so no ordering rule between the three options is enforced here.
                /// </summary>
                always = 2,
            }
            
            /// <summary>RepositoryId for this interface</summary>
            [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/ImportAttributes:1.0")]
            [Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(global::Ch.Elca.Iiop.Idl.IdlTypeInterface.Interface)]
            public interface ImportAttributes : global::Ch.Elca.Iiop.Idl.IIdlEntity {
                
                /// <summary>Implementation of the IDL-attribute 'def_search_card'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("def_search_card")]
                int def_search_card {
                    // The _get_ prefix is the GIOP operation name CORBA uses for reading attribute
                    // def_search_card. This interface declares only getters;
                    // Admin.set_def_search_card is the matching write operation in this file.
                    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_def_search_card")]
                    get;
                }
                
                /// <summary>Implementation of the IDL-attribute 'max_search_card'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("max_search_card")]
                int max_search_card {
                    // max_search_card is read here and written through Admin.set_max_search_card.
                    // Admin inherits ImportAttributes, so one Admin reference reaches both the
                    // reads and the writes.
                    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_max_search_card")]
                    get;
                }
                
                /// <summary>Implementation of the IDL-attribute 'def_match_card'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("def_match_card")]
                int def_match_card {
                    // def_match_card pairs with Admin.set_def_match_card. Nothing in this
                    // declaration limits the value beyond the range of int.
                    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_def_match_card")]
                    get;
                }
                
                /// <summary>Implementation of the IDL-attribute 'max_match_card'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("max_match_card")]
                int max_match_card {
                    // max_match_card is written through Admin.set_max_match_card, which, like
                    // every int setter in Admin, returns an int.
                    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_max_match_card")]
                    get;
                }
                
                /// <summary>Implementation of the IDL-attribute 'def_return_card'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("def_return_card")]
                int def_return_card {
                    // def_return_card pairs with Admin.set_def_return_card; this getter maps to
                    // the remote operation _get_def_return_card.
                    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_def_return_card")]
                    get;
                }
                
                /// <summary>Implementation of the IDL-attribute 'max_return_card'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("max_return_card")]
                int max_return_card {
                    // max_return_card is written through Admin.set_max_return_card.
                    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_max_return_card")]
                    get;
                }
                
                /// <summary>Implementation of the IDL-attribute 'max_list'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("max_list")]
                int max_list {
                    // max_list is written through Admin.set_max_list. Admin's list_offers and
                    // list_proxies take a separate how_many count of their own.
                    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_max_list")]
                    get;
                }
                
                /// <summary>Implementation of the IDL-attribute 'def_hop_count'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("def_hop_count")]
                int def_hop_count {
                    // def_hop_count pairs with Admin.set_def_hop_count.
                    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_def_hop_count")]
                    get;
                }
                
                /// <summary>Implementation of the IDL-attribute 'max_hop_count'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("max_hop_count")]
                int max_hop_count {
                    // max_hop_count pairs with Admin.set_max_hop_count.
                    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_max_hop_count")]
                    get;
                }
                
                /// <summary>Implementation of the IDL-attribute 'def_follow_policy'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("def_follow_policy")]
                global::omg.org.CosTrading.FollowOption def_follow_policy {
                    // def_follow_policy returns a FollowOption rather than an int and is written
                    // through Admin.set_def_follow_policy.
                    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_def_follow_policy")]
                    get;
                }
                
                /// <summary>Implementation of the IDL-attribute 'max_follow_policy'</summary>
                [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("max_follow_policy")]
                global::omg.org.CosTrading.FollowOption max_follow_policy {
                    // max_follow_policy is written through Admin.set_max_follow_policy. Admin's
                    // other follow setter, set_max_link_follow_policy, has no getter in this
                    // interface.
                    [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_max_follow_policy")]
                    get;
                }
            }
            
            namespace Link_package {
                
                /// <summary>RepositoryId for this class: IDL:omg.org/CosTrading/Link/LinkInfo:1.0</summary>
                [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
                [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
                [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
                [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Link/LinkInfo:1.0")]
                [System.Serializable()]
                public struct LinkInfo : global::Ch.Elca.Iiop.Idl.IIdlEntity {
                    
                    /// <summary>constructor for struct: LinkInfo</summary>
                    public LinkInfo(global::omg.org.CosTrading.Lookup target, global::omg.org.CosTrading.Register target_reg, global::omg.org.CosTrading.FollowOption def_pass_on_follow_rule, global::omg.org.CosTrading.FollowOption limiting_follow_rule) {
                        // Every field is set straight from its parameter with no checks, so null
                        // references and any FollowOption number pass through. The order of these
                        // assignments has no effect on the wire, which follows the
                        // ExplicitSerializationOrderNr values 0 to 3.
                        this.target = target;
                        // target_reg is stored as the given reference next to target. The struct
                        // holds references to the same objects; it does not copy them.
                        this.target_reg = target_reg;
                        // Without this constructor, default(LinkInfo) leaves target and target_reg
                        // null and both follow rules at local_only, because that member is 0.
                        this.def_pass_on_follow_rule = def_pass_on_follow_rule;
                        // limiting_follow_rule carries order number 3, so it is the last field
                        // marshalled for a LinkInfo.
                        this.limiting_follow_rule = limiting_follow_rule;
                    }
                    
                    /// <summary>IDL-type: IDL:omg.org/CosTrading/Lookup:1.0</summary>
                    [ExplicitSerializationOrderNr(0)]
                    public global::omg.org.CosTrading.Lookup target;
                    
                    /// <summary>IDL-type: IDL:omg.org/CosTrading/Register:1.0</summary>
                    [ExplicitSerializationOrderNr(1)]
                    public global::omg.org.CosTrading.Register target_reg;
                    
                    /// <summary>IDL-type: IDL:omg.org/CosTrading/FollowOption:1.0</summary>
                    [ExplicitSerializationOrderNr(2)]
                    public global::omg.org.CosTrading.FollowOption def_pass_on_follow_rule;
                    
                    /// <summary>IDL-type: IDL:omg.org/CosTrading/FollowOption:1.0</summary>
                    [ExplicitSerializationOrderNr(3)]
                    public global::omg.org.CosTrading.FollowOption limiting_follow_rule;
                }
                
                /// <summary>RepositoryId for this class: IDL:omg.org/CosTrading/Link/IllegalLinkName:1.0.</summary>
                [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
                [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Link/IllegalLinkName:1.0")]
                [System.Serializable()]
                public class IllegalLinkName : Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity {
                    
                    /// <summary>IDL: name: string name</summary>
                    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
                    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
                    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
                    public string name;
                    
                    /// <summary>
                    /// Calls the base first so the inherited exception state is stored, then adds
                    /// name under the key "name". The protected constructor reads that same key
                    /// back, so renaming either side alone makes GetValue throw
                    /// SerializationException on deserialization.
                    /// </summary>
                    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                        base.GetObjectData(info, context);
                        // typeof(string) is passed explicitly, so a null name is still recorded
                        // with a declared type and comes back as null.
                        info.AddValue("name", this.name, typeof(string));
                    }
                    
                    /// <summary>
                    /// This is the deserialization constructor, which the serializer reaches
                    /// through reflection. The base constructor restores the inherited exception
                    /// state before name is read.
                    /// </summary>
                    protected IllegalLinkName(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                            base(info, context) {
                        // GetValue returns object, so the cast restores the string; a stored null
                        // stays null.
                        this.name = ((string)(info.GetValue("name", typeof(string))));
                    }
                    
                    /// <summary>default constructor</summary>
                    public IllegalLinkName() {
                    }
                }
                
                /// <summary>RepositoryId for this class: IDL:omg.org/CosTrading/Link/UnknownLinkName:1.0.</summary>
                [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
                [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Link/UnknownLinkName:1.0")]
                [System.Serializable()]
                public class UnknownLinkName : Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity {
                    
                    /// <summary>IDL: name: string name</summary>
                    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
                    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
                    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
                    public string name;
                    
                    /// <summary>
                    /// Follows the same pattern as IllegalLinkName: the base data first, then name
                    /// under "name". The key must match the one read in the protected constructor
                    /// below.
                    /// </summary>
                    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                        base.GetObjectData(info, context);
                        // name is stored with declared type string, so a default-constructed
                        // UnknownLinkName, whose name is null, still serializes.
                        info.AddValue("name", this.name, typeof(string));
                    }
                    
                    /// <summary>
                    /// Restores the base exception state first, then name.
                    /// </summary>
                    protected UnknownLinkName(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                            base(info, context) {
                        // Reads the key written by GetObjectData; a missing key throws
                        // SerializationException.
                        this.name = ((string)(info.GetValue("name", typeof(string))));
                    }
                    
                    /// <summary>default constructor</summary>
                    public UnknownLinkName() {
                    }
                }
                
                /// <summary>RepositoryId for this class: IDL:omg.org/CosTrading/Link/DuplicateLinkName:1.0.</summary>
                [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
                [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Link/DuplicateLinkName:1.0")]
                [System.Serializable()]
                public class DuplicateLinkName : Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity {
                    
                    /// <summary>IDL: name: string name</summary>
                    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
                    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
                    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
                    public string name;
                    
                    /// <summary>
                    /// DuplicateLinkName stores its single name field the same way the other link
                    /// exceptions do, after the base data.
                    /// </summary>
                    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                        base.GetObjectData(info, context);
                        // The key "name" is shared by the three link-name exceptions, but each
                        // class reads only its own serialized data.
                        info.AddValue("name", this.name, typeof(string));
                    }
                    
                    /// <summary>
                    /// Protected, so ordinary code builds this exception through the public default
                    /// constructor and sets name directly.
                    /// </summary>
                    protected DuplicateLinkName(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                            base(info, context) {
                        // Casts the stored object back to string; null is preserved.
                        this.name = ((string)(info.GetValue("name", typeof(string))));
                    }
                    
                    /// <summary>default constructor</summary>
                    public DuplicateLinkName() {
                    }
                }
                
                /// <summary>RepositoryId for this class: IDL:omg.org/CosTrading/Link/DefaultFollowTooPermissive:1.0.</summary>
                [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
                [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Link/DefaultFollowTooPermissive:1.0")]
                [System.Serializable()]
                public class DefaultFollowTooPermissive : Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity {
                    
                    /// <summary>IDL: def_pass_on_follow_rule: FollowOption def_pass_on_follow_rule</summary>
                    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
                    public FollowOption def_pass_on_follow_rule;
                    
                    /// <summary>IDL: limiting_follow_rule: FollowOption limiting_follow_rule</summary>
                    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
                    public FollowOption limiting_follow_rule;
                    
                    /// <summary>
                    /// Both follow rules are stored under their own field names. SerializationInfo
                    /// is keyed by name, so the order of the AddValue calls does not matter here,
                    /// unlike the wire order fixed by ExplicitSerializationOrderNr.
                    /// </summary>
                    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                        base.GetObjectData(info, context);
                        // Passing typeof(FollowOption) records the enum type with the value so it
                        // comes back as FollowOption and not as a plain integer.
                        info.AddValue("def_pass_on_follow_rule", this.def_pass_on_follow_rule, typeof(FollowOption));
                        // limiting_follow_rule is stored second; each key must match the one read
                        // in the protected constructor.
                        info.AddValue("limiting_follow_rule", this.limiting_follow_rule, typeof(FollowOption));
                    }
                    
                    /// <summary>
                    /// Restores the base exception state, then both FollowOption fields.
                    /// </summary>
                    protected DefaultFollowTooPermissive(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                            base(info, context) {
                        // GetValue returns a boxed FollowOption, which this cast unboxes; the key
                        // must equal the one written in GetObjectData.
                        this.def_pass_on_follow_rule = ((global::omg.org.CosTrading.FollowOption)(info.GetValue("def_pass_on_follow_rule", typeof(FollowOption))));
                        // A missing limiting_follow_rule key throws SerializationException, so
                        // both keys must be present in any stored instance.
                        this.limiting_follow_rule = ((global::omg.org.CosTrading.FollowOption)(info.GetValue("limiting_follow_rule", typeof(FollowOption))));
                    }
                    
                    /// <summary>default constructor</summary>
                    public DefaultFollowTooPermissive() {
                    }
                }
                
                /// <summary>RepositoryId for this class: IDL:omg.org/CosTrading/Link/LimitingFollowTooPermissive:1.0.</summary>
                [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
                [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Link/LimitingFollowTooPermissive:1.0")]
                [System.Serializable()]
                public class LimitingFollowTooPermissive : Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity {
                    
                    /// <summary>IDL: limiting_follow_rule: FollowOption limiting_follow_rule</summary>
                    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
                    public FollowOption limiting_follow_rule;
                    
                    /// <summary>IDL: max_link_follow_policy: FollowOption max_link_follow_policy</summary>
                    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
                    public FollowOption max_link_follow_policy;
                    
                    /// <summary>
                    /// Stores limiting_follow_rule and max_link_follow_policy after the base data.
                    /// The value types mirror Admin.set_max_link_follow_policy, which also deals in
                    /// FollowOption.
                    /// </summary>
                    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                        base.GetObjectData(info, context);
                        // limiting_follow_rule is also a field name in DefaultFollowTooPermissive,
                        // but the two classes serialize separately, so the shared key does not
                        // clash.
                        info.AddValue("limiting_follow_rule", this.limiting_follow_rule, typeof(FollowOption));
                        // max_link_follow_policy is order number 1 on the wire and the second key
                        // here.
                        info.AddValue("max_link_follow_policy", this.max_link_follow_policy, typeof(FollowOption));
                    }
                    
                    /// <summary>
                    /// Reads both fields back after the base constructor restores the inherited
                    /// state.
                    /// </summary>
                    protected LimitingFollowTooPermissive(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                            base(info, context) {
                        // Unboxes the stored value; a default-constructed instance round-trips as
                        // local_only, since that member is 0.
                        this.limiting_follow_rule = ((global::omg.org.CosTrading.FollowOption)(info.GetValue("limiting_follow_rule", typeof(FollowOption))));
                        // The key must match the one used in GetObjectData, or deserialization
                        // throws.
                        this.max_link_follow_policy = ((global::omg.org.CosTrading.FollowOption)(info.GetValue("max_link_follow_policy", typeof(FollowOption))));
                    }
                    
                    /// <summary>default constructor</summary>
                    public LimitingFollowTooPermissive() {
                    }
                }
            }
        }
    }

    namespace org {
        namespace CosTrading {
            namespace Proxy_package {
                
                /// <summary>RepositoryId for this class: IDL:omg.org/CosTrading/Proxy/ProxyInfo:1.0</summary>
                [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
                [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
                [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
                [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Proxy/ProxyInfo:1.0")]
                [System.Serializable()]
                public struct ProxyInfo : global::Ch.Elca.Iiop.Idl.IIdlEntity {
                    
                    /// <summary>constructor for struct: ProxyInfo</summary>
                    public ProxyInfo(string type, global::omg.org.CosTrading.Lookup target, global::omg.org.CosTrading._Property[] properties, bool if_match_all, string recipe, global::omg.org.CosTrading.Policy[] policies_to_pass_on) {
                        // Each field takes its parameter unchecked; type is a narrow (non-wide)
                        // string, as WideCharAttribute(false) on the field marks it.
                        this.type = type;
                        // target is kept as the given Lookup reference, and null is accepted.
                        this.target = target;
                        // The properties array is stored by reference, not copied, so later
                        // changes the caller makes to that array show up in this struct.
                        this.properties = properties;
                        // if_match_all is a plain bool; default(ProxyInfo) leaves it false and
                        // every reference field null.
                        this.if_match_all = if_match_all;
                        // recipe, like type, is marked as a narrow string and is marshalled fifth,
                        // at order number 4.
                        this.recipe = recipe;
                        // policies_to_pass_on is also stored by reference and is the last field
                        // marshalled, at order number 5.
                        this.policies_to_pass_on = policies_to_pass_on;
                    }
                    
                    /// <summary>IDL: string type</summary>
                    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
                    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
                    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
                    public string type;
                    
                    /// <summary>IDL-type: IDL:omg.org/CosTrading/Lookup:1.0</summary>
                    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
                    public global::omg.org.CosTrading.Lookup target;
                    
                    /// <summary>IDL-type: sequence&lt;IDL:omg.org/CosTrading/Property:1.0&gt;</summary>
                    [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(((uint)(0)))]
                    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
                    public global::omg.org.CosTrading._Property[] properties;
                    
                    /// <summary>IDL: if_match_all: boolean if_match_all</summary>
                    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
                    public bool if_match_all;
                    
                    /// <summary>IDL: string recipe</summary>
                    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
                    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
                    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
                    public string recipe;
                    
                    /// <summary>IDL-type: sequence&lt;IDL:omg.org/CosTrading/Policy:1.0&gt;</summary>
                    [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(((uint)(0)))]
                    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]
                    public global::omg.org.CosTrading.Policy[] policies_to_pass_on;
                }
                
                /// <summary>RepositoryId for this class: IDL:omg.org/CosTrading/Proxy/IllegalRecipe:1.0.</summary>
                [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
                [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Proxy/IllegalRecipe:1.0")]
                [System.Serializable()]
                public class IllegalRecipe : Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity {
                    
                    /// <summary>IDL: recipe: string recipe</summary>
                    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
                    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
                    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
                    public string recipe;
                    
                    /// <summary>
                    /// Stores recipe after the base exception data. Proxy exceptions use the same
                    /// GetObjectData pattern as the link exceptions, each with its own field key.
                    /// </summary>
                    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                        base.GetObjectData(info, context);
                        // The key "recipe" must match the protected constructor's read;
                        // typeof(string) lets a null recipe round-trip.
                        info.AddValue("recipe", this.recipe, typeof(string));
                    }
                    
                    /// <summary>
                    /// The deserialization constructor restores base state, then recipe.
                    /// </summary>
                    protected IllegalRecipe(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                            base(info, context) {
                        // The cast turns the stored object back into a string; null stays null.
                        this.recipe = ((string)(info.GetValue("recipe", typeof(string))));
                    }
                    
                    /// <summary>default constructor</summary>
                    public IllegalRecipe() {
                    }
                }
                
                /// <summary>RepositoryId for this class: IDL:omg.org/CosTrading/Proxy/NotProxyOfferId:1.0.</summary>
                [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
                [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:omg.org/CosTrading/Proxy/NotProxyOfferId:1.0")]
                [System.Serializable()]
                public class NotProxyOfferId : Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity {
                    
                    /// <summary>IDL: id: string id</summary>
                    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
                    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
                    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
                    public string id;
                    
                    /// <summary>
                    /// NotProxyOfferId carries a single id field, saved after the base data under
                    /// the key "id".
                    /// </summary>
                    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
                        base.GetObjectData(info, context);
                        // typeof(string) keeps a null id serializable, and the protected
                        // constructor reads the same key.
                        info.AddValue("id", this.id, typeof(string));
                    }
                    
                    /// <summary>
                    /// Protected, for the serializer; throwers use the public default constructor
                    /// and set id.
                    /// </summary>
                    protected NotProxyOfferId(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                            base(info, context) {
                        // A missing "id" key makes GetValue throw SerializationException; a stored
                        // null comes back as null.
                        this.id = ((string)(info.GetValue("id", typeof(string))));
                    }
                    
                    /// <summary>default constructor</summary>
                    public NotProxyOfferId() {
                    }
                }
            }
        }
    }
}
#pragma warning restore 1591
