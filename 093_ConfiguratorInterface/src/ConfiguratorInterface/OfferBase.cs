#region

using System;
using System.Collections.Generic;
using System.Reflection;
using omg.org.CORBA;
using omg.org.CosTrading;
using garvito.ngp.Common;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using TypeCode = omg.org.CORBA.TypeCode;

#endregion



namespace ConfiguratorInterface
{
    /// <summary>
    /// Basic class for offer data
    /// </summary>
    public class OfferBase
    {
        #region Constants and Fields

        /// <summary>
        /// The default format of friendly name
        /// </summary>
        public const string DEFAULT_FRIENDLY_NAME = "$access_point";

        /// <summary>
        /// The extended format of friendly name
        /// </summary>
        public const string EXTENDED_FRIENDLY_NAME = "$access_point %id";

        [Property(true)] public string access_point = string.Empty;
        [Property] public string id = string.Empty;
        [Property(IsWideString = true)] public string friendly_name = DEFAULT_FRIENDLY_NAME;

        #endregion



        #region Constructors

        /// <summary>
        /// Constructs a new instance of OfferBase
        /// </summary>
        public OfferBase()
        {
        }

        /// <summary>
        /// Constructs a new instance of OfferBase
        /// </summary>
        /// <param name="id">
        /// Offer identifier
        /// </param>
        public OfferBase(string id)
        {
            this.id = id;
            // An offer created with only an id gets the extended friendly-name format.
            friendly_name = EXTENDED_FRIENDLY_NAME;
        }

        /// <summary>
        /// Constructs a new instance of OfferBase
        /// </summary>
        /// <param name="id">
        /// Offer identifier
        /// </param>
        /// <param name="friendlyNameFormatType">
        /// Format type of friendly name
        /// </param>
        public OfferBase(string id, FriendlyNameFormatType friendlyNameFormatType)
        {
            this.id = id;
            // An enum value outside these cases keeps the field initializer,
            // DEFAULT_FRIENDLY_NAME.
            switch (friendlyNameFormatType)
            {
                case FriendlyNameFormatType.Standard:
                    friendly_name = DEFAULT_FRIENDLY_NAME;
                    break;
                case FriendlyNameFormatType.Extended:
                    friendly_name = EXTENDED_FRIENDLY_NAME;
                    break;
            }
        }

        /// <summary>
        /// Constructs a new instance of OfferBase
        /// </summary>
        /// <param name="id">
        /// Offer identifier
        /// </param>
        /// <param name="friendlyNameFormat">
        /// Format type of friendly name
        /// </param>
        public OfferBase(string id, string friendlyNameFormat)
        {
            this.id = id;
            friendly_name = friendlyNameFormat;
        }

        #endregion

        #region Offer Methods

        /// <summary>
        /// Builds the access point out from the object name and the offer
        /// </summary>
        /// <param name="offer">
        /// Offer to get the access point for
        /// </param>
        /// <param name="objectName">
        /// Object name
        /// </param>
        /// <returns>
        /// Returns the access point 
        /// </returns>
        public static string ConstructAccessPoint(OfferBase offer, string objectName)
        {
            // Example: object "site/cam1" with InterfaceName "SourceEndpoint" and id "video" gives
            // "site/cam1/SourceEndpoint.video". An empty id gives "site/cam1/SourceEndpoint". A
            // type without InterfaceName gives "site/cam1/video".
            string accessPoint = objectName;

            Type offerType = offer.GetType();
            OfferAttribute offerAtrribute = GetOfferAttribute(offerType);

            if (offerAtrribute == null || string.Empty == offerAtrribute.InterfaceName)
            {
                accessPoint += "/" + offer.id;
            }
            else
            {
                accessPoint += "/" + offerAtrribute.InterfaceName;
                if (string.Empty != offer.id)
                {
                    accessPoint += "." + offer.id;
                }
            }
            return accessPoint;
        }

