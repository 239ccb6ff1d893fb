/*
 * Generates the mock faces: 3000 faces, each holding a user profile, a camera protocol entry and a
 * small generated JPEG photo, with a shared category on every fourth face. The protocol camera
 * strings repeat over ten values, so the service side finds ten distinct cameras.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Drarerex.FaceService.Contract;
using Drarerex.FaceService.Contract.FaceMetadata;


namespace Drarerex.FaceService.Mock
{
	public static class MockFacesList
	{
		/// <summary>
		/// Draws a 100×100 JPEG. Byte 0 of the Guid, in hex without leading zeros, is the text;
		/// bytes 1–3 give the background colour and bytes 4–6 the text colour. For example a first
		/// byte of 0x0A draws "A".
		/// </summary>
		private static byte[] getImageById (Guid uid)
		{
			var bytes = uid.ToByteArray ();
			var text = bytes [0].ToString ("X");

			var colorBack = Color.FromArgb (bytes [1], bytes [2], bytes [3]);
			var colorText = Color.FromArgb (bytes [4], bytes [5], bytes [6]);
			var bitmap = new Bitmap (100, 100);
			var gfx = Graphics.FromImage (bitmap);
			gfx.CompositingQuality = CompositingQuality.HighQuality;
			gfx.SmoothingMode = SmoothingMode.HighQuality;
			gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
			gfx.Clear (colorBack);
			var stringFormat = new StringFormat ();
			stringFormat.Alignment = StringAlignment.Center;
			stringFormat.LineAlignment = StringAlignment.Center;
			var brush = new SolidBrush (colorText);
			var font = new Font ("Arial", 40);
			gfx.DrawString (text, font, brush, new RectangleF (0, 0, 100, 100), stringFormat);
			var ms = new MemoryStream ();
			bitmap.Save (ms, ImageFormat.Jpeg);
			return ms.ToArray ();
		}

		public static List<Face> generateFaces ()
		{
			var start = new DateTime (1970, 1, 1);
			var faces = new List<Face> ();
			// 3000, идентифицировано процентов 25 некоторые
			for (var i = 0; i < 3000; i++) {
				var metadata = new List<Metadata> {
                    new UserProfile
                    {
                        Uid = Guid.NewGuid(), 
                        FirstName = "Иван", 
                        LastName = i.ToString()
                    },
                    new Protocol
                    {
                        Uid = Guid.NewGuid(),
                        Time = start.AddHours(i*10),
                        Camera = string.Format("AAAAAAAA-BBBB-CCCC-DDEF-{0:000000000000}", i % 10)
                    },
                    new FacePhoto
                    {
                        Uid = Guid.NewGuid(), 
                        Image = getImageById(Guid.NewGuid())
                    }
                };

				// i = 0, 4, 8 and so on give 750 faces, all holding the same Category object.
				if (i % 4 == 0)
					metadata.Add (_warningCategory);

				faces.Add (new Face {
					Uid = Guid.NewGuid (),
					Metadata = metadata.ToArray ()
				});
			}
			return faces;
		}

		private static Category _warningCategory = new Category
		{
			Uid = new Guid ("1e1f42f8-3951-4d5b-958b-3cd18dbac6dc")
		};
	}
}
