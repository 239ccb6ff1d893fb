using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Utility;
// ReSharper disable AnnotateCannotBeNullParameter

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	/// <summary>
	/// Реализует наборы раскладок, отлавливаемых одним сервером.
	/// </summary>
	[Serializable]
	public class LayoutSet : SerializableObject, ILayoutSet, IDeserializationCallback
	{
		#region Constants

		/// <summary>
		/// These keys are stored in serialized data; renaming them breaks reading data written
		/// earlier.
		/// </summary>
		private const string ENTRY_VERSION = "version";
		private const string ENTRY_REVISION = "revision";
		private const string ENTRY_LAYOUTS = "layouts";

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="LayoutSet"/> class.
		/// </summary>
		/// <param name="revision">ревизия.</param>
		/// <param name="layouts">раскладки набора.</param>
		/// <param name="owner">Владелец.</param>
		public LayoutSet(int revision, IEnumerable<ILayout> layouts, Guid owner)
		{
			Revision = revision;
			// Copies the sequence, so later changes to the caller's collection do not reach the
			// set.
			_layouts = new List<ILayout>(layouts);
			Owner = owner;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LayoutSet"/> class.
		/// </summary>
		/// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> to be populated with data. </param>
		/// <param name="context">Places the serialized data into the provided
		/// <see cref="T:System.Runtime.Serialization.StreamingContext"/> for transmission across networks. </param>
		protected LayoutSet(SerializationInfo info, StreamingContext context)
		{
			// Only keeps the info here; the fields are filled in OnDeserialization, once the whole
			// graph, including the layouts, has been deserialized.
			_serializationInfo = info;
		}

		#endregion

		#region Implementation of ILayoutSet

		/// <summary>
		/// Ревизия.
		/// </summary>
		public int Revision { get; set; }

		/// <summary>
		/// Раскладки.
		/// </summary>
		public IList<ILayout> Layouts => _layouts;

		#endregion // Implementation of ILayoutSet

		#region Properties

		public Guid Owner { get; set; }

		#endregion

		#region Implementation of IDeserializationCallback

		/// <summary>
		/// Runs when the entire object graph has been deserialized.
		/// </summary>
		/// <param name="sender">The object that initiated the callback. The functionality for this parameter is not currently implemented.</param>
		public virtual void OnDeserialization(object sender)
		{
			if (_serializationInfo != null)
			{
				// The version entry is optional, unlike revision and layouts, which throw when
				// they are missing.
				Version = _serializationInfo.TryGetValue<int>(GetVersionEntry());
				Revision = _serializationInfo.GetInt32(ENTRY_REVISION);
				_layouts = new List<ILayout>();
				ILayout[] layouts = (ILayout[])_serializationInfo.GetValue(ENTRY_LAYOUTS, typeof(ILayout[]));
				// An empty array leaves the set with an empty list, never null.
				if (layouts.Length > 0)
				{
					for (int i = 0; i < layouts.Length; i++)
					{
						addLayout(layouts[i]);
					}
				}
				// Clearing the info makes repeated callbacks no-ops, so layouts are not added
				// twice.
				_serializationInfo = null;
			}
		}

		#endregion // Implementation of IDeserializationCallback

		#region Overrides of SerializableObject

		protected override string GetVersionEntry()
		{
			return ENTRY_VERSION;
		}

		/// <summary>When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo"></see> with information about the exception.</summary>
		/// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"></see> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"></see> that contains contextual information about the source or destination.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base class writes its own entries, such as the version, before the revision and
			// layouts are added.
			base.GetObjectData(info, context);
			info.AddValue(ENTRY_REVISION, Revision);
			// Layouts are written as an array so that OnDeserialization can read them back as
			// ILayout[].
			ILayout[] layouts = new ILayout[_layouts.Count];
			_layouts.CopyTo(layouts, 0);
			info.AddValue(ENTRY_LAYOUTS, layouts, typeof(ILayout[]));
		}

		#endregion // Overrides of SerializableObject

		#region Implementation of IEquatable<ILayoutSet>

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public override bool Equals(object other)
		{
			// Only another LayoutSet can be equal; other ILayoutSet implementations never are.
			if (ReferenceEquals(this, other)) return true;
			return other is LayoutSet && Equals((LayoutSet)other);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode() { return HashCodeUtility.Hash(HashCodeUtility.SEED, Revision); }

		/// <summary>
		/// Indicates whether some other object is "equal to" this one.
		/// </summary>
		/// <param name="other">The object to compare to this instance.</param>
		/// <returns>
		/// <c>true</c> if the specified <see cref="L:LayoutSet"/> is equal to this
		/// instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(LayoutSet other)
		{
			// Equality needs the same revision and equal layouts; Owner is ignored.
			if (other == null ||
				(other.Revision != Revision) || !CollectionHelper.CollectionEquals(other.Layouts, Layouts))
				return false;

			return true;
		}

		#endregion

		#region Overrides of Object

		/// <summary>Returns a string that represents the current object.</summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString() { return Revision.ToString(); }

		private void addLayout(ILayout layout)
		{
			_layouts.Add(layout);
		}

		#endregion

		#region Fields


		private IList<ILayout> _layouts;

		private SerializationInfo _serializationInfo;

		#endregion
	}
}
