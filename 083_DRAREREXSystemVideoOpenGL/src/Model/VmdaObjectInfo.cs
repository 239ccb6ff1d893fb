/*
 * Turns a tracked object reported for a viewport into a snapshot of its box edges, type, name,
 * optional temperature and colour, and a local-time timestamp. The public constructor copies and
 * normalises the source values. UniqueId derives a cached key from the type, viewport and object
 * id. Clone rebuilds an equal copy through the private parameterless constructor and an object
 * initializer. Every property except Timestamp has a private setter, so only Timestamp can be
 * changed from outside after construction.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using System;
using System.Drawing;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;

using Norvivio.Bl;

using ExportContracts = DRAREREX.BusinessLayer.Contracts.Export;
using VmdaContracts = DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;
using DRAREREX.BusinessLayer.Contracts.MediaSource;


namespace DRAREREX.System.Video.OpenGL.Model
{
    public class VmdaObjectInfo : VmdaContracts.IVmdaObjectInfo
    {
        private static readonly ILogger Log = global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<VmdaObjectInfo>();

        private string _uniqueId;
        #region Constructors

        /// <summary>
        /// Lets clone() fill the private setters through an object initializer without needing a
        /// source object.
        /// </summary>
        private VmdaObjectInfo()
        {
        }

        public VmdaObjectInfo(int ngpViewportId, VmdaObject ngpVmdaObject)
        {
            NgpViewportId = ngpViewportId;
            ObjectId = ngpVmdaObject.Id;
            UniqueVmdaObjectId = ngpVmdaObject.UniqueObjectId;
            Left = ngpVmdaObject.Left;
            Top = ngpVmdaObject.Top;
            Right = ngpVmdaObject.Right;
            Bottom = ngpVmdaObject.Bottom;

            // A raw type value that VmdaObjectType does not define falls back to the enum's zero
            // value instead of being cast into an undefined member.
            ObjectType = Enum.IsDefined(typeof(VmdaObjectType), ngpVmdaObject.ObjectType)
                             ? (VmdaObjectType)ngpVmdaObject.ObjectType
                             : default(VmdaObjectType);
            ObjectName = ngpVmdaObject.ObjectName;
            // With no temperature on the source, ObjectTemperature stays null.
            if (ngpVmdaObject.Temperature != null)
            {
                ObjectTemperature = ngpVmdaObject.Temperature;
            }

            // ToLocalTime leaves a Local-kind value unchanged and treats an Unspecified one as UTC
            // before converting.
            Timestamp = ngpVmdaObject.Timestamp.ToLocalTime();
            // Without HSV data, Color keeps default(Color), which equals Color.Empty.
            if (ngpVmdaObject.Hsv != null)
            {
                Color = ngpVmdaObject.Hsv.ToColor(255);
            }

            // Inverted edges are only logged at debug level. The values are kept exactly as
            // received, so callers may still see Right < Left or Bottom < Top.
            if (Right < Left)
            {
                Log.Debug($"Right {Right} is smaller that left {Left}");
            }

            if (Bottom < Top)
            {
                Log.Debug($"Bottom {Bottom} is smaller that top {Top}");
            }           
        }

        #endregion

        #region Properties

        public int NgpViewportId
        {
            get;
            private set;
        }

        public int ObjectId
        {
            get;
            private set;
        }

        public int? UniqueVmdaObjectId
        {
            get;
            private set;
        }

        public double Left
        {
            get;
            private set;
        }

        public double Top
        {
            get;
            private set;
        }

        public double Right
        {
            get;
            private set;
        }

        public double Bottom
        {
            get;
            private set;
        }

        public DateTime Timestamp { get; set; }

        public Color Color { get; private set; }

        public VmdaObjectType ObjectType { get; private set; }

        public string ObjectName { get; private set; }

        public string UniqueId
        {
            // Built on first read and then cached. The fields it reads have private setters, so
            // the cached string stays valid. For example, a type printing as T, viewport 2 and
            // object 15 give "T_2_15".
            get { return _uniqueId ?? (_uniqueId = string.Format("{0}_{1}_{2}", ObjectType, NgpViewportId, ObjectId)); }
        }

        public Temperature ObjectTemperature { get; private set; }

        #endregion

        #region IVmdaObjectInfo Members

        VmdaContracts.IVmdaObjectInfo VmdaContracts.IVmdaObjectInfo.Clone()
        {
            return clone();
        }

        #endregion
        
        #region Privates
        
        /// <summary>
        /// The copy starts with no cached UniqueId but recomputes the same string from the copied
        /// fields. Its Timestamp can be reassigned without affecting this instance.
        /// </summary>
        private VmdaObjectInfo clone()
        {
            return new VmdaObjectInfo
                          {
                              NgpViewportId = NgpViewportId,
                              ObjectId = ObjectId,
                              Left = Left,
                              Top = Top,
                              Right = Right,
                              Bottom = Bottom,
                              Timestamp = Timestamp,
                              Color = Color,
                              ObjectType = ObjectType,                              
                              ObjectName = ObjectName,
                              ObjectTemperature = ObjectTemperature,
                              UniqueVmdaObjectId = UniqueVmdaObjectId
                          };
        }

        #endregion

    }
}
