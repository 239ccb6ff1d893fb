/*
 * Reads the first 4096 bytes of a raw volume to estimate its block layout from the header. A
 * blockSize of 0 means the volume is too small, could not be read, or is a child block. A
 * blockSize equal to the whole volume means the video file-system signature or block size was not
 * usable. Otherwise it fills the version, format time and block counts.
 */
using System;
using garvito.ru.MMSS.Volume_package;
using System.IO;
using garvito.ngp.Common;

namespace MMSTORAGE_CONFIGURATOR
{
	public static class StorageUtils
	{
		const uint VFS_VERSION = 5u;
		const uint nVideoFileSystemVersion = 0xFFFF0005;

		public static VolumeStatistics EstimateVolumeStatistics(Stream rvolume)
		{
			VolumeStatistics vs;
			vs = new VolumeStatistics();

			var volume_size = rvolume.Length;
			vs.blockSize = 0;
			if (volume_size < 1024*1024)
			{
				return vs;
			}

			var buffer = new byte[4096];
			if (rvolume.Read(buffer, 0, buffer.Length) != buffer.Length)
			{
				return vs;
			}

			// The caller's stream is disposed here once a full header is read, so it must not be
			// used afterwards.
			rvolume.Dispose();
			// Preset so that a signature mismatch reports the whole volume as one block.
			vs.blockSize = volume_size;

			var ms = new MemoryStream(buffer);
			using (BinaryReader reader = new BinaryReader(ms))
			{
				if (reader.ReadUInt32() != nVideoFileSystemVersion)
				{
					return vs;
				}

				vs.nVersion = (int)VFS_VERSION;
				var nodes_size = reader.ReadUInt32();
				vs.blockSize = (int)reader.ReadUInt32();
				// The block size must be a nonzero whole number of MiB that fits in the volume, or
				// the whole volume counts as one block.
				if (vs.blockSize == 0 || vs.blockSize % (1024 * 1024) != 0 || vs.blockSize > volume_size)
				{
					vs.blockSize = volume_size;
					return vs;
				}

				reader.ReadUInt32();
				reader.ReadUInt32();
				var attachedCopyTag = reader.ReadUInt16();
				// With tag 0x100 the progress flag is set, and the format time is taken as now
				// instead of from the header.
				if (attachedCopyTag == 0x100)
				{
					vs.nProgress = 1;
				}
				else if (attachedCopyTag == 0xFFF1)
				{
					// block is child block
					vs.blockSize = 0;
					return vs;
				}

				reader.ReadUInt16();
				var set_id = reader.ReadUInt64();
				reader.ReadUInt32();
				reader.ReadUInt32();
				var ret_part_id = reader.ReadUInt64();
				var blockDuration = reader.ReadUInt32();
				var startTime = reader.ReadUInt32();

				// The header start time is read as seconds after 1970-01-01.
				vs.ptFormatTime = Utils.ToPosixString((vs.nProgress == 0)
				                                        ? new DateTime(1970, 1, 1) + TimeSpan.FromSeconds(startTime)
				                                        : DateTime.Now.ToUniversalTime());

				// A 10 GiB volume with 256 MiB blocks gives 40 blocks and a user size of 256 MiB
				// minus 8192 bytes. It gives (262144-8)*1024/32 = 8388352 as the maximum block
				// count.
				vs.blocksCount = (int)(volume_size/vs.blockSize);
				vs.blockUserSize = vs.blockSize - 8*1024;
				vs.maxBlocksCount = (int)((vs.blockSize/1024-8)*1024/32);
			}
			return vs;
		}
	}
}
