/*
 * Decodes mask_object records into MaskObject entries, either from a fixed-layout byte buffer or
 * from a protobuf batch. Load clears the store on every call, so only the masks of the current
 * frame remain. Raw-buffer masks all go under the single key -1, so a later one in the same frame
 * replaces an earlier one; protobuf masks are keyed by their type's numeric value. Bad sizes or
 * buffers are logged and skipped rather than thrown.
 */
using System;
using System.Collections.Generic;
using Norvivio.Detectorpack.Masks;
using Google.Protobuf;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.Collections
{
    public class MaskCollector : AppDataCollector<MaskObject>
    {
        private const string MASK_OBJECT = "mask_object";
        /// <summary>
        /// This is the shared key for every raw-buffer mask, so each new one overwrites the
        /// previous one.
        /// </summary>
        private const int MASK_OBJECT_ID = -1;
        private const int BITS_IN_BYTE = 8;
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<MaskCollector>();

        /// <summary>
        /// Unlike the base Load, this clears on every frame, not only on key frames.
        /// </summary>
        public override void Load(IAppDataReader reader)
        {
            Data.Clear();
            reader.FrameObjects.ForEach(Deserializer);
        }

        protected override void Deserializer(AppDataObject obj)
        {
            if (obj.ClassName != MASK_OBJECT)
                return;

            var maskObject = new MaskObject();

            if (obj.Values.TryGetValue("mask_type", out var maskTypeVal))
            {
                int maskTypeInt = Convert.ToInt32(maskTypeVal);
                // Numeric codes that are not defined in the enum map to VmdaMaskType.Unknown
                // rather than an undefined enum value.
                maskObject.Type = Enum.IsDefined(typeof(VmdaMaskType), maskTypeInt)
                    ? (VmdaMaskType)maskTypeInt
                    : VmdaMaskType.Unknown;
            }

            if (obj.Values.TryGetValue("width", out var widthVal))
                maskObject.Width = Convert.ToInt32(widthVal);

            if (obj.Values.TryGetValue("height", out var heightVal))
                maskObject.Height = Convert.ToInt32(heightVal);

            // A missing "buf" leaves Mask null, which the length check below rejects.
            if (obj.Values.TryGetValue("buf", out var bufVal))
                maskObject.Mask = (byte[])bufVal;

            // Only PrivateMask reads a timestamp; other types keep the default value.
            if (maskObject.Type == VmdaMaskType.PrivateMask && obj.Values.TryGetValue("timestamp", out var tsVal))
                maskObject.Timestamp = ((ulong)tsVal).FromTimestampQword();

            // Protobuf masks carry their own sizes inside the batch, so the width, height and
            // length checks below don't apply, and nothing is stored under MASK_OBJECT_ID.
            if (maskObject.Type == VmdaMaskType.ProtobufMask)
            {
                unpackProtobufBatch(maskObject.Mask);
                return;
            }

            var bufferFormat = maskObject.Type.GetBufferFormat();

            // GetBufferFormat gives the units per pixel (Item1) and the number of trailing
            // parameter bytes (Item2), and the long arithmetic keeps width*height from overflowing
            // int. Example: a 10x5 mask with 1 unit per pixel and 2 trailing bytes needs exactly
            // 52 bytes.
            long expectedUnitsCount = (long)maskObject.Width * maskObject.Height * bufferFormat.Item1;
            long expectedBuffTotalLen = expectedUnitsCount + bufferFormat.Item2;
            // The length must match exactly. Any mismatch, negative size or missing buffer drops
            // this record, and entries already stored in this frame are kept.
            if (maskObject.Width < 0 || maskObject.Height < 0 || maskObject.Mask == null || maskObject.Mask.Length != expectedBuffTotalLen)
            {
                Log.Error(
                    $"Wrong mask buffer: maskObject.Type={maskObject.Type}, maskObject.Mask.Length={maskObject.Mask?.Length}, expectedBuffTotalLen={expectedBuffTotalLen}");
                return;
            }

            // The parameter fields follow the pixel units, so each case below reads from offset
            // unitsCount onward.
            int unitsCount = (int)expectedUnitsCount;
            var values = new Dictionary<string, object>();
            // Types without a case here get an empty Data dictionary.
            switch (maskObject.Type)
            {
                case VmdaMaskType.MotionMask:
                    values.Add("MIN", maskObject.Mask[unitsCount]);
                    values.Add("CUR", maskObject.Mask[unitsCount + 1]);
                    break;

                case VmdaMaskType.SmokeMask:
                    values.Add("ThOn", maskObject.Mask[unitsCount]);
                    values.Add("ThOff", maskObject.Mask[unitsCount + 1]);
                    values.Add("Prob", maskObject.Mask[unitsCount + 2]);
                    break;

                case VmdaMaskType.QueueMask:
                    // Multi-byte fields are read through EndianAwareConverter, always with the
                    // same true flag, at consecutive 4-byte offsets.
                    values.Add("QueueMin", EndianAwareConverter.ToUInt32(maskObject.Mask, unitsCount, true));
                    values.Add("QueueMax", EndianAwareConverter.ToUInt32(maskObject.Mask, unitsCount + 4, true));
                    break;

                case VmdaMaskType.WaterLevelMask:
                    // Levels are stored as integer thousandths; for example, a raw 2500 becomes
                    // 2.5.
                    values.Add("WarningThresholdLevel",
                        EndianAwareConverter.ToInt32(maskObject.Mask, unitsCount, true) * 1.0 / 1000.0);
                    values.Add("AlertThresholdLevel",
                        EndianAwareConverter.ToInt32(maskObject.Mask, unitsCount + 4, true) * 1.0 / 1000.0);
                    values.Add("CurrentLevel",
                        EndianAwareConverter.ToInt32(maskObject.Mask, unitsCount + 8, true) * 1.0 / 1000.0);
                    break;

                case VmdaMaskType.ObjectCountMask:
                    values.Add("ObjectCount", EndianAwareConverter.ToUInt32(maskObject.Mask, unitsCount, true));
                    break;

                case VmdaMaskType.ColorV2Mask:
                    values.Add("IsGrid", maskObject.Mask[unitsCount]);
                    values.Add("IsCustomAlpha", maskObject.Mask[unitsCount + 1]);
                    values.Add("CustomAlpha", maskObject.Mask[unitsCount + 2]);
                    break;

                case VmdaMaskType.PeopleCounterMask:
                    // One flag byte is followed by four 4-byte counters, which gives offsets +1,
                    // +5, +9 and +13.
                    values.Add("enablePeopleIndoorCount", maskObject.Mask[unitsCount]);
                    values.Add("thresholdPeopleIndoor",
                        EndianAwareConverter.ToUInt32(maskObject.Mask, unitsCount + 1, true));
                    values.Add("peopleNumOut", EndianAwareConverter.ToUInt32(maskObject.Mask, unitsCount + 5, true));
                    values.Add("peopleNumIn", EndianAwareConverter.ToUInt32(maskObject.Mask, unitsCount + 9, true));
                    values.Add("peopleNumIndoor",
                        EndianAwareConverter.ToUInt32(maskObject.Mask, unitsCount + 13, true));
                    break;
            }

            maskObject.Data = values;
            Data[MASK_OBJECT_ID] = maskObject;
        }

        private void unpackProtobufBatch(byte[] buffer)
        {
            if (buffer == null || buffer.Length == 0)
            {
                Log.Error("Empty protobuf mask buffer");
                return;
            }

            MasksBatch batch;
            try
            {
                // A parse failure is logged and the whole batch is dropped, so nothing from it is
                // stored.
                batch = MasksBatch.Parser.ParseFrom(buffer);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to parse protobuf mask batch");
                return;
            }

            foreach (var variant in batch.Masks)
            {
                // Entries are keyed by mask type, so if a batch has two variants of the same type,
                // only the last one is kept.
                if (tryConvert(variant, out var maskObject))
                    Data[(int)maskObject.Type] = maskObject;
            }
        }

        private bool tryConvert(MaskVariant variant, out MaskObject maskObject)
        {
            switch (variant.VariantCase)
            {
                case MaskVariant.VariantOneofCase.ObjectCount:
                    maskObject = convertObjectCount(variant.ObjectCount);
                    return true;

                case MaskVariant.VariantOneofCase.Binary:
                    return tryConvertBinary(variant.Binary, out maskObject);

                case MaskVariant.VariantOneofCase.Color:
                    return tryConvertColor(variant.Color, out maskObject);

                // Other variant kinds are logged and skipped.
                default:
                    Log.Warn($"Unsupported protobuf mask variant: {variant.VariantCase}");
                    maskObject = default;
                    return false;
            }
        }

        /// <summary>
        /// Only the count is set, cast to uint; no size or buffer is filled in.
        /// </summary>
        private static MaskObject convertObjectCount(MaskVariant.Types.ObjectCountMask objectCount)
        {
            return new MaskObject
            {
                Type = VmdaMaskType.ObjectCountMask,
                Data = new Dictionary<string, object>
                {
                    { "ObjectCount", (uint)objectCount.Value },
                },
            };
        }

        private bool tryConvertBinary(MaskVariant.Types.BinaryMask binary, out MaskObject maskObject)
        {
            maskObject = default;
            if (!tryGetMaskSize(binary.Width, binary.Height, out int width, out int height))
            {
                Log.Warn($"Invalid protobuf binary mask size: width={binary.Width}, height={binary.Height}");
                return false;
            }

            // A missing bit array is treated as empty, which then fails the coverage check.
            ByteString packedBits = binary.Bits?.Array ?? ByteString.Empty;
            // There must be at least one bit per pixel; for example, 10x10 needs 100 bits, so at
            // least 13 bytes.
            if ((long)packedBits.Length * BITS_IN_BYTE < (long)width * height)
            {
                Log.Warn($"Protobuf binary mask bits do not cover mask size: width={width}, height={height}, bytes={packedBits.Length}");
                return false;
            }

            maskObject = new MaskObject
            {
                Type = VmdaMaskType.BinaryMask,
                Width = width,
                Height = height,
                Mask = unpackBitArray(packedBits, width, height),
                Data = new Dictionary<string, object>(),
            };
            return true;
        }

        private bool tryConvertColor(MaskVariant.Types.ColorMask color, out MaskObject maskObject)
        {
            maskObject = default;
            if (!tryGetMaskSize(color.Width, color.Height, out int width, out int height))
            {
                Log.Warn($"Invalid protobuf color mask size: width={color.Width}, height={color.Height}");
                return false;
            }

            // A missing Rgb array gives an empty Mask, and CustomAlpha is 0 unless HasAlpha is
            // set.
            maskObject = new MaskObject
            {
                Type = VmdaMaskType.ColorV2Mask,
                Width = width,
                Height = height,
                Mask = color.Rgb?.Array.ToByteArray() ?? Array.Empty<byte>(),
                Data = new Dictionary<string, object>
                {
                    { "IsGrid", (byte)(color.IsGrid ? 1 : 0) },
                    { "IsCustomAlpha", (byte)(color.HasAlpha ? 1 : 0) },
                    { "CustomAlpha", color.HasAlpha ? (byte)color.Alpha : (byte)0 },
                },
            };
            return true;
        }

        /// <summary>
        /// Rejects zero sizes and sizes whose product would overflow int. Each side is checked
        /// against int.MaxValue first, so the ulong product cannot wrap before the second check.
        /// For example, 70000x70000 passes the first test but fails the product test.
        /// </summary>
        private static bool tryGetMaskSize(ulong rawWidth, ulong rawHeight, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (rawWidth == 0 || rawHeight == 0 || rawWidth > int.MaxValue || rawHeight > int.MaxValue)
                return false;

            if (rawWidth * rawHeight > int.MaxValue)
                return false;

            width = (int)rawWidth;
            height = (int)rawHeight;
            return true;
        }

        /// <summary>
        /// Expands packed bits into one byte (0 or 1) per pixel, least significant bit first: pixel
        /// i is bit i % 8 of byte i / 8, so byte 0x05 turns on pixels 0 and 2. Callers check that
        /// the bits cover every pixel, and the break only guards against a short array.
        /// </summary>
        private static byte[] unpackBitArray(ByteString bits, int width, int height)
        {
            int pixelCount = width * height;
            var raw = new byte[pixelCount];
            var packed = bits.ToByteArray();
            for (int i = 0; i < pixelCount; ++i)
            {
                int byteIndex = i / BITS_IN_BYTE;
                if (byteIndex >= packed.Length)
                    break;
                int bitIndex = i % BITS_IN_BYTE;
                raw[i] = (packed[byteIndex] & (1 << bitIndex)) != 0
                    ? (byte)1
                    : (byte)0;
            }

            return raw;
        }
    }
}
