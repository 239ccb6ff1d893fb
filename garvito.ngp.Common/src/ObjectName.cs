using System;
using System.Collections.Generic;
using omg.org.CosNaming;

namespace garvito.ngp.Common
{
    /// <summary>
    /// Kind of an object name. Several members are the names other callers use for the same kind:
    /// NT_FULL and Unique for NameTypeObject, E_NAME_TYPE_HOST for NameTypeHost, NAME_TYPE_ROLE and
    /// E_NAME_TYPE_ROLE for NameTypeRole, E_NAME_TYPE_USER and Legacy for NameTypeUser.
    /// </summary>
    public enum ENameType
    {
        /// <summary>"hosts/&lt;host&gt;"</summary>
        NameTypeHost,
        /// <summary>"hosts/&lt;host&gt;/&lt;Type&gt;.&lt;id&gt;[/&lt;access point&gt;]"</summary>
        NameTypeObject,
        /// <summary>"roles/&lt;role&gt;"</summary>
        NameTypeRole,
        /// <summary>"roles/&lt;role&gt;/&lt;Type&gt;.&lt;id&gt;[/&lt;access point&gt;]": an object kept in a role.</summary>
        NameTypeUser,
        /// <summary>"&lt;Type&gt;.&lt;id&gt;": a component named relative to its host.</summary>
        ComponentRelative,
        /// <summary>"&lt;Type&gt;.&lt;id&gt;/&lt;access point&gt;": an access point named relative to its host.</summary>
        AccessPointRelative,
        /// <summary>A name given by its readable form; Parse never yields it.</summary>
        Human,

        NT_FULL = NameTypeObject,
        Unique = NameTypeObject,
        E_NAME_TYPE_HOST = NameTypeHost,
        NAME_TYPE_ROLE = NameTypeRole,
        E_NAME_TYPE_ROLE = NameTypeRole,
        E_NAME_TYPE_USER = NameTypeUser,
        Legacy = NameTypeUser
    }

    /// <summary>
    /// Name of an object of the platform, optionally prefixed by the domain it belongs to, e.g.
    /// "hosts/pc1/DeviceIpint.3/SourceEndpoint.video:0:0": parent "pc1", type "DeviceIpint", id "3",
    /// access point "SourceEndpoint.video:0:0".
    /// </summary>
    [Serializable]
    public class ObjectName
    {
        public const string HOSTS = "hosts";
        public const string ROLES = "roles";
        private const string VIDEO_SOURCE_ACCESS_POINT = "SourceEndpoint.video";

        private readonly ENameType _nameType;
        private readonly string _domain;
        private readonly string _objectParent;
        private readonly string _objectType;
        private readonly string _objectId;
        private readonly string _accessPoint;

        /// <summary>
        /// parts are, by kind: host or role names take (parent); object names (parent, type, id[, access
        /// point]); relative names (type, id[, access point]).
        /// </summary>
        public ObjectName(ENameType nameType, string domain, params string[] parts)
        {
            _nameType = nameType;
            _domain = domain ?? string.Empty;
            int i = 0;
            if (nameType != ENameType.ComponentRelative && nameType != ENameType.AccessPointRelative)
            {
                _objectParent = Part(parts, i++);
            }
            _objectType = Part(parts, i++);
            _objectId = Part(parts, i++);
            _accessPoint = Part(parts, i);
        }

        private static string Part(string[] parts, int index)
        {
            return index < parts.Length && parts[index] != null ? parts[index] : string.Empty;
        }

        public ENameType NameType { get { return _nameType; } }
        public string Domain { get { return _domain; } }
        /// <summary>The host or role the object lies under.</summary>
        public string ObjectParent { get { return _objectParent ?? string.Empty; } }
        public string ObjectType { get { return _objectType; } }
        public string ObjectId { get { return _objectId; } }
        public string AccessPoint { get { return _accessPoint; } }

        /// <summary>The part of the access point after its first '.', e.g. "video:0:0" of "SourceEndpoint.video:0:0".</summary>
        public string AccessPointId
        {
            get
            {
                int dot = _accessPoint.IndexOf('.');
                return dot < 0 ? string.Empty : _accessPoint.Substring(dot + 1);
            }
        }

        public string ObjectTypeDotId
        {
            get { return _objectType.Length == 0 ? string.Empty : _objectType + "." + _objectId; }
        }

        /// <summary>The name of the application itself, without the access point: "hosts/pc1/T.n".</summary>
        public string FederalApplicationName
        {
            get { return ReplaceAccessPoint(string.Empty).ToString(); }
        }

