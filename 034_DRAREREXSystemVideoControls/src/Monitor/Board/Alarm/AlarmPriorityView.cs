/*
 * Shows an alert priority as one centred image with a localized tooltip. Setting Priority updates
 * the tooltip text and picks the image from Style, and the image is picked again when the skin is
 * applied. The preferred size follows the chosen image resource and falls back to the widget
 * default when no image is set.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm;
using Norvivio.Bl.Events;
using DRAREREX.Framework.UI.LocalizableResources;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.System.Video.Controls.Monitor.Board.Alarm
{
	public class AlarmPriorityView : Widget, IAlarmPriorityView
	{
		private readonly IImageBox _image;
		private readonly SpringLayout _layout;
		private EAlertPriority _priority;
		
		public IAlarmPriorityViewStyle Style { get; set; }
		
		public EAlertPriority Priority
		{
			get { return _priority; }
			set
			{
				// Assigning the same priority returns early, so the tooltip and the image are left
				// as they are.
				if (_priority == value) return;
				_priority = value;
				ToolTipInfo.Text = value.GetLocalizedText();
				bindPriorityImage();
			}
		}

		public AlarmPriorityView(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
			: base(skinId, renderer, ((IGraphicControlsFactory)factory).LayerFactory)
		{
			_layout = new SpringLayout();
			Layout = _layout;

			ToolTipInfo.Title = StringResources.Priority;

			// The image box is created with an empty skin id; its picture is set only by
			// bindPriorityImage.
			_image = factory.CreateImageBox(string.Empty);
			Controls.Add(_image);

			setConstraints();
		}
		
		protected override void OnSkinApplied()
		{
			base.OnSkinApplied();
			bindPriorityImage();
		}
		
		private void bindPriorityImage()
		{
			// Without a style, the image is cleared and the view shrinks to an empty size.
			// Assigning Style alone does not rebind; the image updates only when Priority changes
			// or the skin is applied.
			if (Style == null) 
			{ 
				_image.Image = null;
				Size = Size.Empty;
			}
			else
			{
				switch (_priority)
				{
					case EAlertPriority.Minimum:
						_image.Image = Style.ApMinimumImage;
						break;
					case EAlertPriority.Low:
						_image.Image = Style.ApLowImage;
						break;
					case EAlertPriority.Medium:
						_image.Image = Style.ApMediumImage;
						break;
					case EAlertPriority.High:
						_image.Image = Style.ApHighImage;
						break;
					case EAlertPriority.Maximum:
						_image.Image = Style.ApMaximumImage;
						break;
					default:
						// Any priority value outside the five cases above gets the unspecified
						// image.
						_image.Image = Style.AlertPriorityUnspecifiedImage;
						break;
				}
			}
		}
		
		private void setConstraints()
		{
			_layout.SetConstraint(Edge.HorizontalCenter, _image, 0, Edge.HorizontalCenter, this);
			_layout.SetConstraint(Edge.VerticalCenter, _image, 0, Edge.VerticalCenter, this);
		}
		
		protected override Size GetPreferredSize(Size proposedSize)
		{
			// With no image name the base preferred size applies. Otherwise the size is the image
			// resource's own size, and proposedSize is ignored.
			if(string.IsNullOrEmpty(_image.Image))
			{
				return base.GetPreferredSize(proposedSize);
			}
			return ResourceManager.GetResourceSize(_image.Image);
		}
	}
}
