// Stand-in for the IIOP.NET runtime: the ORB operations the code calls (omg.org.CORBA.OrbServices), on .NET Remoting.
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop.Marshalling.Types;
using Ch.Elca.Iiop.Services;

namespace omg.org.CORBA {

    /// <summary>The ORB; its operations are those of OrbServices.</summary>
    public interface ORB {
    }

    public sealed class OrbServices : ORB {
        private static readonly OrbServices s_singleton = new OrbServices();

        private OrbServices() {
        }

        public static OrbServices GetSingleton() {
            return s_singleton;
        }

        /// <summary>
        /// Remoting carries strings as they are, so there is no code set to choose: the call is accepted and
        /// changes nothing.
        /// </summary>
        public void OverrideDefaultCharSets(CharSet charSet, WCharSet wcharSet) {
        }

        /// <summary>
        /// A corbaloc string naming where the object is served, e.g. "corbaloc:iiop:1.2@127.0.0.1:2809/NameService".
        /// A local object not yet served is published by this call.
        /// </summary>
        public string object_to_string(object obj) {
            ObjRef reference = RemotingServices.Marshal((MarshalByRefObject)obj);
            foreach (object data in reference.ChannelInfo.ChannelData) {
                ChannelDataStore store = data as ChannelDataStore;
                if (store != null && store.ChannelUris.Length > 0) {
                    Uri channelUri = new Uri(store.ChannelUris[0]);
                    return "corbaloc:iiop:1.2@" + channelUri.Host + ":" + channelUri.Port + "/" + reference.URI.TrimStart('/');
                }
            }
            throw new BAD_PARAM(0, CompletionStatus.Completed_No);
        }

        /// <summary>
        /// True when the object's process answers that it no longer serves the object. An unreachable process
        /// raises TRANSIENT, as the call itself would.
        /// </summary>
        public bool non_existent(object obj) {
            if (!RemotingServices.IsTransparentProxy(obj)) {
                return false;
            }
            try {
                ((MarshalByRefObject)obj).GetLifetimeService();
                return false;
            }
            catch (OBJECT_NOT_EXIST) {
                return true;
            }
        }

        public bool is_a(object obj, Type type) {
            return type.IsInstanceOfType(obj);
        }

        public TypeCode create_long_tc() {
            return new TypeCodeImpl(TCKind.tk_long);
        }

        public TypeCode create_string_tc(int bound) {
            return new TypeCodeImpl(TCKind.tk_string, "", "", null, bound);
        }

        public TypeCode create_wstring_tc(int bound) {
            return new TypeCodeImpl(TCKind.tk_wstring, "", "", null, bound);
        }

        public TypeCode create_sequence_tc(int bound, TypeCode elementType) {
            return new TypeCodeImpl(TCKind.tk_sequence, "", "", elementType, bound);
        }

        public TypeCode create_alias_tc(string id, string name, TypeCode originalType) {
            return new TypeCodeImpl(TCKind.tk_alias, id, name, originalType, 0);
        }

        /// <summary>The TypeCode of the object's type; tk_null for null.</summary>
        public TypeCode create_tc_for(object obj) {
            if (obj == null) {
                return new TypeCodeImpl(TCKind.tk_null);
            }
            return create_tc_for_type(obj.GetType());
        }

        public TypeCode create_tc_for_type(Type type) {
            return Repository.CreateTypeCodeForType(type);
        }

        public Type get_type_for_tc(TypeCode typeCode) {
            return Repository.GetTypeForTypeCode(typeCode);
        }
    }
}
