/*
 * Records whether a layout is shared with one role and holds that role's sharing settings, with
 * simple undo support. The setters for IsShared and Settings set IsModified only when the value
 * actually changes. Callers take a snapshot with SaveCopy before editing, and CancelChanges rolls
 * back to it; the snapshot is dropped in either case. Equality covers the role, the settings and
 * the shared flag, while the hash uses only the role.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	public class LayoutShare : ILayoutShare, IEquatable<ILayoutShare>
	{
		#region Fields

		private SharedRolesSettings _settings;
		private ILayoutShare _savedCopy;
		private bool _isShared;

		#endregion //Fields

		#region Constructor

		public LayoutShare(IRole role, bool isShared, SharedRolesSettings settings)
		{
			Role = role;
			_isShared = isShared;
			_settings = settings;
		}

		/// <summary>
		/// Builds a new SharedRolesSettings from the source's write access and time zone rather
		/// than sharing its settings object. IsModified and any snapshot are not copied.
		/// </summary>
		public LayoutShare(LayoutShare other)
		{
			Role = other.Role;
			_isShared = other.IsShared;
			_settings = new SharedRolesSettings(other.Settings.HasWriteAccess, other.Settings.TimeZone);
		}

		#endregion //Constructor

		#region Properties

		#region ILayoutShare

		public IRole Role { get; }

		public SharedRolesSettings Settings
		{
			get { return _settings; }

			set
			{
				if (_settings == value)
					return;

				_settings = value;
				IsModified = true;
			}
		}

		public bool IsShared
		{
			get { return _isShared; }

			set
			{
				if (_isShared == value)
					return;

				_isShared = value;
				IsModified = true;
			}
		}

		public bool AllowEdit
		{
			get
			{
				return Settings.HasWriteAccess;
			}
		}

		public bool IsModified { get; set; }

		#region Methods

		public void SaveCopy()
		{
			// Replaces any earlier snapshot.
			_savedCopy = Clone();
		}

		public void CancelChanges()
		{
			if (_savedCopy == null)
				return;

			// Values are restored only if a setter reported a change. Writing the fields directly
			// avoids setting IsModified again.
			if (IsModified)
			{
				_settings = _savedCopy.Settings;
				_isShared = _savedCopy.IsShared;
				IsModified = false;
			}

			_savedCopy = null;
		}

		#endregion //Methods

		#endregion //ILayoutShare

		#endregion //Properties

		#region Operators

		public bool Equals(ILayoutShare other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			return Equals(Role, other.Role) &&  
			       Equals(Settings, other.Settings) &&
			       IsShared == other.IsShared;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			// Requires the exact same runtime type, whereas Equals(ILayoutShare) accepts any
			// implementation.
			if (obj.GetType() != GetType())
				return false;
			return Equals((LayoutShare)obj);
		}

		public override int GetHashCode()
		{
			// Uses only the role, so shares that are equal, and therefore have equal roles, hash
			// alike.
			return HashCodeUtility.GetHashForObjects(Role);
		}

		public static bool operator ==(LayoutShare left, LayoutShare right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(LayoutShare left, LayoutShare right)
		{
			return !Equals(left, right);
		}

		#endregion

		#region Misc

		public ILayoutShare Clone()
		{
			return new LayoutShare(this);
		}

		#endregion //Misc
	}
}
