/*
 * Stores the export watermark's file path, opacity, four border values and image bytes, and
 * serializes them under fixed keys. When serializing, the file at the path is read and re-encoded
 * as PNG bytes, so the picture itself travels with the settings. When deserializing, any stored
 * bytes are written to a new temporary PNG file, and the path is pointed there. Bottom and right
 * borders default to 100; the other borders and the opacity default to 0.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
    [Serializable]
    public class WatermarkSettings : SerializableObject, IWatermarkSettings
    {
        #region - Implementation of IWatermarkSettings -

        public string ExportWatermarkPath { get; set; }

        public int ExportWatermarkOpacity { get; set; }

        public int ExportWatermarkBorderBottom { get; set; }

        public int ExportWatermarkBorderLeft { get; set; }

        public int ExportWatermarkBorderRight { get; set; }

        public int ExportWatermarkBorderTop { get; set; }

        public byte[] ExportWatermarkImage { get; set; }

        #endregion
        #region - Serialization -

        /// <summary>
        /// Версия сериализации для данного класса. 
        /// </summary>
        private const Int32 SERIALIZATION_VERSION = 1;
        /// <summary>
        /// These are the keys each value is stored under; renaming one means values saved under the
        /// old key are no longer found by that name.
        /// </summary>
        private const string EXPORT_WATERMARK_PATH = "export_watermark_path";
        private const string EXPORT_WATERMARK_IMAGE = "export_watermark_image";
        private const string EXPORT_WATERMARK_OPACITY = "export_watermark_opacity";
        private const string EXPORT_WATERMARK_BORDER_BOTTOM = "export_watermark_borderbottom";
        private const string EXPORT_WATERMARK_BORDER_LEFT = "export_watermark_borderleft";
        private const string EXPORT_WATERMARK_BORDER_RIGHT = "export_watermark_borderright";
        private const string EXPORT_WATERMARK_BORDER_TOP = "export_watermark_bordertop";
        

        /// <summary>
        /// Конструктор. 
        /// </summary>
        public WatermarkSettings():base()
        {
            // Only bottom and right start at 100; the other borders stay at 0.
            ExportWatermarkBorderBottom = 100;
            ExportWatermarkBorderRight = 100;
        }

        /// <summary>
        /// Конструктор, предназначенный для десериализации. 
        /// </summary>
        protected WatermarkSettings(SerializationInfo info, StreamingContext context) : base(info, context, VersionCheck.Exact)
        {
            ExportWatermarkPath = info.TryGetValue<string>(EXPORT_WATERMARK_PATH);
            ExportWatermarkOpacity = info.TryGetValue<int>(EXPORT_WATERMARK_OPACITY);
            // The 100 passed for bottom and right mirrors the parameterless constructor's defaults
            // for these two borders.
            ExportWatermarkBorderBottom = info.TryGetValue<int>(EXPORT_WATERMARK_BORDER_BOTTOM, 100);
            ExportWatermarkBorderLeft = info.TryGetValue<int>(EXPORT_WATERMARK_BORDER_LEFT);
            ExportWatermarkBorderRight = info.TryGetValue<int>(EXPORT_WATERMARK_BORDER_RIGHT, 100);
            ExportWatermarkBorderTop = info.TryGetValue<int>(EXPORT_WATERMARK_BORDER_TOP);
            ExportWatermarkImage = info.TryGetValue<byte[]>(EXPORT_WATERMARK_IMAGE);


            // When bytes were stored, the saved path is discarded. The bytes are decoded and
            // written as PNG to a fresh temporary file, so the watermark exists locally even if
            // the original file does not.
            if (ExportWatermarkImage != null)
            {
                // GetTempFileName creates an empty .tmp file. Replacing ".tmp" in the returned
                // path gives the .png name the image is saved under; for example, tmpA1.tmp
                // becomes tmpA1.png.
                ExportWatermarkPath = Path.GetTempFileName().Replace(".tmp", ".png");
                using (var image = new Bitmap(new MemoryStream(ExportWatermarkImage)))
                    image.Save(ExportWatermarkPath, System.Drawing.Imaging.ImageFormat.Png);
            }

        }

        /// <summary>
        /// Позволяет получить теущую версию сериализации. Необходимо реализовывать данный метод в каждом производном классе.
        /// </summary>
        /// <returns>Версия сериализации для данного класса. </returns>
        protected override Int32 GetSerializationVersion()
        {
            return SERIALIZATION_VERSION;
        }

        /// <summary>
        /// Вызывается во время сериализации. 
        /// </summary>
        /// <param name="info">Параметры сериализации. </param>
        /// <param name="context">Контекст потока сериализации. </param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(EXPORT_WATERMARK_PATH, ExportWatermarkPath);
            info.AddValue(EXPORT_WATERMARK_OPACITY, ExportWatermarkOpacity);
            info.AddValue(EXPORT_WATERMARK_BORDER_BOTTOM, ExportWatermarkBorderBottom);
            info.AddValue(EXPORT_WATERMARK_BORDER_LEFT, ExportWatermarkBorderLeft);
            info.AddValue(EXPORT_WATERMARK_BORDER_RIGHT, ExportWatermarkBorderRight);
            info.AddValue(EXPORT_WATERMARK_BORDER_TOP, ExportWatermarkBorderTop);

            // The file is read from the path at every serialization, so the stored bytes reflect
            // the current file, and the property is overwritten with them as well.
            try
            {
                using (var image = new Bitmap(ExportWatermarkPath))
                using (var mem = new MemoryStream())
                {
                    image.Save(mem, System.Drawing.Imaging.ImageFormat.Png);
                    ExportWatermarkImage = mem.ToArray();
                }
            }
            catch (Exception)
            {
                // If the file is missing or is not an image, null is stored, and a later load then
                // keeps the stored path instead of creating a temporary file.
                ExportWatermarkImage = null;
            }

            info.AddValue(EXPORT_WATERMARK_IMAGE, ExportWatermarkImage);

        }
        #endregion
    }
}