        /// <summary>
        /// Converts offer to offer info structure
        /// </summary>
        /// <param name="offer">
        /// Offer to convert.
        /// </param>
        /// <param name="objectName">
        /// Name of the object the offer passed belongs to.
        /// </param>
        /// <returns>
        /// Returns the offer info structure
        /// </returns>
        public static OfferInfo ConvertToOfferInfo(OfferBase offer, string objectName)
        {
            OfferInfo info = new OfferInfo();
            // A null offer yields a default structure whose property array is null.
            if (offer == null)
            {
                return info;
            }
            Type offerType = offer.GetType();
            OfferAttribute offerAtrribute = GetOfferAttribute(offerType);

            // The offer name falls back to the class name when the attribute gives none.
            info.offerName = offerAtrribute != null && offerAtrribute.Name != string.Empty ? offerAtrribute.Name : offerType.Name;
            info.offerInterface = offerAtrribute != null ? offerAtrribute.InterfaceRepositoryId : string.Empty;

            // The passed offer is modified here. access_point is set before GetProperties so that
            // it is emitted, and so that getters falling back to it (origin, Source) see the final
            // value.
            offer.access_point = ConstructAccessPoint(offer, objectName);

            GetProperties(offer, ref info.props);

            return info;
        }

        /// <summary>
        /// Converts offer to structure
        /// </summary>
        /// <param name="offer">
        /// Offer to convert.
        /// </param>
        /// <param name="objectName">
        /// Name of the object the offer passed belongs to.
        /// </param>
        /// <returns>
        /// Returns the offer info structure
        /// </returns>
        public static SOffer ConvertToOffer(OfferBase offer, ObjectName objectName)
        {
            SOffer info = new SOffer();
            if (offer == null)
            {
                return info;
            }
            Type offerType = offer.GetType();
            OfferAttribute offerAtrribute = GetOfferAttribute(offerType);

            info.Name = offerAtrribute != null && offerAtrribute.Name != string.Empty ? offerAtrribute.Name : offerType.Name;
            info.InterfaceName = offerAtrribute != null ? offerAtrribute.InterfaceRepositoryId : string.Empty;

            // The same construction as ConvertToOfferInfo, but references in the result are then
            // made relative to objectName.
            offer.access_point = ConstructAccessPoint(offer, objectName.ToString());
            GetProperties(offer, ref info.Properties);

            Unqualify(ref info, new RelativeNamesConverter(objectName));

            return info;
        }

        /// <summary>
        /// Converts each offer as ConvertToOffer does, in order.
        /// </summary>
        public static SOffer[] ConvertToOffers(IEnumerable<OfferBase> offers, ObjectName objectName)
        {
            var result = new List<SOffer>();
            foreach (OfferBase offer in offers)
            {
                result.Add(ConvertToOffer(offer, objectName));
            }
            return result.ToArray();
        }

        #endregion

        #region Qualifying methods

        /// <summary>
        /// Removes qualified name prefix from properties of type <c>ServiceReference</c> 
        ///   and <c>ServiceReferenceSeq</c>
        /// </summary>
        /// <param name="props">
        /// Array of offer properties
        /// </param>
        /// <param name="cvt">
        /// Relative names converter
        /// </param>
        private static void DoUnqualify(ref _Property[] props, RelativeNamesConverter cvt)
        {
            for (int i = 0; i < props.Length; i++)
            {
                // Only alias type codes with these two repository ids are rewritten. ConvertToAny
                // produces them for members marked as references, so the id strings here must
                // match the ones there.
                if (props[i].value.Type.kind() == TCKind.tk_alias)
                {
                    if (props[i].value.Type.id() == "IDL:garvito.ru/InfraServer/ServiceReference:1.0")
                    {
                        // A new Any is built with the original type code, so the alias survives
                        // the rewrite.
                        props[i].value = new Any(cvt.Unqualify((string)props[i].value.Value), props[i].value.Type);
                    }
                    else if (props[i].value.Type.id() == "IDL:garvito.ru/InfraServer/ServiceReferenceSeq:1.0")
                    {
                        props[i].value = new Any(cvt.Unqualify((string[])props[i].value.Value), props[i].value.Type);
                    }
                }
            }
        }

        /// <summary>
        /// Removes qualified name prefix from properties of type <c>ServiceReference</c> 
        ///   and <c>ServiceReferenceSeq</c>
        /// </summary>
        /// <param name="offerInfo">
        /// Offer info to handle
        /// </param>
        /// <param name="cvt">
        /// Relative names converter
        /// </param>
        /// <returns>
        /// Offer info with cut off prefix
        /// </returns>
        #pragma warning disable 618
        public static OfferInfo Unqualify(OfferInfo offerInfo, RelativeNamesConverter cvt)
        {
            DoUnqualify(ref offerInfo.props, cvt);
            return offerInfo;
        }

