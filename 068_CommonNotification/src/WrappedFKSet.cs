/*
 * Generates C# source for wrapper classes around IDL structs described by CORBA TypeCodes, with
 * optional DB mapping attributes when useHibernate is set. WrappedStruct.Generate walks the
 * struct's members in TypeCode order and pairs member i with the reflected field whose
 * ExplicitSerializationOrderNr is i. CreateWrappedField then picks a WrappedField subclass for
 * that member. Structs that a member references are generated recursively into the shared
 * generated dictionary, and their assemblies are collected in ref_asms. WriteClass then asks every
 * collected field, in order, to emit its accessor, then its from-event code, then its to-event
 * code, then its converter-attach code, so Generate must run first. WriteFactory emits a factory
 * class for the wrapper.
 */
using System;
using System.IO;
using System.Reflection;
using omg.org.CORBA;
using Ch.Elca.Iiop.Idl;
using TypeCode = omg.org.CORBA.TypeCode;

using CommonNotification;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace CommonNotification
{
	/// <summary>
	/// Wraps a sequence of key aliases whose member name ends in "ids" and whose target struct is
	/// known. The key array lives in ID_ and, with useHibernate, an object array of the target
	/// wrapper lives in X_.
	/// </summary>
	public class WrappedFKSet: WrappedField
	{
		/// <summary>
		/// Element type of the key array: int or string when the field is int[] or string[]; any
		/// other field type is treated as Guid and goes through DTConverter.
		/// </summary>
		private System.Type wrappedElementType;
		/// <summary>
		/// Wrapper class name of the referenced struct, used as the ManyToMany class type and as
		/// the X_ element type.
		/// </summary>
		private	string	linkTo;

		public WrappedFKSet(TypeCode parentTc, TypeCode tc, string name, FieldInfo field, string linkTo): base(parentTc, name, field)
		{
			this.linkTo = linkTo;
			tc = tc.content_type();
			// Only these two exact array types keep their own element type; a key array of the
			// Guid struct, for example, falls to typeof(Guid).
			if( field.FieldType.Equals(typeof(int[])) || field.FieldType.Equals(typeof(string[])) )
				wrappedElementType = field.FieldType.GetElementType();
			else
				wrappedElementType = typeof(Guid);
		}

		/// <summary>
		/// For an int[] field this yields "System.Int32[]".
		/// </summary>
		public override string WrappedTypeName { get { return wrappedElementType.FullName + "[]"; } }

		public override void WriteAccessor(TextWriter tw, bool useHibernate)
		{
			tw.WriteLine("[Category(\"Foreign key(s)\"),DisplayName(\"{0}\")]", name);
			// The emitted backing field starts as an empty array, and it is named with the base
			// class's guid value.
			tw.WriteLine("public virtual {1}[] ID_{0} {{ get {{ return F_{0}; }} set {{ F_{0} = value; }} }} {1}[] F_{0} = new {1}[0];", guid, wrappedElementType.FullName);
			if( useHibernate )
			{
				// CreateWrappedField picks this class only for names ending in "ids", so "UserIds"
				// yields the property "User" and the column "User_fk".
				string propName = name.Substring(0, name.Length-3);
				tw.WriteLine("[DB.Array(0,Table=\"{0}\"),DB.Key(1),DB.Index(2),DB.ManyToMany(3,ClassType=typeof({1})),DB.Column(4,Name=\"{2}_fk\")]", CreateDbName(), linkTo, propName);
				// X_ starts null and is filled only by the indexConverter call emitted in
				// WriteFromEvent.
				tw.WriteLine("public virtual {0}[] @{1} {{ get {{ return X_{2}; }}  set {{ X_{2}=value; }} }} {0}[] X_{2} = null; ", linkTo, propName, guid);
			}
		}

		/// <summary>
		/// With useHibernate, the emitted code first rebuilds the keys from the objects in X_, so
		/// edits to the object array win over ID_; with no indexConverter, F_ keeps its keys. The
		/// element type picks which converter method is called.
		/// </summary>
		public override void WriteToEvent(TextWriter tw, bool useHibernate)
		{
			if( useHibernate )
			{
				tw.Write("if(indexConverter!=null) F_{0} = indexConverter.", guid);
				if( wrappedElementType.Equals(typeof(int)) )
					tw.WriteLine("ObjectsToIndexes(X_{0});", guid);
				else
				if( wrappedElementType.Equals(typeof(string)) )
					tw.WriteLine("ObjectsToStringIndexes(X_{0});", guid);
				else
					tw.WriteLine("ObjectsToGuidIndexes(X_{0});", guid);
			}
			// int and string keys are copied as they are; Guid keys go through
			// DTConverter.Undescribe.
			if( wrappedElementType.Equals(typeof(int)) || wrappedElementType.Equals(typeof(string)) )
				tw.WriteLine("obj.{0} = F_{1};", field.Name, guid);
			else
				tw.WriteLine("obj.{0} = DTConverter.Undescribe(F_{1});", field.Name, guid);
		}

		public override void WriteFromEvent(TextWriter tw, bool useHibernate)
		{
			if( wrappedElementType.Equals(typeof(int))  || wrappedElementType.Equals(typeof(string)) )
				tw.WriteLine("F_{1} = obj.{0};", field.Name, guid);
			else
				tw.WriteLine("F_{1} = DTConverter.Describe(obj.{0});", field.Name, guid);
			// This must follow the key copy above, because X_ is derived from F_.
			if( useHibernate )
				tw.WriteLine("if(indexConverter!=null) X_{0} = ({1}[])indexConverter.IndexesToObjects(typeof({1}),F_{0});", guid, linkTo);
		}
	}

	/// <summary>
	/// Wraps a member that is a nested struct other than the three built-in ones; it holds an
	/// embedded wrapper instance of that struct.
	/// </summary>
	public class WrappedStructRef: WrappedField
	{
		private string	linkTo;
		private bool	hasIndex;

		public WrappedStructRef(TypeCode parentTc, TypeCode tc, string name, FieldInfo field, bool hasIndex):
			base(parentTc, name, field)
		{
			// Uses the same hash naming that the nested struct's own class gets, so the reference
			// matches the class that Generate produces for requiresTc.
			linkTo = WrappedStruct.CreateWrapperName(tc);
			this.hasIndex = hasIndex;
		}

		public override string WrappedTypeName { get { return linkTo; } }

		public override void WriteAccessor(TextWriter tw, bool useHibernate)
		{
			if( useHibernate )
			{
				// Despite its name, this string holds only the index fragment: "i_" plus
				// CreateDbName(), or nothing when hasIndex is false.
				string cascade = hasIndex ? string.Format(",Index=\"i_{0}\"",CreateDbName()) : "";
				tw.WriteLine("[DB.ManyToOne(0,ClassType = typeof({0}),Cascade=DB.CascadeStyle.AllDeleteOrphan),DB.Column(1,Name=\"{1}_\"{2})]", linkTo, name, cascade);
			}
			tw.WriteLine("[Category(\"Field(s)\"),DisplayName(\"{0}\"),TypeConverter(typeof(ExpandableObjectConverter))]", name);
			// The backing field starts as a new wrapper, so the nested object exists before any
			// setter runs.
			tw.WriteLine("public virtual {0} @{1} {{ get {{ return F_{2}; }} set {{ F_{2} = value; }} }} {0} F_{2} = new {0}(); ", linkTo, name, guid);
		}

		public override void WriteFromEvent(TextWriter tw, bool useHibernate)
		{
			// The nested wrapper is built through its (converter, event) constructor and shares
			// the parent's indexConverter.
			tw.WriteLine("F_{0} = new {1}(indexConverter, obj.{2});", guid, linkTo, field.Name);
		}

		public override void WriteToEvent(TextWriter tw, bool useHibernate)
		{
			tw.WriteLine("obj.{0} = F_{1}.ToEvent();", field.Name, guid);
		}

		/// <summary>
		/// Forwards a later converter assignment to the nested wrapper.
		/// </summary>
		public override void WriteAttachConverter(TextWriter tw)
		{
			tw.WriteLine("((IDescribedEvent)F_{0}).IndexConverter = indexConverter;", guid);
		}
	}

	/// <summary>
	/// Wraps an array or sequence of nested structs; each element gets its own wrapper. With
	/// useHibernate it maps to a one-to-many table with cascade All.
	/// </summary>
	public class WrappedStructArray: WrappedField
	{
		private string	linkTo;

		public WrappedStructArray(TypeCode parentTc, TypeCode tc, string name, FieldInfo field):
			base(parentTc, name, field)
		{
			// The element wrapper name comes from the content type, not from the array TypeCode
			// itself.
			linkTo = WrappedStruct.CreateWrapperName(tc.content_type());
		}

		public override string WrappedTypeName { get { return linkTo + "[]"; } }

		public override void WriteAccessor(TextWriter tw, bool useHibernate)
		{
			if( useHibernate )
				tw.WriteLine("[DB.Array(0,Table=\"{0}\",Cascade=DB.CascadeStyle.All),DB.Key(1),DB.Index(2),DB.OneToMany(3,ClassType=typeof({1})),DB.Column(4,Name=\"{2}_\")]", CreateDbName(), linkTo, name);
			tw.WriteLine("[Category(\"Field(s)\"),DisplayName(\"{0}\"),TypeConverter(typeof(CollectionTypeConverter))]", name);
			tw.WriteLine("public virtual {0}[] @{1} {{ get {{ return F_{2}; }} set {{ F_{2} = value; }} }} {0}[] F_{2} = new {0}[0];", linkTo, name, guid);
		}

		public override void WriteFromEvent(TextWriter tw, bool useHibernate)
		{
			// The emitted code sizes F_ from the event array and then wraps each element with the
			// shared indexConverter.
			tw.WriteLine("F_{0} = new {1}[obj.{2}.Length];", guid, linkTo, field.Name);
			tw.WriteLine("for(int i=0; i<F_{0}.Length; ++i) F_{0}[i] = new {1}(indexConverter, obj.{2}[i]);", guid, linkTo, field.Name);
		}

		public override void WriteToEvent(TextWriter tw, bool useHibernate)
		{
			// The event element type comes from the reflected field, not from the TypeCode.
			tw.WriteLine("obj.{0} = new {1}[F_{2}.Length];", field.Name, field.FieldType.GetElementType().FullName, guid);
			tw.WriteLine("for(int i=0; i<obj.{0}.Length; ++i) obj.{0}[i] = F_{1}[i].ToEvent();", field.Name, guid);
		}

		public override void WriteAttachConverter(TextWriter tw)
		{
			// Gives the converter to every element wrapper; an empty array leaves nothing to
			// update.
			tw.WriteLine("foreach(IDescribedEvent de in F_{0}) de.IndexConverter = indexConverter;", guid);
		}
	}

	/// <summary>
	/// Used for the default, non-struct kinds and for key aliases with no known target; it relies
	/// on the base WrappedTypeName.
	/// </summary>
	public class WrappedSimpleField: WrappedField
	{
		private bool hasIndex;

		public WrappedSimpleField(TypeCode parentTc, TypeCode tc, string name, FieldInfo field, bool hasIndex):
			base(parentTc, name, field)
				{ this.hasIndex = hasIndex; }

		public override void WriteAccessor(TextWriter tw, bool useHibernate)
		{
			if( useHibernate )
			{
				string cascade = hasIndex ? string.Format(",Index=\"i_{0:N}\"",CreateDbName()) : "";
				tw.WriteLine("[DB.Property(0),DB.Column(1,Name=\"{0}_\"{1})]", name, cascade);
			}
			tw.WriteLine("[Category(\"Field(s)\"),DisplayName(\"{0}\")]", name);
			tw.Write("public virtual {0} @{1} {{ get {{ return F_{2}; }} set {{ F_{2} = value; }} }} {0} F_{2}", WrappedTypeName, name, guid);
			// String backing fields start as "", so the generated property is not null on a fresh
			// object.
			if( UnwrappedType.Equals(typeof(string)) )
				tw.Write("=\"\"");
			tw.WriteLine(";");
		}

		public override void WriteToEvent(TextWriter tw, bool useHibernate)
		{
			// With useHibernate, a null string backing value is written to the event as "" instead
			// of null.
			if( field.FieldType.Equals(typeof(string)) & useHibernate )
				tw.WriteLine("obj.{0} = (F_{1} == null ? \"\" : F_{1});", field.Name, guid);
			else
				tw.WriteLine("obj.{0} = F_{1};", field.Name, guid);
		}
	}

	/// <summary>
	/// Maps DateTime, TimeSpan and Guid IDL structs to the matching .NET types and converts them
	/// with DTConverter.
	/// </summary>
	public class WrappedComplexField: WrappedField
	{
		private bool hasIndex;
		private System.Type wrappedType;

		public WrappedComplexField(TypeCode parentTc, TypeCode tc, string name, FieldInfo field, bool hasIndex):
			base(parentTc, name, field)
		{
			this.hasIndex = hasIndex;
			// This is null when tc is not one of the three known ids; CreateWrappedField either
			// checks it first or reaches here through the key-alias branch.
			wrappedType = GetComplexType(tc);
		}

		public override string WrappedTypeName { get { return wrappedType.FullName; } }

		/// <summary>
		/// Aliases are looked through to the type they name. This returns null for any struct id
		/// other than the three listed. Callers use that null to fall back to a struct reference.
		/// </summary>
		public static System.Type GetComplexType(TypeCode tc)
		{
			while( tc.kind() == TCKind.tk_alias ) tc = tc.content_type();
			switch(tc.id())
			{
				case "IDL:garvito.ru/Notification/DateTime:1.0": return typeof(DateTime);
				case "IDL:garvito.ru/Notification/TimeSpan:1.0": return typeof(System.TimeSpan);
				case "IDL:garvito.ru/Notification/Guid:1.0":	return typeof(Guid);
			}
			return null;
		}

		public override void WriteAccessor(TextWriter tw, bool useHibernate)
		{
			if( useHibernate )
			{
				string cascade = hasIndex ? string.Format(",Index=\"i_{0:N}\"",CreateDbName()) : "";
				tw.WriteLine("[DB.Property(0),DB.Column(1,Name=\"{0}_\"{1})]", name, cascade);
			}
			// Only DateTime fields get the extra TypeConverter attribute.
			if( wrappedType.Equals(typeof(DateTime)) )
				tw.WriteLine("[TypeConverter(typeof(DateTimeTypeConverter))]");
			tw.WriteLine("[Category(\"Field(s)\"),DisplayName(\"{0}\")]", name);
			tw.Write("public virtual {0} @{1} {{ get {{ return F_{2}; }} set {{ F_{2} = value; }} }} {0} F_{2} = ", WrappedTypeName, name, guid);
			// Default values: DateTime.Now at construction, TimeSpan.Zero, and otherwise a fresh
			// Guid; the last branch covers Guid as the only remaining type.
			if( wrappedType.Equals(typeof(DateTime)) )
				tw.Write("System.DateTime.Now");
			else
			if( wrappedType.Equals(typeof(System.TimeSpan)) )
				tw.Write("System.TimeSpan.Zero");
			else
				tw.Write("System.Guid.NewGuid()");
			tw.WriteLine(";");
		}

		public override void WriteFromEvent(TextWriter tw, bool useHibernate)
		{
			tw.WriteLine("F_{0} = DTConverter.Describe(obj.{1});", guid, field.Name);
		}

		public override void WriteToEvent(TextWriter tw, bool useHibernate)
		{
			tw.WriteLine("obj.{1} = DTConverter.Undescribe(F_{0});", guid, field.Name);
		}
	}

	/// <summary>
	/// Wraps arrays of non-struct elements. Byte arrays become one binary column plus a property
	/// that loads the bytes from a file.
	/// </summary>
	public class WrappedSimpleArray: WrappedField
	{
		public WrappedSimpleArray(TypeCode parentTc, TypeCode tc, string name, FieldInfo field):
			base(parentTc, name, field) {}

		public override void WriteAccessor(TextWriter tw, bool useHibernate)
		{
			// The element type is read from the reflected field type through the base
			// UnwrappedType.
			System.Type et = UnwrappedType.GetElementType();
			if( et.Equals(typeof(byte)) )
			{
				if( useHibernate )
					tw.WriteLine("[DB.Property(0,Type=\"Byte[](10000000)\"),DB.Column(1,Name=\"{0}_\")]", name);
				tw.WriteLine("[Category(\"Field(s)\"),DisplayName(\"{0}\"),Editor(typeof(BinaryEditor), typeof(UITypeEditor))]", name);
				// Setting the bytes directly clears the file name in X_, so the file property no
				// longer names a source for them.
				tw.WriteLine("public virtual byte[] @{0} {{ get {{ return F_{1}; }} set {{ F_{1} = value; X_{1} = \"\"; }} }} byte[] F_{1}=new byte[0];", name, guid);
				tw.WriteLine("[Category(\"Field(s)\"),DisplayName(\"{0} file\"),Editor(typeof(FileNameEditor), typeof(UITypeEditor))]", name);
				// The emitted P_ setter reads the whole named file into F_ at the moment it is
				// assigned.
				tw.WriteLine("public virtual string P_{0} {{ get {{ return X_{0}; }} set {{ X_{0}=value; using (Stream s = File.OpenRead(value)) {{ F_{0} = new byte[s.Length]; s.Read(F_{0}, 0, (int)s.Length); }} }} }} string X_{0} = \"\";", guid);
			}
			else
			{
				if( useHibernate )
					tw.WriteLine("[DB.PrimitiveArray(0,Table=\"{0}\"),DB.Key(1),DB.Index(2),DB.Element(3,TypeType=typeof({1})),DB.Column(4,Name=\"{2}_\")]", CreateDbName(), et.FullName, name);
				tw.WriteLine("[Category(\"Field(s)\"),DisplayName(\"{0}\"),TypeConverter(typeof(BasicCollectionTypeConverter<{1}>))]", name, et.FullName);
				tw.Write("public virtual {0} @{1} {{ get {{ return F_{2}; }} set {{ F_{2} = value; }} }} {0} F_{2} = new {3}[0];", WrappedTypeName, name, guid, et.FullName);
			}
		}

		public override void WriteToEvent(TextWriter tw, bool useHibernate)
		{
			// String arrays under useHibernate are copied with nulls replaced by ""; the other
			// cases assign the array reference itself, so event and wrapper share one array.
			if( field.FieldType.GetElementType().Equals(typeof(string)) & useHibernate )
			{
				tw.WriteLine("obj.{0} = new string[F_{1}.Length];", field.Name, guid);
				tw.WriteLine("for(int i=0;i<obj.{0}.Length;++i) obj.{0}[i] = (F_{1}[i] == null ? \"\" : F_{1}[i]);", field.Name, guid);
			}
			else
				tw.WriteLine("obj.{0} = F_{1};", field.Name, guid);
		}
	}

	/// <summary>
	/// Wraps arrays of DateTime, TimeSpan or Guid elements and converts them one element at a time
	/// through DTConverter.
	/// </summary>
	public class WrappedComplexArray: WrappedField
	{
		private System.Type wrappedType;

		public WrappedComplexArray(TypeCode parentTc, TypeCode tc, string name, FieldInfo field):
			base(parentTc, name, field)
			{ wrappedType = WrappedComplexField.GetComplexType(tc.content_type()); }

		public override string WrappedTypeName { get { return wrappedType.FullName + "[]"; } }

		public override void WriteAccessor(TextWriter tw, bool useHibernate)
		{
			if( useHibernate )
				tw.WriteLine("[DB.PrimitiveArray(0,Table=\"{0}\"),DB.Key(1),DB.Index(2),DB.Element(3,TypeType=typeof({1})),DB.Column(4,Name=\"{2}_\")]", CreateDbName(), wrappedType.FullName, name);
			tw.WriteLine("[Category(\"Field(s)\"),DisplayName(\"{0}\")]", name);
			tw.WriteLine("public virtual {0}[] @{1} {{ get {{ return F_{2}; }} set {{ F_{2} = value; }} }} {0}[] F_{2}=new {0}[0];", wrappedType.FullName, name, guid);
		}

		public override void WriteFromEvent(TextWriter tw, bool useHibernate)
		{
			// F_ is first sized to the event array's length, then the loop fills it.
			tw.WriteLine("F_{0} = new {1}[obj.{2}.Length];", guid, wrappedType.FullName, field.Name);
			tw.WriteLine("for(int i=0; i<F_{0}.Length; ++i) F_{0}[i] = DTConverter.Describe(obj.{1}[i]);", guid, field.Name);
		}

		public override void WriteToEvent(TextWriter tw, bool useHibernate)
		{
			// The event array's element type comes from the reflected field.
			tw.WriteLine("obj.{2} = new {1}[F_{0}.Length];", guid, field.FieldType.GetElementType().FullName, field.Name);
			tw.WriteLine("for(int i=0; i<F_{0}.Length; ++i) obj.{1}[i] = DTConverter.Undescribe(F_{0}[i]);", guid, field.Name);
		}
	}

	/// <summary>
	/// Builds and writes one wrapper class per IDL struct; Generate fills the field list that
	/// WriteClass and WriteFactory then use.
	/// </summary>
	public class WrappedStruct
	{
		/// <summary>
		/// These are static, so every instance shares the same ORB and the same MD5 instance used
		/// for naming.
		/// </summary>
		protected static OrbServices orb = OrbServices.GetSingleton();
		protected static System.Security.Cryptography.MD5 md5_provider = new System.Security.Cryptography.MD5CryptoServiceProvider();
		protected	TypeCode	tc;
		protected	System.Type unwrappedType;
		protected	string		wrappedTypeName;
		/// <summary>
		/// TypeCode of the "id" member when it is a key type; when it stays null, Generate appends
		/// a synthetic WrappedPK.
		/// </summary>
		private TypeCode primaryKey;
		/// <summary>
		/// Set from outside; Generate reads it when another struct refers to this one.
		/// </summary>
		private System.Reflection.Assembly asm;
		/// <summary>
		/// Filled by Generate in member order, and WriteClass emits members in that same order.
		/// </summary>
		private	System.Collections.Generic.List<WrappedField>	wrappedFields = new System.Collections.Generic.List<WrappedField>();

		public TypeCode TypeCode { get { return tc; } }
		public System.Type UnwrappedType { get { return unwrappedType; } }
		public string WrappedTypeName { get { return wrappedTypeName; } }

		/// <summary>
		/// A typedef of long, for example, counts as a key type, but a plain long does not, because
		/// only aliases qualify.
		/// </summary>
		public static bool IsKeyTypeCode(TypeCode tc)
		{
			if( tc.kind() != TCKind.tk_alias ) return false;
			tc = tc.content_type();
			if( tc.kind() == TCKind.tk_long || tc.kind() == TCKind.tk_string || tc.kind() == TCKind.tk_wstring )
				return true;
			return tc.kind() == TCKind.tk_struct && tc.id() == "IDL:garvito.ru/Notification/Guid:1.0";
		}

		public WrappedStruct(TypeCode tc)
		{
			this.tc = tc;
			unwrappedType = orb.get_type_for_tc(tc);
			wrappedTypeName = CreateWrapperName(tc);
			// Looks only at the first member named "id" in any case; the loop stops there even
			// when that member is not a key type.
			for(int i=0, l=tc.member_count(); i<l; ++i)
			{
				if( tc.member_name(i).ToLower() == "id" )
				{
					var memberTc = tc.member_type(i);
					if( !IsKeyTypeCode(memberTc) ) break;
					primaryKey = memberTc;
					break;
				}
			}
		}

		public static string CreateWrapperName(TypeCode tc)
		{
			// The MD5 of the repository id gives 32 uppercase hex digits once the dashes are
			// removed, so the name is 33 characters and is the same for the same id.
			return "T" + BitConverter.ToString(md5_provider.ComputeHash(System.Text.Encoding.UTF8.GetBytes(tc.id()))).Replace("-", "");
		}

		/// <summary>
		/// For a type named "A.Notification.UserEvent", this yields "UserEvent", then "_", then the
		/// first 20 hex digits of the hash.
		/// </summary>
		public string CreateDbName()
		{
			var unpacked = unwrappedType.FullName.Split(new char[]{'.'});
			int i = unpacked.Length-1;
			string property = unpacked[i];
			--i;
			for(; i>=0; --i)
			{
				// Namespace segments are prepended only while the result stays within 15
				// characters; the first segment that would overflow ends the loop.
				if( property.Length + 1 + unpacked[i].Length > 15 ) break;
				property = unpacked[i] + "_" + property;
			}
			if( property.Length > 15 ) property = property.Substring(0, 15);
			property = property + "_" + BitConverter.ToString(md5_provider.ComputeHash(System.Text.Encoding.UTF8.GetBytes(tc.id()))).Replace("-", "");
			// The name before the cut is at least 1 + 1 + 32 = 34 characters, so the result is
			// always exactly 30.
			if( property.Length > 30 ) property = property.Substring(0, 30);
			return property;
		}

		public TypeCode PrimaryKey { get { return primaryKey; } }
		public System.Reflection.Assembly Assembly { get { return asm; } set { asm = value; } }

		/// <summary>
		/// This struct is registered before its members are examined, so a cycle of references
		/// finds it in generated and does not recurse again. Dictionary.Add throws if the id is
		/// already present.
		/// </summary>
		public void Generate(System.Collections.Generic.Dictionary<string, TypeCode> key2type, System.Collections.Generic.Dictionary<string, WrappedStruct> generated, System.Collections.Generic.List<System.Reflection.Assembly> ref_asms)
		{
			string id = tc.id();
			generated.Add(id, this);
			wrappedFields.Clear();
			if( !ref_asms.Contains(unwrappedType.Assembly) )
				ref_asms.Add(unwrappedType.Assembly);

			// Maps serialization order numbers to fields; two fields with the same number make Add
			// throw.
			var field_map = new System.Collections.Generic.Dictionary<int/*order_nr*/, System.Reflection.FieldInfo>();
			foreach(var fi in unwrappedType.GetFields())
			{
				var attribs = fi.GetCustomAttributes(typeof(ExplicitSerializationOrderNr), true);
				if( attribs.Length > 0 )
					field_map.Add(((ExplicitSerializationOrderNr)attribs[0]).OrderNr, fi);
			}

			for(int i=0, l=tc.member_count(); i<l; ++i)
			{
				TypeCode memberTc = tc.member_type(i);
				string memberName = tc.member_name(i);
				// Assumes every member index i has a field with OrderNr i; a missing one throws
				// KeyNotFoundException.
				System.Reflection.FieldInfo field = field_map[i];
				if( !ref_asms.Contains(field.FieldType.Assembly) ) ref_asms.Add(field.FieldType.Assembly);
				TypeCode requiresTc;
				WrappedField wf = CreateWrappedField(key2type, memberTc, memberName, field, false, out requiresTc);
				// When the required struct already exists, only its assembly is recorded, and only
				// if that struct's Assembly has been set.
				if( requiresTc != null )
				{
					if( !generated.ContainsKey(requiresTc.id()) )
					{
						new WrappedStruct(requiresTc).Generate(key2type, generated, ref_asms);
					}
					else
					{
						System.Reflection.Assembly asm = generated[requiresTc.id()].Assembly;
						if( asm != null && !ref_asms.Contains(asm) ) ref_asms.Add(asm);
					}
				}
				wrappedFields.Add(wf);
			}

			if( primaryKey == null )
			{
				WrappedPK pk = new WrappedPK(tc, null, null);
				wrappedFields.Add(pk);
			}
		}

		/// <summary>
		/// Picks a wrapper kind from the member's TypeCode kind, recursing through aliases, and
		/// reports any struct whose wrapper must also be generated through requiresTc.
		/// </summary>
		private WrappedField CreateWrappedField(System.Collections.Generic.Dictionary<string, TypeCode> key2type, TypeCode memberTc, string memberName, FieldInfo field, bool needIndex, out TypeCode requiresTc)
		{
			requiresTc = null;
			switch(memberTc.kind())
			{
				case TCKind.tk_alias:
					if( IsKeyTypeCode(memberTc) )
					{
						if( memberName.ToLower() == "id" )
							return new WrappedPK(tc, memberTc, field);

						// Key aliases named "...id" other than "id" become foreign keys when
						// key2type maps the alias id to a target struct.
						if( memberName.ToLower().EndsWith("id") )
						{
							string refname = memberTc.id();
							if( key2type.ContainsKey(refname) )
							{
								requiresTc = key2type[refname];
								refname = CreateWrapperName(requiresTc);
							}
							else
							{
								// хардкод внешнего ключа, ссылающегося на IDL:garvito.ru/Notification/Guid:1.0
								if( memberTc.content_type().kind() == TCKind.tk_struct )
									return new WrappedComplexField(tc, memberTc, memberName, field, true);
								return new WrappedSimpleField(tc, memberTc, memberName, field, true);
							}
							// refname now holds the target's wrapper class name.
							return new WrappedFK(tc, memberTc, memberName, field, refname);
						}
					}
					// The flag accumulates through nested aliases: a member typed "IndexedName"
					// over string recurses with needIndex true and ends as an indexed
					// WrappedSimpleField.
					needIndex |= memberTc.name().ToLower().StartsWith("indexed");
					return CreateWrappedField(key2type, memberTc.content_type(), memberName, field, needIndex, out requiresTc);
				// The three known structs become fields of .NET types; any other struct is a
				// reference whose wrapper has to be generated.
				case TCKind.tk_struct:
					if( WrappedComplexField.GetComplexType(memberTc) != null )
						return new WrappedComplexField(tc, memberTc, memberName, field, needIndex);
					requiresTc = memberTc;
					return new WrappedStructRef(tc, memberTc, memberName, field, needIndex);
				case TCKind.tk_array:
				case TCKind.tk_sequence:
					// Arrays whose elements are key aliases, with a name ending in "ids", become
					// foreign key sets when the target is known.
					if( IsKeyTypeCode(memberTc.content_type()) && memberName.ToLower().EndsWith("ids") )
					{
						string refname = memberTc.content_type().id();
						if( key2type.ContainsKey(refname) )
						{
							requiresTc = key2type[refname];
							refname = CreateWrapperName(requiresTc);
						}
						else
						{
							// хардкод множества внешних ключей, ссылающихся на IDL:garvito.ru/Notification/Guid:1.0
							if( memberTc.content_type().content_type().kind() == TCKind.tk_struct ) return new WrappedComplexArray(tc, memberTc, memberName, field);
							return new WrappedSimpleArray(tc, memberTc, memberName, field);
						}
						return new WrappedFKSet(tc, memberTc, memberName, field, refname);
					}

					// The element kind is checked without unwrapping aliases, so an element typed
					// as an alias of a struct falls through to WrappedSimpleArray.
					if( memberTc.content_type().kind() == TCKind.tk_struct )
					{
						if( WrappedComplexField.GetComplexType(memberTc.content_type()) != null ) return new WrappedComplexArray(tc, memberTc, memberName, field);
						requiresTc = memberTc.content_type();
						return new WrappedStructArray(tc, memberTc, memberName, field);
					}
					return new WrappedSimpleArray(tc, memberTc, memberName, field);
				default:
					return new WrappedSimpleField(tc, memberTc, memberName, field, needIndex);
			}
		}

		/// <summary>
		/// Emits the class header, then every accessor, then the event constructor, then ToEvent,
		/// then the converter setter, then ToString and two further constructors.
		/// </summary>
		public void WriteClass(TextWriter tw, bool useHibernate)
		{
			if( useHibernate )
				tw.WriteLine("[DB.Class(Table=\"{0}\",Lazy=false)]", CreateDbName());
			tw.WriteLine("[DisplayName(\"{1}\"),DescribedEvent(typeof({1}))]public class {0} : IDescribedEvent {{", wrappedTypeName, unwrappedType.FullName);
			tw.WriteLine("IIndexConverter indexConverter;");
			tw.WriteLine("[Browsable(false)] object IDescribedEvent.Event { get { return ToEvent(); } }");

			foreach(WrappedField wf in wrappedFields)
				wf.WriteAccessor(tw, useHibernate);

			// indexConverter is stored before the field code runs, because the FK-set and struct
			// wrappers read it.
			tw.WriteLine("public {0}(IIndexConverter indexConverter, {1} obj) {{ this.indexConverter = indexConverter; ", wrappedTypeName, unwrappedType.FullName);
			foreach(WrappedField wf in wrappedFields)
				wf.WriteFromEvent(tw, useHibernate);
			tw.WriteLine("}");
			tw.WriteLine("public {0}({1} obj): this(null, obj) {{ }}", wrappedTypeName, unwrappedType.FullName);

			// obj is declared without an initializer, and each field's WriteToEvent assigns its
			// own member.
			tw.WriteLine("public virtual {0} ToEvent() {{ {0} obj;", unwrappedType.FullName);
			foreach(WrappedField wf in wrappedFields)
				wf.WriteToEvent(tw, useHibernate);
			tw.WriteLine("return obj;}");
			// The setter stores the converter and then passes it on to every nested wrapper.
			tw.WriteLine("IIndexConverter IDescribedEvent.IndexConverter { set { indexConverter = value;");
			foreach(WrappedField wf in wrappedFields)
				wf.WriteAttachConverter(tw);
			tw.WriteLine("} }");
			// Structs with a primary key show their ID in ToString; the others show only the
			// TypeCode name.
			if( primaryKey != null ) tw.WriteLine("public override string ToString() {{ return \"{0} #\"+ID.ToString(); }}", tc.name()); else
			tw.WriteLine("public override string ToString() {{ return \"{0}\"; }}", tc.name());
			// The converter goes through the explicit setter, so nested wrappers created by field
			// initializers also receive it.
			tw.WriteLine("public {0}(IIndexConverter indexConverter){{ ((IDescribedEvent)this).IndexConverter = indexConverter; }}", wrappedTypeName);
			// The cast selects the IIndexConverter constructor for the null argument.
			tw.WriteLine("public {0}(): this((IIndexConverter)null) {{ }} }}", wrappedTypeName);
		}

		/// <summary>
		/// Emits a factory that creates an empty wrapper or wraps an existing event, and returns
		/// the factory's class name to the caller.
		/// </summary>
		public string WriteFactory(TextWriter tw)
		{
			// The "N" format gives 32 hex digits with no dashes, so each call produces a new,
			// distinct factory name.
			string	factory_name = string.Format("F{0:N}",Guid.NewGuid());

			tw.WriteLine("public class {0} : IDescribedEventFactory {{", factory_name);
			tw.WriteLine("public IDescribedEvent CreateDescribedEvent(IIndexConverter indexConverter) {{ return new {0}(indexConverter); }}", wrappedTypeName);
			tw.WriteLine("public IDescribedEvent DescribeEvent(object theEvent, IIndexConverter indexConverter) {{ return new {0}(indexConverter, ({1})theEvent); }} }}", wrappedTypeName, unwrappedType.FullName);

			return factory_name;
		}
	}
}
