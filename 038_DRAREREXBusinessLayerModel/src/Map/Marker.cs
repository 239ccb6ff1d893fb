/*
 * An abstract serializable marker that keeps a geographic point and a 3D relative position,
 * together with a component name, domain, title flag and editing status. The Position and
 * RelativePosition setters mark the marker Changed and raise their events only when the value
 * differs. ChangePosition and ChangeRelativePosition update the fields without touching the
 * editing status. Serialize handles each entry through StreamingInfo and includes the relative
 * position only from format version 3 on.
 */
using System.Drawing;

using Axiom.Math;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;

using System;
using System.Runtime.Serialization;

namespace DRAREREX.BusinessLayer.Model.Map
{
     /// <summary>
     /// Represents a map marker.
     /// </summary>
     [Serializable]
     public abstract class Marker : SerializableObject2, IMarker, ISupportEditingStatus
     {
          #region Events

          public event EventHandler EditingStatusChanged;

          /// <summary>
          /// Raises when the point position changed
          /// </summary>
          public event EventHandler PositionChanged;

          /// <summary>
          /// Raised by the RelativePosition setter and by ChangeRelativePosition.
          /// </summary>
          public event EventHandler RelativePositionChanged;

          /// <summary>
          /// Raised only by ChangePosition, and only when its notify flag is set.
          /// </summary>
          public event EventHandler LatLngPositionChanged;

          /// <summary>
          /// Raised by OnUpdated after the status is set to Changed, unless modified is false.
          /// </summary>
          public event EventHandler Updated;

          #endregion

          #region Constants
          private const string ENTRY_POSITION = "position";
          private const string ENTRY_RELATIVE_POSITION = "relative_position";
          private const string ENTRY_POSITION_3D = "position_3d";
          private const string ENTRY_COMPONENT_NAME = "component_name";
          private const string ENTRY_COMPONENT_DOMAIN = "component_domain";
          private const string ENTRY_DISPLAY_TITLE = "DisplayTitle";
          private const string ENTRY_EDITING_STATUS = "editing_status";
          /// <summary>
          /// Precision passed to MathHelper.PointEqual when position changes are compared.
          /// </summary>
          private const int COORDINATE_PRECISION = 7;
          #endregion

          #region Fields
          private EditingStatus _editingStatus;

          private PointF _position;
          private Vector3 _relativePosition;

          public virtual bool DisplayTitle { get; set; } = true;
          #endregion

          #region Properties

          /// <summary>
          /// Gets or sets position of a marker on a map.
          /// </summary>
          public PointF Position
          {
               get
               {
                    return _position;
               }
               set
               {
                    // Values that PointEqual treats as equal are dropped, so neither the status
                    // change nor PositionChanged fires; otherwise EditingStatusChanged can fire
                    // before PositionChanged.
                    if (!MathHelper.PointEqual(_position, value, COORDINATE_PRECISION))
                    {
                         _position = value;
                         SetModified();
                         CallHelper.Call(this, PositionChanged);
                    }
               }
          }

          public Vector3 RelativePosition
          {
               get
               {
                    return _relativePosition;
               }
               set
               {
                    // Uses Vector3's own inequality, without the precision that is applied to
                    // Position.
                    if (_relativePosition != value)
                    {
                         _relativePosition = value;
                         SetModified();
                         OnRelativePositionChanged();
                    }
               }
          }

          public void ChangeRelativePosition(Vector3 pos)
          {
               // Skips both the equality check and SetModified, so the event fires even for an
               // unchanged value and the editing status stays as it is.
               _relativePosition = pos;
               OnRelativePositionChanged();
          }

          public void ChangePosition(PointF pos, bool notify)
          {
               // Updates the point without marking the marker Changed and without raising
               // PositionChanged.
               if (!MathHelper.PointEqual(_position, pos, COORDINATE_PRECISION))
               {
                    _position = pos;
                    
                    if (notify)
                    {
                         CallHelper.Call(this, LatLngPositionChanged);
                    }
               }
          }