        /// <summary>The same object with another access point; an empty one names the object itself.</summary>
        public ObjectName ReplaceAccessPoint(string accessPoint)
        {
            ENameType type = _nameType;
            if (type == ENameType.ComponentRelative || type == ENameType.AccessPointRelative)
            {
                type = string.IsNullOrEmpty(accessPoint) ? ENameType.ComponentRelative : ENameType.AccessPointRelative;
                return new ObjectName(type, _domain, _objectType, _objectId, accessPoint);
            }
            return new ObjectName(type, _domain, _objectParent, _objectType, _objectId, accessPoint);
        }

        public ObjectName ReplaceObjectId(string objectId)
        {
            if (_nameType == ENameType.ComponentRelative || _nameType == ENameType.AccessPointRelative)
            {
                return new ObjectName(_nameType, _domain, _objectType, objectId, _accessPoint);
            }
            return new ObjectName(_nameType, _domain, _objectParent, _objectType, objectId, _accessPoint);
        }

        public NameComponent[] ToCosName()
        {
            return CorbaHelpers.StringToCosName(ToString());
        }

        public override string ToString()
        {
            List<string> parts = new List<string>();
            if (_domain.Length != 0)
            {
                parts.Add(_domain);
            }
            switch (_nameType)
            {
                case ENameType.NameTypeHost:
                case ENameType.NameTypeObject:
                    parts.Add(HOSTS);
                    parts.Add(_objectParent);
                    break;
                case ENameType.NameTypeRole:
                case ENameType.NameTypeUser:
                    parts.Add(ROLES);
                    parts.Add(_objectParent);
                    break;
            }
            if (_objectType.Length != 0)
            {
                parts.Add(ObjectTypeDotId);
            }
            if (_accessPoint.Length != 0)
            {
                parts.Add(_accessPoint);
            }
            return string.Join("/", parts.ToArray());
        }

        public override bool Equals(object obj)
        {
            ObjectName other = obj as ObjectName;
            return other != null && other.ToString() == ToString();
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Reads any kind of name. Text before a "hosts" or "roles" segment is the domain; without such a
        /// segment the name is relative. The "Type.id" segment splits at its first '.', and everything
        /// after it (slashes included) is the access point.
        /// </summary>
        public static ObjectName Parse(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            string[] segments = name.Split('/');
            int owner = Array.FindIndex(segments, s => s == HOSTS || s == ROLES);
            if (owner < 0 || owner + 1 >= segments.Length)
            {
                string[] typeAndId = SplitTypeDotId(segments[0]);
                string relativeAccessPoint = string.Join("/", segments, 1, segments.Length - 1);
                return new ObjectName(relativeAccessPoint.Length == 0 ? ENameType.ComponentRelative : ENameType.AccessPointRelative,
                                      string.Empty, typeAndId[0], typeAndId[1], relativeAccessPoint);
            }
            string domain = string.Join("/", segments, 0, owner);
            bool isHost = segments[owner] == HOSTS;
            string parent = segments[owner + 1];
            if (owner + 2 >= segments.Length)
            {
                return new ObjectName(isHost ? ENameType.NameTypeHost : ENameType.NameTypeRole, domain, parent);
            }
            string[] objectTypeAndId = SplitTypeDotId(segments[owner + 2]);
            string accessPoint = string.Join("/", segments, owner + 3, segments.Length - owner - 3);
            return new ObjectName(isHost ? ENameType.NameTypeObject : ENameType.NameTypeUser, domain,
                                  parent, objectTypeAndId[0], objectTypeAndId[1], accessPoint);
        }

        /// <summary>
        /// Whether the name is that of a video source: its access point is a "SourceEndpoint.video"
        /// one, as a video channel publishes them ("SourceEndpoint.video:&lt;channel&gt;:&lt;stream&gt;").
        /// A null or empty name is none.
        /// </summary>
        public static bool IsVideo(string name)
        {
            return !string.IsNullOrEmpty(name) && Parse(name).AccessPoint.StartsWith(VIDEO_SOURCE_ACCESS_POINT, StringComparison.Ordinal);
        }

        /// <summary>Reads a name given by its components (see CorbaHelpers.CosNameToString).</summary>
        public static ObjectName Parse(NameComponent[] name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            return Parse(CorbaHelpers.CosNameToString(name));
        }

        private static string[] SplitTypeDotId(string segment)
        {
            int dot = segment.IndexOf('.');
            return dot < 0 ? new[] { segment, string.Empty } : new[] { segment.Substring(0, dot), segment.Substring(dot + 1) };
        }
    }
}
