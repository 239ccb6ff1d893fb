using System;
using System.Collections.Generic;
using System.Text;
using omg.org.CosNaming;

namespace garvito.ngp.Common
{
    /// <summary>
    /// Conversions between naming-service names (NameComponent[]) and their string form: components are
    /// separated by '/', id and kind by '.', and '\' escapes either character, e.g. "hosts/pc1/T.n"
    /// is {hosts}, {pc1}, {T, kind n}.
    /// </summary>
    public static class CorbaHelpers
    {
        public static string CosNameToString(NameComponent[] name)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append('/');
                }
                Escape(sb, name[i].id);
                if (!string.IsNullOrEmpty(name[i].kind))
                {
                    sb.Append('.');
                    Escape(sb, name[i].kind);
                }
            }
            return sb.ToString();
        }

        private static void Escape(StringBuilder sb, string text)
        {
            foreach (char c in text ?? string.Empty)
            {
                if (c == '/' || c == '.' || c == '\\')
                {
                    sb.Append('\\');
                }
                sb.Append(c);
            }
        }

        /// <summary>
        /// Splits on unescaped '/', then each component on its first unescaped '.'; an empty string gives
        /// an empty name.
        /// </summary>
        public static NameComponent[] StringToCosName(string name)
        {
            List<NameComponent> result = new List<NameComponent>();
            if (string.IsNullOrEmpty(name))
            {
                return result.ToArray();
            }
            StringBuilder id = new StringBuilder();
            StringBuilder kind = null;
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (c == '\\' && i + 1 < name.Length)
                {
                    (kind ?? id).Append(name[++i]);
                }
                else if (c == '/')
                {
                    result.Add(new NameComponent(id.ToString(), kind == null ? "" : kind.ToString()));
                    id = new StringBuilder();
                    kind = null;
                }
                else if (c == '.' && kind == null)
                {
                    kind = new StringBuilder();
                }
                else
                {
                    (kind ?? id).Append(c);
                }
            }
            result.Add(new NameComponent(id.ToString(), kind == null ? "" : kind.ToString()));
            return result.ToArray();
        }

        /// <summary>Owner of an object: the host or role its name lies under ("hosts/pc1/T.n" gives "pc1").</summary>
        public static string GetObjectOwnerFromUID(string uid)
        {
            return ObjectName.Parse(uid).ObjectParent;
        }

        public static string GetObjectTypeFromUID(string uid)
        {
            return ObjectName.Parse(uid).ObjectType;
        }

        /// <summary>Name of an object inside its owner ("hosts/pc1/T.n/ap" gives "T.n/ap").</summary>
        public static string GetLocalName(string uid)
        {
            return CosNameToString(GetLocalName(StringToCosName(uid)));
        }

        /// <summary>The components after the owner's two ("hosts", host) or ("roles", role).</summary>
        public static NameComponent[] GetLocalName(NameComponent[] name)
        {
            int skip = IsOwnerPrefix(name) ? 2 : 0;
            NameComponent[] result = new NameComponent[name.Length - skip];
            Array.Copy(name, skip, result, 0, result.Length);
            return result;
        }

        /// <summary>The service an access point belongs to: the name up to its "Type.id" component.</summary>
        public static NameComponent[] GetServiceName(NameComponent[] name)
        {
            int length = Math.Min(name.Length, IsOwnerPrefix(name) ? 3 : 1);
            NameComponent[] result = new NameComponent[length];
            Array.Copy(name, result, length);
            return result;
        }

        private static bool IsOwnerPrefix(NameComponent[] name)
        {
            return name.Length >= 2 && string.IsNullOrEmpty(name[0].kind) &&
                   (name[0].id == ObjectName.HOSTS || name[0].id == ObjectName.ROLES);
        }

        /// <summary>
        /// Splits an object uid: id, type and "type.id" of the object, the owner (host or role) and the
        /// access point ("" when the uid names the object itself).
        /// </summary>
        public static void ParseObjectUID(string uid, out string objectId, out string objectType, out string objectTypeDotId,
                                          out string ownerName, out string accessPoint)
        {
            ObjectName name = ObjectName.Parse(uid);
            objectId = name.ObjectId;
            objectType = name.ObjectType;
            objectTypeDotId = name.ObjectTypeDotId;
            ownerName = name.ObjectParent;
            accessPoint = name.AccessPoint;
        }
    }
}
