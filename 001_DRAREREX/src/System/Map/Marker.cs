/*
 * Base for map markers that hold an absolute map position, a relative 3D position, a component
 * name and type, a title flag and an editing status. Setting Position or RelativePosition through
 * their properties marks the marker Changed and raises PositionChanged. ChangeRelativePosition and
 * ChangePosition update without marking the marker, and ChangePosition raises
 * LatLongPositionChanged instead. Every change of EditingStatus raises EditingStatusChanged, and
 * ResetModified returns it to Unchanged. Serialize exchanges the fields with a versioned
 * StreamingInfo and includes the relative position only from version 3 onward.
 */
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace DRAREREX.System.Map
{
    [Serializable]
    public abstract class Marker : SerializableObject2, IMarker
    {
        #region Constants
        /// <summary>
        /// Entry keys for Serialize; renaming one would stop previously stored markers from
        /// restoring that value.
        /// </summary>
        private const string ENTRY_POSITION = "position";
        private const string ENTRY_RELATIVE_POSITION = "relative_position";
        private const string ENTRY_COMPONENT_NAME = "component_name";
        private const string ENTRY_COMPONENT_TYPE = "component_type";
        private const string ENTRY_DISPLAY_TITLE = "DisplayTitle";
        #endregion

        #region Fields
        private EditingStatus _editingStatus;
        private PointF _position;
        private Vector3 _relativePosition;
        #endregion

        #region Properties
        public PointF Position
        {
            get
            {
                return _position;
            }
            set
            {
                // PointEqual decides whether the value counts as new. When it does, SetModified
                // runs before PositionChanged, so subscribers already see the marker as Changed.
                if (!MathHelper.PointEqual(_position, value))
                {
                    _position = value;
                    SetModified();
                    onPositionChanged();
                }
            }
        }

        /// <summary>
        /// При изменении местоположения маркера необходимо уведомить об этом подписчиков.
        /// Для этого устанавливается событие PositionChanged. Подписчик (объект, который
        /// создал этот маркер) при получении сообщения об изменении позиции должен согласно
        /// текущим координатам вычислить новые абсолютные координаты маркера и установить их
        /// через соответствующее свойство Position.
        /// </summary>
        public Vector3 RelativePosition
        {
            get
            {
                return _relativePosition;
            }
            set
            {
                if (_relativePosition != value)
                {
                    _relativePosition = value;
                    SetModified();
                    onPositionChanged();
                }
            }
        }

        /// <summary>
        /// Unlike the RelativePosition setter, this does not compare with the old value or mark the
        /// marker modified, yet it still raises PositionChanged every time.
        /// </summary>
        public void ChangeRelativePosition(Vector3 pos)
        {
            _relativePosition = pos;
            onPositionChanged();
        }

        /// <summary>
        /// Stores an absolute position without marking the marker modified or raising
        /// PositionChanged, so a PositionChanged subscriber can call it without triggering itself
        /// again. LatLongPositionChanged fires only when the point differs and notify is true.
        /// </summary>
        public void ChangePosition(PointF pos, bool notify)
        {
            if (!MathHelper.PointEqual(_position, pos))
            {
                _position = pos;
                if (notify)
                {
                    LatLongPositionChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public string ComponentName { get; set; }
        public string ComponentType { get; private set; }
        /// <summary>Состояние маркера.</summary>
        public EditingStatus EditingStatus
        {
            get
            {
                return _editingStatus;
            }
            set
            {
                if (_editingStatus != value)
                {
                    _editingStatus = value;
                    onEditingStatusChanged();
                }
            }
        }
        public event EventHandler EditingStatusChanged;
        public event EventHandler PositionChanged;
        public event EventHandler LatLongPositionChanged;
        public event EventHandler Updated;

        public bool DisplayTitle { get; set; } = true;
        #endregion

        #region Constructors/Destructors
        protected Marker(String componentName, String componentType, Vector3 position)
        {
            // Both names are checked by Guard before they are stored, so a marker never starts
            // with an empty component name or type.
            ComponentName = Guard.ArgumentNotNullOrEmpty(componentName, "componentName");
            ComponentType = Guard.ArgumentNotNullOrEmpty(componentType, "componentType");

            // The constructor argument fills only the relative position; the absolute Position
            // stays at its default until a subscriber or caller sets it.
            _relativePosition = position;

            // Every newly constructed marker starts as Changed.
            SetModified();
        }

        protected Marker(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #region Overrides...
        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);
            SerializationInfoExtensions.Serialize(info, ENTRY_POSITION, ref _position, null);
            // Values are passed by ref or assigned back from the call, so each call can both
            // supply and replace the property's value.
            ComponentName = SerializationInfoExtensions.SerializeProperty(info, ENTRY_COMPONENT_NAME, ComponentName, null);
            ComponentType = SerializationInfoExtensions.SerializeProperty(info, ENTRY_COMPONENT_TYPE, ComponentType, null);
            DisplayTitle = SerializationInfoExtensions.SerializeProperty(info, ENTRY_DISPLAY_TITLE, this.DisplayTitle, null);
            // The relative position is exchanged only for stream version 3 or later; for older
            // versions _relativePosition keeps its current value.
            if(info.Version >= 3)
            {
                SerializationInfoExtensions.Serialize(info, ENTRY_RELATIVE_POSITION, ref _relativePosition, V3.Serialize);
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is IMarker))
            {
                return false;
            }

            IMarker m = obj as IMarker;
            // Compares absolute position, title flag, component name and component type only. Two
            // markers at the same Position but with different relative positions or editing states
            // are therefore equal.
            return MathHelper.PointEqual(m.Position, Position)
                && m.DisplayTitle == DisplayTitle
                && m.ComponentName == ComponentName
                && m.ComponentType == ComponentType;
        }

        public override int GetHashCode()
        {
            // Hashes the same four values Equals uses, keeping the hash consistent with equality.
            return HashCodeUtility.Hash(HashCodeUtility.SEED, Position)
                .Hash(DisplayTitle)
                .Hash(ComponentName)
                .Hash(ComponentType);
        }
        #endregion

        #region Update methods...
        public void ResetModified()
        {
            EditingStatus = EditingStatus.Unchanged;
        }

        protected void SetModified()
        {
            EditingStatus = EditingStatus.Changed;
        }

        /// <summary>
        /// Raises Updated, first marking the marker Changed unless modified is false, so a caller
        /// can announce an update that does not count as an edit.
        /// </summary>
        protected void OnUpdated(bool modified = true)
        {
            if (modified)
            {
                SetModified();
            }
            Updated?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Events...

        private void onEditingStatusChanged()
        {
            EditingStatusChanged?.Invoke(this, EventArgs.Empty);
        }

        private void onPositionChanged()
        {
            PositionChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion
    }
}
