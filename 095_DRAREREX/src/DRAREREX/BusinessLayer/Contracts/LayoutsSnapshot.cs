/*
 * Holds a point-in-time set of layout descriptions, user layouts, their order, slideshows and the
 * current, favorite, alarm and dynamic layout ids with their enable flags.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
    using System;
    using System.Collections.Generic;
    using Norvivio.Bl.Layout;
    using Contracts.LogicalObjects;

    public class LayoutsSnapshot
    {
        public IList<LayoutDescription> LayoutDescriptions;
        public IList<ILayout> UserLayouts;

        /// <summary>
        /// The layout ids in display order.
        /// </summary>
        public IList<Guid> LayoutsOrder;
        public IList<Slideshow> Slideshows;
        public Guid CurrentLayout;

        public Guid FavoriteLayoutGuid;
        public Guid AlarmLayoutGuid;
        public Guid DynamicLayoutGuid;

        public bool IsFavoriteLayoutEnabled;
        public bool IsAlarmLayoutEnabled;
        public bool IsDynamicLayoutEnabled;

        public bool IsInitializing;
        public bool UseCurrentLayoutAsDefault;
    }
}
