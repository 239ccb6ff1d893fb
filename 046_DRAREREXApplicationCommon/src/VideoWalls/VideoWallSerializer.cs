/*
 * Turns video wall commands and desktop layouts into byte arrays and back, using SerializeHelper's
 * binary format. Each command is prefixed with a two-byte header, a version byte and a command
 * type byte. A receiver can read the type with GetCommandAction before calling DeserializeCommand.
 * Desktop layouts have no header. Deserialization failures are logged and returned as null.
 */
using System;
using System.IO;

using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.Common.VideoWalls
{
    public static class VideoWallSerializer
    {
        /// <summary>
        /// In the header, byte 0 is the version and byte 1 the command type, and the payload starts
        /// at byte 2.
        /// </summary>
        private const int COMMAND_METADATA_LENGTH = 2;

        private const int COMMAND_TYPE_INDEX = 1;

        private const int VERSION_INDEX = 0;

        public static VideoWallCommandType GetCommandAction(byte[] data)
        {
            // Arrays too short to hold the header give None. Otherwise the type byte is cast
            // without checking that it names a defined member.
            if (data == null || data.Length < COMMAND_METADATA_LENGTH)
            {
                return VideoWallCommandType.None;
            }

            return (VideoWallCommandType)data[COMMAND_TYPE_INDEX];
        }

        public static byte[] SerializeCommand<T>(VideoWallCommandType commandType, T command)
            where T : class
        {
            byte[] actionData = serialize(command, COMMAND_METADATA_LENGTH);

            actionData[VERSION_INDEX] = 0;
            actionData[COMMAND_TYPE_INDEX] = (byte)commandType;

            return actionData;
        }

        public static byte[] SerializeDesktopLayout(IDesktopLayout desktopLayout)
        {
            return serialize(desktopLayout, 0);
        }

        public static IDesktopLayout DeserializeDesktopLayout(byte[] data)
        {
            return deserialize<IDesktopLayout>(data, 0, data.Length);
        }

        public static T DeserializeCommand<T>(byte[] data)
            where T : class
        {
            // This skips the header, so a 52-byte message gives a 50-byte stream starting at
            // offset 2.
            return deserialize<T>(data, COMMAND_METADATA_LENGTH, data.Length - COMMAND_METADATA_LENGTH);
        }

        private static byte[] serialize<T>(T obj, int startAdditionalBytesCount)
        {
            using (var serializeStream = SerializeHelper.SerializeObject(obj, SerializationFormat.Binary))
            {
                if (serializeStream.Length == 0)
                {
                    return null;
                }

                // The array is sized for the reserved prefix plus the payload. Read fills it from
                // offset startAdditionalBytesCount and leaves the prefix as zeros for the caller
                // to set.
                var serializedBytesWithMetadata = new byte[startAdditionalBytesCount + serializeStream.Length];
                serializeStream.Read(serializedBytesWithMetadata, startAdditionalBytesCount, (int)serializeStream.Length);
                return serializedBytesWithMetadata;
            }
        }

        private static T deserialize<T>(byte[] data, int startIndex, int count)
            where T : class
        {
            try
            {
                // A MemoryStream over a slice of data reads without copying the array. A bad range
                // throws inside the try and ends in the same logged null return.
                using (var deserializeStream = new MemoryStream(data, startIndex, count))
                {
                    return SerializeHelper.DeserializeObject<T>(deserializeStream, SerializationFormat.Binary);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, nameof(deserialize));
                return null;
            }
        }

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext(nameof(VideoWallSerializer));
    }
}
