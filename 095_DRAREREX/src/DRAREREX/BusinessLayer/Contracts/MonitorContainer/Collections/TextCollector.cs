/*
 * Builds the current TextObject from a native buffer that holds a serialized TextRenderingInfo
 * protobuf message. Update copies the bytes into a reusable 65535-byte buffer, parses them, and
 * replaces Object with a common format plus one text block per fragment. Fonts are resolved
 * against the installed families, with a platform default as fallback. They are cached per
 * collector, so the same name, size and style return the same Font instance. Colors arrive as
 * floats in 0..1 and are scaled to 0..255.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Norvivio.Bl.Media;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;
using Google.Protobuf;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.Collections
{
    public class TextCollector : ISimpleDataCollector<TextObject>
    {
        public const string DEFAULT_UNIX_FONT_NAME = "Liberation Mono";
        public const string DEFAULT_WINDOWS_FONT_NAME = "Courier New";

        /// <summary>
        /// The buffer is reused by every Update. A len larger than the buffer makes the copy throw,
        /// and deserializeData reports that as a deserialization error.
        /// </summary>
        private readonly byte[] _buffer = new byte[65535];
        private readonly List<Font> _fonts = new List<Font>();

        private TextObject _object;
        public TextObject Object => _object;

        public void Update(IntPtr buf, int len)
        {
            var format = deserializeData(buf, len);

            // Object is replaced as a whole rather than modified, so the previous TextObject
            // instance is not changed here.
            _object = new TextObject
            {
                CommonFormat = getCommonFormat(format.OsdSettings),
                Fragments = getFragments(format.Fragments),
            };
        }

        private TextRenderingInfo deserializeData(IntPtr buffer, int length)
        {
            var format = new TextRenderingInfo();
            try
            {
                System.Runtime.InteropServices.Marshal.Copy(buffer, _buffer, 0, length);
                // MergeFrom runs on a fresh message each time, so no fields carry over from
                // earlier calls.
                format.MergeFrom(_buffer, 0, length);
                return format;
            }
            catch (Exception ex)
            {
                // The error is rethrown as a plain Exception carrying only the message text; the
                // original exception is not attached.
                throw new Exception("Text object deserialization error: " + ex.Message);
            }
        }

        private TextFormat getCommonFormat(Norvivio.Bl.Primitive.OSDSettings format)
        {
            // A missing Font gives a null Font and a default, empty Color.
            var commonFormat = new TextFormat
            {
                Position = new RectangleF((float)format.Position.X, (float)format.Position.Y, (float)format.Position.W, (float)format.Position.H),
                Opacity = format.Opacity,
                Color = format.Font == null ? new Color() : getColor(format.Font.Color),
                Font = GetFont(format.Font),
                KeyWords = new List<KeyWord>(),
            };

            if (format.KeyWords != null)
                foreach (var key in format.KeyWords.KeyWords_)
                {
                    commonFormat.KeyWords.Add(new KeyWord
                    {
                        Text = key.Text,
                        IsCaseSensitive = key.IsCaseSensitive,
                        IsForFullString = key.IsForFullString,
                        Color = getColor(key.Color),
                        ColorBackgroundEnabled = key.ColorBackgroundEnabled,
                        ColorBackground = getColor(key.ColorBackground)
                    });
                }

            return commonFormat;
        }

        private IEnumerable<TextBlock> getFragments(
            Google.Protobuf.Collections.RepeatedField<TextRenderingInfo.Types.TextDataDetail> fragments)
        {
            var blocks = new List<TextBlock>();

            foreach (var fragment in fragments)
            {
                blocks.Add(new TextBlock
                {
                    Timestamp = fragment.Timestamp.FromTimestampQword(),
                    Text = fragment.Text,
                    Font = GetFont(fragment.Font),
                    Color = fragment.Font == null ? new Color() : getColor(fragment.Font.Color)
                });
            }

            return blocks;
        }

        private Font GetFont(Norvivio.Bl.Primitive.Font font)
        {
            return font == null ? null : getFont(font.Name, font.Size, (FontStyle)font.Style);
        }

        private Font getFont(string name, float size, FontStyle style)
        {
            // Falls back to the platform default when the name is blank or not installed; if even
            // that family is missing, the first installed family is used.
            if (string.IsNullOrWhiteSpace(name) || FontFamily.Families.Any(x => x.Name == name) == false)
                name = PortabilityUtils.IsRunUnderUnix ? DEFAULT_UNIX_FONT_NAME : DEFAULT_WINDOWS_FONT_NAME;

            var fontFamily = FontFamily.Families.FirstOrDefault(x => x.Name == name)
                             ??
                             FontFamily.Families.First(); //если указанное семейство шрифтов не найдено выбираем первое

            // The cache lookup matches the family name actually chosen, so a requested name that
            // is not installed shares the fallback's cached font.
            var font = _fonts.FirstOrDefault(f => f.Name == fontFamily.Name &&
                                                  f.Size == size &&
                                                  f.Style == style);
            if (font == null)
            {
                font = new Font(fontFamily, size, style);
                _fonts.Add(font);
            }

            return font;
        }

        private Color getColor(Norvivio.Bl.Primitive.Color color)
        {
            // A missing alpha counts as 1, which means fully opaque (255).
            return Color.FromArgb(unpackColorGradation(color.Alpha.GetValueOrDefault(1)),
                unpackColorGradation(color.Red),
                unpackColorGradation(color.Green),
                unpackColorGradation(color.Blue));
        }

        private int unpackColorGradation(float value)
        {
            // Example: 0.5 * 255 = 127.5, which Convert.ToInt32 rounds to the even value 128.
            return Convert.ToInt32(value * 255).FitToInterval(0, 255);
        }
    }
}
