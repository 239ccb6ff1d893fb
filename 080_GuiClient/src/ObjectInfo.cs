/*
 * Describes one configured object for the configurator (name, uid, type, status) and builds typed
 * offer objects from trading-service offers by reflection. The instance offer<T> passes this
 * object's uid and name to the static trading lookup. That lookup picks an offer type name from T,
 * queries the offers whose access_point equals the uid, and hands the first match's properties to
 * the reflection overload, which copies them into a new T. A missing offer type, a failed query,
 * no match or a failed copy returns null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Reflection;
using omg.org.CORBA;
using omg.org.CosTrading;
using garvito.ngp.Common;
using garvito.ngp.Component;
using garvito.ru.InfraServer;

namespace GuiClient
{
	public class ObjectInfo : ConfiguratorInterface.IObjectInfo
	{
		string Name;
		string Uid;
		string Type;
		string offerType;
		Trading trading;
		EStatus Status;

		public override string ToString()
		{
			return Name;
		}
		
		public ObjectInfo(
			string name,
			string uid,
			string type,
			EStatus status,
			string offerType,
			Trading trading)
		{
			this.Name = name;
			this.Type = type;
			this.Uid = uid;
			this.Status = status;
			this.offerType = offerType;
			this.trading = trading;
		}

		public ObjectInfo(
			string name,
			string uid,
			string type,
			string offerType,
			Trading trading)
		{
			this.Name = name;
			this.Type = type;
			this.Uid = uid;
			// Objects created without an explicit status start as S_Added.
			this.Status = EStatus.S_Added;
			this.offerType = offerType;
			this.trading = trading;
		}

		#region IObjectInfo Members

		public string name
		{
			get
			{
				return Name;
			}
		}

		public string uid
		{
			get
			{
				return Uid;
			}
		}

		public string type
		{
			get
			{
				return Type;
			}
		}

		public EStatus status
		{
			get
			{
				return this.Status;
			}
			set
			{
				this.Status = value;
			}
		}

		public static T offer<T>(Trading trading, string uid) where T : ConfiguratorInterface.OfferBase, new()
		{
			// The friendly name passed on is the literal text {0}; it is not formatted.
			return offer<T>(trading, uid, "{0}");
		}

		public static T offer<T>(_Property[] props, string uid, string name) where T : ConfiguratorInterface.OfferBase, new()
		{
			Type type = typeof(T);

			Dictionary<string, FieldInfo> attributeFields = new Dictionary<string,FieldInfo>();
			Dictionary<string, PropertyInfo> attributeProperties = new Dictionary<string, PropertyInfo>();

			foreach (FieldInfo field in type.GetFields())
			{
				if (!field.IsPublic)
				{
					continue;
				}

				object[] attributes = field.GetCustomAttributes(typeof(ConfiguratorInterface.PropertyAttribute), true);
				if (attributes.Length != 0)
				{
					ConfiguratorInterface.PropertyAttribute propAttrib = (ConfiguratorInterface.PropertyAttribute)attributes[0];
					// An empty attribute Name falls back to the member name. Two members mapping
					// to one name make Add throw, and because this happens before the try, the
					// exception reaches the caller.
					attributeFields.Add(propAttrib.Name == "" ? field.Name : propAttrib.Name, field); 
				}
			}

			foreach (PropertyInfo property in type.GetProperties())
			{
				if ((!property.CanRead) || (!property.CanWrite))
				{
					continue;
				}

				object[] attributes = property.GetCustomAttributes(typeof(ConfiguratorInterface.PropertyAttribute), true);
				if (attributes.Length != 0)
				{
					ConfiguratorInterface.PropertyAttribute propAttrib = (ConfiguratorInterface.PropertyAttribute)attributes[0];
					attributeProperties.Add(propAttrib.Name == "" ? property.Name : propAttrib.Name, property); 
				}
			}

			T offer = new T();

			string id, nc, nn, hn, un;
			CorbaHelpers.ParseObjectUID(uid, out id, out nc, out nn, out hn, out un);
			// The offer id is the last part parsed from the uid.
			offer.id = un;

			try
			{
				foreach (_Property prop in props)
				{
					// A field match wins over a property of the same name; props matching neither
					// are ignored.
					if (attributeFields.ContainsKey(prop.name))
					{
						attributeFields[prop.name].SetValue(offer, prop.value.Value);
					}
					else if (attributeProperties.ContainsKey(prop.name))
					{
						attributeProperties[prop.name].SetValue(offer, prop.value.Value, null);
					}
				}
				offer.friendly_name = name;
				return offer;
			}
			catch (Exception e)
			{
				Utils.Log(e);
				return null;
			}
		}

		public static T offer<T>(Trading trading, string uid, string name) where T : ConfiguratorInterface.OfferBase, new()
		{
			Type type = typeof(T);

			object[] attributes = type.GetCustomAttributes(typeof(ConfiguratorInterface.OfferAttribute), false);
	
			string offerTypeName;
			if (attributes.Length == 0)
			{
				offerTypeName = type.Name;
			}
			else
			{
				ConfiguratorInterface.OfferAttribute attrib = (ConfiguratorInterface.OfferAttribute)attributes[0];
				// The offer type name is the OfferAttribute's Name if set, otherwise T's class
				// name.
				offerTypeName = attrib.Name == "" ? type.Name : attrib.Name;
			}

			// Example: uid U gives the constraint access_point=='U'; when several offers match,
			// only the first is used.
			string query = string.Format("access_point=='{0}'", uid);
			Offer[] offers;

			try
			{
				offers = trading.FindOffers(offerTypeName, query, true);
			}
			catch (Exception e)
			{
				Utils.Log(e);
				return null;
			}
			
			if (offers.Length == 0)
			{
				return null;
			}

			return offer<T>(offers[0].properties, uid, name);
		}

		public T offer<T>() where T : ConfiguratorInterface.OfferBase, new()
		{
			// offerType serves only as a switch here: null means no offer.
			if (null == offerType)
			{
				return null;
			}

			return offer<T>(trading, uid, name);
		}

		#endregion

	}
}
