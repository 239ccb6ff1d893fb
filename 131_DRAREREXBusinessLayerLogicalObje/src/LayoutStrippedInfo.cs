/*
 * Keeps a reduced copy of a layout: its guid, display id, display name and a combined id-and-name
 * label. Built from an ILayout, the label is copied as the layout supplies it. Built from a
 * LayoutFull, the label is composed by buildDisplayIdWithName. Equality compares the guid, the
 * name and the id, while the hash uses only the guid, so equal objects always hash alike.
 * DisplayId and DisplayName can be set later, but DisplayIdWithName is fixed at construction and
 * is not rebuilt.
 */
using System;
using Norvivio.Bl.Layout;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	public class LayoutStrippedInfo : ILayoutStrippedInfo
	{
        #region Public Properties

        public Guid LayoutGuid { get; }

        public string DisplayIdWithName { get; }

        public DisplayId DisplayId { get; set; }

        public string DisplayName { get; set; }

        #endregion

        #region Constructor

        public LayoutStrippedInfo(ILayout layout)
		{
            LayoutGuid = layout.LayoutGuid;
            DisplayName = layout.DisplayName;
			DisplayId = layout.DisplayId;
            DisplayIdWithName = layout.DisplayIdWithName;
		}

        /// <summary>
        /// Only layoutFull and its Meta are required. A null Body gives an empty name and a
        /// DisplayId built from an empty string.
        /// </summary>
        public LayoutStrippedInfo(LayoutFull layoutFull)
        {
            Guard.ArgumentNotNull(layoutFull, nameof(layoutFull));
            Guard.ArgumentNotNull(layoutFull.Meta, nameof(layoutFull.Meta));

            LayoutGuid = layoutFull.Meta.LayoutId.ToGuid();
            DisplayName= layoutFull.Body?.DisplayName ?? string.Empty;
            DisplayId = new DisplayId(layoutFull.Body?.DisplayId ?? string.Empty);
            DisplayIdWithName = buildDisplayIdWithName(DisplayId, DisplayName);
        }

        #endregion

        #region Object Overrides

        public override bool Equals(object obj)
            => obj is LayoutStrippedInfo o &&
               LayoutGuid == o.LayoutGuid &&
               DisplayName == o.DisplayName &&
               DisplayId == o.DisplayId;

        /// <summary>
        /// Hashing only the guid keeps the hash contract, because Equals also requires equal guids.
        /// </summary>
        public override int GetHashCode() => LayoutGuid.GetHashCode();

        #endregion

        #region Private methods

        /// <summary>
        /// Joins id and name with a dot, dropping whichever part is empty. An id that formats as 12
        /// with the name Lobby gives "12.Lobby". An empty id gives "Lobby", and an empty or null
        /// name gives the id text alone.
        /// </summary>
        internal static string buildDisplayIdWithName(DisplayId displayId, string displayName)
        {
            if (displayId.IsEmpty)
            {
                return displayName;
            }

            if (string.IsNullOrEmpty(displayName))
            {
                return (string)displayId;
            }

            return $"{displayId}.{displayName}";
        }

        #endregion
    }
}
