/*
 * Base for units that may be tied to a channel, exposing that link as RelatedChannel. The value is
 * read once, through the unit's own property descriptors under the name relatedChannel, and then
 * cached. Two negative sentinels cover a unit without that property and a read that failed.
 */
using System;
using System.ComponentModel;

using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

using garvito.ngp.Common;
using garvito.ngp.Common.Logging;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public abstract class RelatedBaseUnit : GenericBaseUnit
    {
        #region Constants

        private const string RELATED_CHANNEL_PROP = @"relatedChannel";
        /// <summary>
        /// Sentinels: NOT_RELATED after a failed read, USUPPORTED_RELATION when the unit has no
        /// relatedChannel property.
        /// </summary>
        public const int NOT_RELATED = -1;
        public const int USUPPORTED_RELATION = -2;

        #endregion

        #region Fields

        private int? _relatedChannel;

        #endregion

        #region c-tors
        public RelatedBaseUnit(NgpApplicationUnit ngpApplication, UnitType unitType)
            : base(ngpApplication, unitType)
        {
        }

        public RelatedBaseUnit(NgpApplicationUnit ngpApplication)
            : base(ngpApplication)
        {
        }
        #endregion

        #region Public Properties

        [Browsable(false)]
        public int RelatedChannel
        {
            get
            {
                // The result, including either sentinel, is cached. The descriptor lookup
                // therefore runs at most once per instance, and later changes to relatedChannel
                // are not picked up.
                if (!_relatedChannel.HasValue)
                {
                    try
                    {
                        PropertyDescriptorCollection propsAll = SafeTypeDescriptor.GetProperties(this);
                        PropertyDescriptor propCH = SafeTypeDescriptor.Find(propsAll, RELATED_CHANNEL_PROP);
                        // The (int) unboxing throws on a null or non-int value; the catch below
                        // turns that into NOT_RELATED.
                        _relatedChannel = propCH != null ? (int)propCH.GetValue(this) : USUPPORTED_RELATION;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, @"Can't get value of property {0} using '{1}' by default", RELATED_CHANNEL_PROP, NOT_RELATED);
                        _relatedChannel = NOT_RELATED;
                    }
                }
                return _relatedChannel.Value;
            }
        }

        #endregion
    }
}
