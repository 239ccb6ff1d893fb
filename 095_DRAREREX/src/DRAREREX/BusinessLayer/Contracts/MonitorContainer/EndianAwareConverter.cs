/*
 * Reads 32-bit integers from a byte array in a stated byte order. When that order matches the
 * machine's, BitConverter reads at the offset directly. On a little-endian machine reading
 * big-endian data, the four bytes at the offset are copied, reversed, and read from index 0.
 */
using System;
using System.Linq;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
	/// <summary>
	/// Reads values from a byte array and makes endianness conversion if necessary
	/// </summary>
	internal static class EndianAwareConverter
	{
		public static uint ToUInt32(byte[] data, int offset, bool isLittleEndian)
		{
			return BitConverter.IsLittleEndian == isLittleEndian
				? BitConverter.ToUInt32(data, offset)
				: BitConverter.ToUInt32(BitConverter.IsLittleEndian
					? data.Skip(offset).Take(4).Reverse().ToArray()
					: data, 0);
		}
		public static int ToInt32(byte[] data, int offset, bool isLittleEndian)
		{
			return BitConverter.IsLittleEndian == isLittleEndian
				? BitConverter.ToInt32(data, offset)
				: BitConverter.ToInt32(BitConverter.IsLittleEndian
					? data.Skip(offset).Take(4).Reverse().ToArray()
					: data, 0);
		}
	}
}