          public string ComponentName { get; set; }

          public string Domain { get; set; }

          /// <summary>
          /// Gets or sets the editing status of the current object.
          /// </summary>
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

                         OnEditingStatusChanged();
                    }
               }
          }

          #endregion

          #region Constructors

          /// <summary>
          /// Initializes a new instance of a <see cref="Marker"/> class with specified parameters.
          /// </summary>
          /// <param name="componentName">Component name for the marker.</param>
          /// <param name="position">Relative position for the marker.</param>
          /// <param name="domain">Domain of the component.</param>
          protected Marker(string componentName, Vector3 position, string domain = null)
          {
               // Guard rejects a null or empty component name; a marker built here starts in the
               // Changed state.
               ComponentName = Guard.ArgumentNotNullOrEmpty(componentName, nameof(componentName));
               Domain = domain;
               _relativePosition = position;
               SetModified();
          }

          protected Marker(PointF position)
          {
               // Sets only the point; the component name, relative position and editing status
               // keep their defaults.
               _position = position;
          }

          /// <summary>
          /// Constructor for serialization.
          /// </summary>
          /// <param name="info">The <see cref="SerializationInfo" />.</param>
          /// <param name="context">The <see cref="StreamingContext" />.</param>
          protected Marker(SerializationInfo info, StreamingContext context)
              : base(info, context)
          {
          }

          #endregion

          #region Methods

          protected override void Serialize(StreamingInfo info)
          {
               base.Serialize(info);
               // Each entry pairs a key with a field, and properties take back whatever value
               // SerializeProperty returns; the editing status defaults to Unchanged.
               info.Serialize(ENTRY_POSITION, ref _position);
               ComponentName = info.SerializeProperty(ENTRY_COMPONENT_NAME, ComponentName);
               Domain = info.SerializeProperty(ENTRY_COMPONENT_DOMAIN, Domain);
               DisplayTitle = info.SerializeProperty(ENTRY_DISPLAY_TITLE, DisplayTitle);
               info.Serialize(ENTRY_EDITING_STATUS, ref _editingStatus, EditingStatus.Unchanged);

               // Streams older than version 3 have no relative position. Version 3 uses the
               // relative_position key, and version 4 and later use position_3d.
               if (info.Version >= 3)
               {
                    info.Serialize(info.Version < 4 ? ENTRY_RELATIVE_POSITION : ENTRY_POSITION_3D, ref _relativePosition, V3.Serialize);
               }
          }

          public override bool Equals(object obj)
          {
               // Any IMarker can compare equal; only Position, DisplayTitle and ComponentName are
               // compared, so domain, relative position and editing status are ignored.
               if (obj == null || !(obj is IMarker))
                    return false;

               
               IMarker m = obj as IMarker;
               return
                   MathHelper.PointEqual(m.Position, Position) && m.DisplayTitle == DisplayTitle &&
                   m.ComponentName == ComponentName;
          }

          public override int GetHashCode()
          {
               // Seeds with 23 and chains the same three values that Equals compares.
               return
                   23
                       .Hash(Position)
                       .Hash(DisplayTitle)
                       .Hash(ComponentName);
          }

          protected void ResetModified()
          {
               // Goes through the property, so EditingStatusChanged fires only when the status
               // actually changes.
               EditingStatus = EditingStatus.Unchanged;
          }

          protected void SetModified()
          {
               EditingStatus = EditingStatus.Changed;
          }

          protected void OnUpdated(bool modified = true)
          {
               // Passing false raises Updated without changing the editing status.
               if (modified)
                    SetModified();

               CallHelper.Call(this, Updated);
          }

          private void OnEditingStatusChanged()
          {
               CallHelper.Call(this, EditingStatusChanged);
          }

          /// <summary>
          /// Raises the <see cref="RelativePositionChanged"/> event 
          /// </summary>
          private void OnRelativePositionChanged()
          {
               CallHelper.Call(this, RelativePositionChanged);
          }

          #endregion
     }
}
