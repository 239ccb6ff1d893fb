/*
 * Draws a video camera marker from SVG images chosen by the camera's state: a marker image, a
 * camera image shown only while the video frame is inclined, and a record badge. Update sets the
 * scale, picks images and visibility, then invalidates; ScaleChanged keeps both extra images at
 * the marker's scale.
 */
using System.Drawing;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets
{
	internal class CameraMarkerEntityWidget : BaseMarkerEntityWidget<VideoCameraMarkerEntity>
	{
		private readonly SvgWidget _camera = new SvgWidget("");
		private SvgWidget _record;

		private const string CAMERA = "Cam";
		private const string MARKER = "Marker";
		private const string STATE_ARMED = "Armed";
		private const string STATE_RECORD = "Record";

		public CameraMarkerEntityWidget(VideoCameraMarkerEntity camera) : base(camera)
		{
		}

		public override void Update()
		{
			Guard.Exec(() =>
			{
				// Full size when selected or hovered, otherwise NORMAL_SCALE, both multiplied by
				// the map's icon scale; the second argument tells whether selection changed since
				// the last update.
				var scale = Entity.IsSelected || Entity.IsHovered ? 1 : NORMAL_SCALE;
				Scale.SetValue(scale * Entity.Scene.MapPlane.MapImage.Map.IconScale, LastSelected != Entity.IsSelected);
				LastSelected = Entity.IsSelected;
				Marker.Image = GetImageName($"{MARKER}_{getMarkerState()}");

				var inclined = Entity.IsVideoFrameInclined;
				_camera.IsVisible = inclined;
				if (inclined)
				{
					_camera.Image = GetImageName($"{CAMERA}_{getCamState()}");
				}
				// Without an inclined frame only the part of the marker image from 0.586 to 1 on
				// its second axis is drawn.
				Marker.Clip = inclined ? Box.NORMALIZED : new Box(new Vertex(0, 0.586), new Vertex(1, 1));

				@record.IsVisible = inclined && Entity.State.IsRecordActive && !Entity.State.Disconnected;
				Invalidate();
			});
		}

		/// <summary>
		/// Created on first use and hidden until Update sets its visibility.
		/// </summary>
		private SvgWidget record => _record ?? (_record = new SvgWidget(GetImageName("Record_On")) { IsVisible = false });

		private string getMarkerState()
		{
			// Precedence is disconnected or inactive first, then alert, then armed, else normal,
			// so an armed camera in alert gets the alert marker image.
			if (Entity.State.Disconnected || Entity.State.IsInactive)
				return STATE_INACTIVE;

			if (Entity.State.IsAlert)
				return STATE_ALERT;

			return Entity.State.IsArmed ? STATE_ARMED: STATE_NORMAL;
		}

		private string getCamState()
		{
			if (Entity.State.Disconnected || Entity.State.IsInactive)
				return STATE_DISCONNECTED;

			return Entity.State.IsAlert ? STATE_ALERT : STATE_NORMAL;
		}

		protected override void ExtendLayout(StackLayout stack)
		{
			stack.Items.Add(_camera);
			stack.Items.Add(record);
		}

		protected override string GetImageName(string name)
        {
            return "Map.Entities.VideoCamera." + name + ".svg";
		}

		protected override void ScaleChanged()
		{
			_camera.Scale = Scale.Value;
			record.Scale = Scale.Value;
			base.ScaleChanged();
		}
	}
}
