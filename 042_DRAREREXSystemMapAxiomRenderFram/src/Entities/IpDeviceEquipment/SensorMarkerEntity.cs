/*
 * Sensor marker entity that, besides the state widget on its billboard, can carry an optional
 * level label. A non-empty Level creates or reuses the label, sets its text and repositions it
 * beside the marker; an empty one disposes it. Each child-component update also repositions the
 * label and raises LevelLabelPositionChanged. Enabled, visible, render-queue and attach changes of
 * the entity are copied onto the label, and dispose releases it.
 */
using System;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.IpDeviceEquipment
{
	internal sealed class
	SensorMarkerEntity : IpDeviceEquipmentMarkerEntity, ISensorMarkerEntity
	{
		private const float LEVEL_LABEL_INDENT_FROM_MARKER = 5;

		public Label LevelLabel { get; private set; }

		public event EventHandler LevelLabelPositionChanged;

		private readonly SensorMarkerEntityWidget _widget;
		private SensorState _state = new SensorState();

		public SensorMarkerEntity(MapScene scene, IIpDeviceEquipmentMarker marker) : base(scene, marker)
		{
			_widget = new SensorMarkerEntityWidget(this);
			var billoard = new ControlBillboard(Scene, _widget);
			Link.SetBillboard(billoard);
		}

		public SensorState State
		{
			get { return _state; }
			private set { _state = value; }
		}

		public string Level
		{
			get { return LevelLabel?.Text; }
			set
			{
				// Null or empty text removes the label entirely, so Level then reads back as null.
				if (string.IsNullOrEmpty(value))
				{
					LevelLabel?.Dispose();
					LevelLabel = null;
				}
				else
				{
					if (LevelLabel == null)
						LevelLabel = createLabel();

					LevelLabel.Text = value;
					UpdateLevelLabelPosition();
				}
			}
		}

		protected override void OnEnabledChanged()
		{
			if (LevelLabel != null)
				LevelLabel.IsEnabled = IsEnabled;

			base.OnEnabledChanged();
		}

		protected override void OnAttached()
		{
			base.OnAttached();
			LevelLabel?.AttachTo(Link.Billboard);
		}

		protected override void UpdateChildComponents()
		{
			UpdateLevelLabelPosition();
			base.UpdateChildComponents();
		}

		private void UpdateLevelLabelPosition()
		{
			if (LevelLabel == null || Node == null)
				return;

			// The label goes to the right of the marker on the screen plane: x is 5 plus half the
			// label width plus half the marker width, y is half the marker height, e.g. label 40
			// and marker 20 wide give x = 5 + 30 = 35; the offset is rotated by the camera before
			// conversion to a node-relative position.
			var screenPosition = Scene.ProjectToScreenPlane(Node.DerivedPosition);
			var offset = new Vector3(5 + (LevelLabel.Width + Width) / 2d, Height / 2d, 0);
			var camOrientation = Scene.Camera.DerivedOrientation;
			var newPos = screenPosition + camOrientation * offset;
			var newRelativePos = ToRelativePosition(newPos);
			// Undoing the node's own rotation leaves the label in the camera's orientation.
			var newWorldOrientation = Node.DerivedOrientation.Inverse() * camOrientation;
			newWorldOrientation.Normalize();
			LevelLabel.SetLocalTransform(newRelativePos, Vector3.UnitScale, newWorldOrientation);

			LevelLabelPositionChanged.Call(this);
		}

		/// <summary>
		/// The delete button is pushed further out by the label width plus 5 whenever a label
		/// exists.
		/// </summary>
		protected override Vector3 DeleteButtonOffset =>
			base.DeleteButtonOffset + (LevelLabel != null ? new Vector3(5 + LevelLabel.Width, 0, 0) : Vector3.Zero);

		protected override void OnVisibleChanged()
		{
			// Passing true makes the label simply follow the entity's visibility, which also
			// discards an earlier IsLevelLabelVisible = false.
			SetLevelLabelVisibility(true);
			base.OnVisibleChanged();
		}

		public bool IsLevelLabelVisible
		{
			set { SetLevelLabelVisibility(value); }
		}

		/// <summary>
		/// The label is shown only when both the entity and the requested flag are visible.
		/// </summary>
		private void SetLevelLabelVisibility(bool visible)
		{
			if (LevelLabel != null)
				LevelLabel.IsVisible = IsVisible && visible;
		}

		protected override void OnRenderQueueGroupChanged()
		{
			base.OnRenderQueueGroupChanged();
			if (LevelLabel != null)
				LevelLabel.RenderQueueGroup = RenderQueueGroup;
		}

		protected override void dispose(bool disposeManagedResources)
		{
			if (!IsDisposed && disposeManagedResources)
				LevelLabel?.Dispose();

			base.dispose(disposeManagedResources);
		}

		public override void Update()
		{
			base.Update();
			if (Scene.MapPlane == null)
				return;

			_widget.Update();
		}

		public void UpdateState(SensorState state)
		{
			State = state;
			Update();
		}

		public override HelpText HelpText
		{
			get
			{
				var result = base.HelpText;
				result.AddValue("State", State.HelpText);
				result.AddValue("Level", Level);
				return result;
			}
		}
	}
}
