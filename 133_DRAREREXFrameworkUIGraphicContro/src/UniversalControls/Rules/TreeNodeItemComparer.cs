/*
 * Orders tree node items for sorting, with null items first. Items are then grouped by the kind of
 * their Data: folders, cameras, common devices, rays, relays, other component identities, then
 * everything else. Items of the same kind are ordered by name or by display id, using the first
 * interface both items share, in switch order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Utility;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public class TreeNodeItemComparer : IComparer<TreeNodeItem>
	{
		private readonly FriendlyNamedObjectComparer _friendlyNamedObjectComparer = new FriendlyNamedObjectComparer();

		public int Compare(TreeNodeItem x, TreeNodeItem y)
		{
			if(x == null)
			{
				return y == null ? 0 : -1;
			}

			if(y == null)
			{
				return 1;
			}

			int xTypeId = getTypeId(x.Data);
			int yTypeId = getTypeId(y.Data);

			int typeIdCompare = xTypeId.CompareTo(yTypeId);

			if(typeIdCompare != 0)
			{
				return typeIdCompare;
			}

			// Case order decides the comparison when data implements several interfaces. If no
			// case matches both items, typeIdCompare is 0 here, so they compare equal.
			switch(x.Data)
			{
				case IFriendlyNamedObject xObject when y.Data is IFriendlyNamedObject yObject:
					return _friendlyNamedObjectComparer.Compare(xObject, yObject);

				case IFriendlyNamedComponent xComponent when y.Data is IFriendlyNamedComponent yComponent:
					return compareByDisplayId(xComponent.DisplayId, yComponent.DisplayId, xComponent.DisplayName,
						yComponent.DisplayName);

				case IComponentIdentity xIdentity when y.Data is IComponentIdentity yIdentity:
					return compareComponentIdentity(xIdentity, yIdentity);

				case IBaseComponent xComponent when y.Data is IBaseComponent yComponent:
					return compareComponentIdentity(xComponent.Identity, yComponent.Identity);
			}
			return typeIdCompare;
		}

		/// <summary>
		/// Display id decides first; equal ids fall back to an ordinal, case-sensitive name
		/// comparison.
		/// </summary>
		private int compareByDisplayId(DisplayId xDisplayId, DisplayId yDisplayId, string xDisplayName, string yDisplayName)
		{
			int idComparison = xDisplayId.CompareTo(yDisplayId);

			return idComparison != 0 ? idComparison : string.Compare(xDisplayName, yDisplayName, StringComparison.Ordinal);
		}

		private int compareComponentIdentity(IComponentIdentity xComponent, IComponentIdentity yComponent)
		{
			return compareByDisplayId(xComponent.DisplayId, yComponent.DisplayId, xComponent.DisplayName, yComponent.DisplayName);
		}

		/// <summary>
		/// Pattern order matters: a camera that is also a component identity ranks 1, not 5. Data
		/// matching no pattern, including null, ranks 10, so it sorts last.
		/// </summary>
		private int getTypeId(object data)
		{
			switch (data)
			{
				case DRAREREX.BusinessLayer.Contracts.Folder.IFolder _:
					return 0;

				case ICamera _:
					return 1;

				case ICommonDevice _:
					return 2;

				case IRay _:
					return 3;

				case IRelay _:
					return 4;

				case IComponentIdentity _:
					return 5;
			}

			return 10;
		}

	}

}