        /// <summary>
        /// Removes qualified name prefix from properties of type <c>ServiceReference</c> 
        ///   and <c>ServiceReferenceSeq</c>
        /// </summary>
        /// <param name="offer">
        /// Offer info to handle
        /// </param>
        /// <param name="cvt">
        /// Relative names converter
        /// </param>
        public static void Unqualify(ref SOffer offer, RelativeNamesConverter cvt)
        {
            DoUnqualify(ref offer.Properties, cvt);
        }
        #pragma warning restore 618

        /// <summary>
        /// Adds prefix qualifying object name he passed to properties of type <c>ServiceReference</c> 
        ///   and <c>ServiceReferenceSeq</c>
        /// </summary>
        /// <param name="props">
        /// Array of offer properties
        /// </param>
        /// <param name="cvt">
        /// Relative names converter
        /// </param>
        private static void DoQualify(ref _Property[] props, RelativeNamesConverter cvt)
        {
            // Inverse of DoUnqualify, matching the same alias ids.
            for (int i = 0; i < props.Length; i++)
            {
                if (props[i].value.Type.kind() == TCKind.tk_alias)
                {
                    if (props[i].value.Type.id() == "IDL:garvito.ru/InfraServer/ServiceReference:1.0")
                    {
                        props[i].value = new Any(cvt.Qualify((string)props[i].value.Value), props[i].value.Type);
                    }
                    else if (props[i].value.Type.id() == "IDL:garvito.ru/InfraServer/ServiceReferenceSeq:1.0")
                    {
                        props[i].value = new Any(cvt.Qualify((string[])props[i].value.Value), props[i].value.Type);
                    }
                }
            }
        }

        /// <summary>
        /// Adds prefix qualifying object name he passed to properties of type <c>ServiceReference</c> 
        ///   and <c>ServiceReferenceSeq</c>
        /// </summary>
        /// <param name="offerInfo">
        /// Offer info to handle
        /// </param>
        /// <param name="cvt">
        /// Relative names converter
        /// </param>
        /// <returns>
        /// Offer info with added prefix
        /// </returns>
        #pragma warning disable 618
        public static OfferInfo Qualify(OfferInfo offerInfo, RelativeNamesConverter cvt)
        {
            DoQualify(ref offerInfo.props, cvt);
            return offerInfo;
        }

        /// <summary>
        /// Adds prefix qualifying object name he passed to properties of type <c>ServiceReference</c> 
        ///   and <c>ServiceReferenceSeq</c>
        /// </summary>
        /// <param name="offer">
        /// Offer info to handle
        /// </param>
        /// <param name="cvt">
        /// Relative names converter
        /// </param>
        public static void Qualify(ref SOffer offer, RelativeNamesConverter cvt)
        {
            DoQualify(ref offer.Properties, cvt);
        }
        #pragma warning restore 618

        /// <summary>
        /// Converts a list of offers as an array of offer structures qualifying relative object references to absolute ones
        /// </summary>
        /// <param name="offers">
        /// A list of offers
        /// </param>
        /// <param name="objectName">
        /// Name of the object the offers passed belongs to.
        /// </param>
        /// <returns>
        /// Returns the array of offer structures
        /// </returns>
        #pragma warning disable 618
        public static OfferInfo[] ConvertOffers(IList<OfferBase> offers, ObjectName objectName)
        {
            RelativeNamesConverter cvt = new RelativeNamesConverter(objectName);
            // One entry per offer, in the same order. Each has its access point built from
            // objectName and its references made relative to it.
            OfferInfo[] infos = new OfferInfo[offers.Count];
            for (int i = 0; i < infos.Length; i++)
            {
                infos[i] = Unqualify(ConvertToOfferInfo(offers[i], objectName.ToString()), cvt);
            }
            return infos;
        }
        #pragma warning restore 618

