/*
 * Holds a camera's Guid together with its map image and address text.
 */
namespace DRAREREX.Intellect.Auto.Models
{
    using System;
    using System.Drawing;

	public class CameraInfo
    {
        public Guid CameraId { get; set; }
        public Image Map { get; set; }
        public string Address { get; set; }
    }
}