        /// <summary>
        /// Obtains properties of the offer
        /// </summary>
        /// <param name="offer">
        /// Offer to get the properties from.
        /// </param>
        /// <param name="properties">
        /// An aray calculated.
        /// </param>
        private static void GetProperties(OfferBase offer, ref _Property[] properties)
        {
            List<_Property> properties_ = new List<_Property>();

            Type offerType = offer.GetType();
            // GetMembers returns only public members, so a non-public field or property marked
            // with PropertyAttribute is never emitted. Reflection does not guarantee member order.
            foreach (MemberInfo member in offerType.GetMembers())
            {
                // inherit is true, so attributes on overridden members also count.
                object[] attribute = member.GetCustomAttributes(typeof (PropertyAttribute), true);
                if (attribute.Length == 0)
                {
                    continue;
                }
                object o = null;
                switch (member.MemberType)
                {
                    case MemberTypes.Field:
                        o = offerType.GetField(member.Name).GetValue(offer);
                        break;
                    case MemberTypes.Property:
                        o = offerType.GetProperty(member.Name).GetValue(offer, null);
                        break;
                    default:
                        // PropertyAttribute placed on anything other than a field or property
                        // aborts the whole conversion.
                        throw new Exception("Unmanaged member type");
                }
                PropertyAttribute propertyAttribute = (PropertyAttribute)attribute[0];
                Any any = ConvertToAny(o,
                    propertyAttribute.IsReference
                    , propertyAttribute.IsWideString
                    , propertyAttribute.Mandatory
                    );
                // A null Any means the value was null and not mandatory, and the property is
                // omitted from the record.
                if (null != any)
                {
                    properties_.Add(new _Property(
                        propertyAttribute.Name != string.Empty ? propertyAttribute.Name : member.Name, any));
                }
            }
            properties = properties_.ToArray();
        }

        /// <summary>
        /// Converts a value to Any
        /// </summary>
        /// <param name="value">
        /// A value to convert
        /// </param>
        /// <param name="isReference">
        /// Sets type as 'reference' for a <c>string</c> type value
        /// </param>
        /// <param name="isWideString">
        /// Sets wide string property for a <c>string</c> type value
        /// </param>
        /// <param name="mandatory">
        /// Denotes whether a null value is converted too; otherwise null is returned for it
        /// </param>
        private static Any ConvertToAny(object value, bool isReference, bool isWideString, bool mandatory)
        {
            if (value is int?)
            {
                int? nullable = (int?)value;
                if (nullable.HasValue)
                {
                    value = nullable.Value;
                }
            }

            #pragma warning disable 618
            TypeCode tc;
            // Non-mandatory null values produce no property at all.
            if (value == null && !mandatory)
            {
                return null;
            }
            Type valueType = value.GetType(); 
            OrbServices orb = OrbServices.GetSingleton();
            if (value is Array)
            {
                // Arrays are typed by their element type. For example, string[] becomes an
                // unbounded sequence of (w)strings.
                valueType = valueType.GetElementType();
                if (valueType.FullName.Equals("System.String"))
                {
                    // Bound 0 means unbounded strings.
                    tc = isWideString ? orb.create_wstring_tc(0) : orb.create_string_tc(0);
                }
                else
                {
                    tc = orb.create_tc_for_type(valueType);
                }
                // The reference alias wraps the sequence, not each element. This is the shape
                // DoQualify recognises for sequences.
                tc = orb.create_sequence_tc(0, tc);
                if (isReference)
                {
                    tc = orb.create_alias_tc("IDL:garvito.ru/InfraServer/ServiceReferenceSeq:1.0", "ServiceReferenceSeq", tc);
                }
            }
            else if (valueType.FullName.Equals("System.String"))
            {
                tc = isWideString ? orb.create_wstring_tc(0) : orb.create_string_tc(0);
                if (isReference)
                {
                    // This alias id must stay identical to the one tested in DoQualify and
                    // DoUnqualify, or references stop being qualified.
                    tc = orb.create_alias_tc("IDL:garvito.ru/InfraServer/ServiceReference:1.0"
                        , "ServiceReference", tc);
                }
            }
            else
            {
                tc = orb.create_tc_for_type(valueType);
            }

            Any any = new Any(value, tc);
            #pragma warning restore 618
            return any;
        }

        /// <summary>
        /// Retrives the Offer attribute for the offer type passed
        /// </summary>
        /// <param name="offerType">
        /// Type of the offer to get attribute for.
        /// </param>
        public static OfferAttribute GetOfferAttribute(Type offerType)
        {
            object[] attribute =
                offerType.GetCustomAttributes(typeof (OfferAttribute), true);
            // A type without OfferAttribute, inherited or its own, returns null.
            if (attribute.Length == 0)
            {
                return null;
            }
            return attribute[0] as OfferAttribute;
        }

        #endregion



        #region enums Format

        /// <summary>
        /// The format of friendly name
        /// </summary>
        public enum FriendlyNameFormatType
        {
            #pragma warning disable 1591
            Standard,
            Extended
            #pragma warning restore 1591
        }

        #endregion
    }
}
