// Stand-in for the media storage server that MMStorageMonitor (107) talks to (garvito.ru.MMSS.Storage and its Volume
// objects), which can't be had here. It keeps a small volume set in memory: each volume a table of blocks that
// recording contexts write into; Dump writes a volume's table as the XML dump the monitor reads. Only the members the
// monitor calls do work; the rest are not supported.
using System;
using System.Collections.Generic;
using System.Xml;
using garvito.ngp.Application;
using garvito.ru.MMSS;
using garvito.ru.MMSS.Volume_package;

namespace EventTools.Peer
{
    internal sealed class MediaStorage : BaseCorbaService, Storage
    {
        private readonly Volume[] _volumes;

        private MediaStorage(params Volume[] volumes)
        {
            _volumes = volumes;
        }

        /// <summary>Two volumes of 16 blocks; the first holds an index block and an hour of two cameras of one archive.</summary>
        public static MediaStorage CreateSample()
        {
            MediaVolume first = new MediaVolume(@"C:\MMSS\volume0.dat", 16);
            int archive = first.AddContext("Archive 1", "camera 1", "camera 2");
            DateTime begin = new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Utc);
            first.Write("index", 0, 0, begin, begin);
            for (int minutes = 0; minutes < 60; minutes += 20)
            {
                first.Write("data", archive, 3, begin.AddMinutes(minutes), begin.AddMinutes(minutes + 20));
            }
            first.Write("data", archive, 2, begin.AddMinutes(60), begin.AddMinutes(65));
            return new MediaStorage(first, new MediaVolume(@"D:\MMSS\volume1.dat", 16));
        }

        public Volume[] GetVolumes() => _volumes;

        public bool IsFailoverMode => throw new NotSupportedException();
        public string TempVolumeName => throw new NotSupportedException();
        public StorageSource[] GetSources() => throw new NotSupportedException();
        public BackupSource[] GetBackups() => throw new NotSupportedException();
        public ReplicationSource[] GetReplications() => throw new NotSupportedException();
        public void ResetPrerecordings(ContextPrerecording[] list) => throw new NotSupportedException();
        public int[] GetSupportedKeyFrameOnlyCodecs() => throw new NotSupportedException();
        public int PercentageOfDiscardedSamples() => throw new NotSupportedException();
        public RecordingInformation GetRecordingInformation(bool updateCache) => throw new NotSupportedException();
    }

    internal sealed class MediaVolume : BaseCorbaService, Volume
    {
        private sealed class Context
        {
            public int Id;
            public string Name;
            public string[] Sources;
        }

        private sealed class Block
        {
            public string Type = "empty";
            public int Write;
            public int Context;
            public int Sources;
            public DateTime Begin;
            public DateTime End;
        }

        private readonly string _fileName;
        private readonly DateTime _formatTime = DateTime.UtcNow;
        private readonly List<Context> _contexts = new List<Context>();
        private readonly Block[] _blocks;
        private int _writeCounter;

        public MediaVolume(string fileName, int blocks)
        {
            _fileName = fileName;
            _blocks = new Block[blocks];
            for (int i = 0; i < blocks; i++)
            {
                _blocks[i] = new Block();
            }
        }

        public int AddContext(string name, params string[] sources)
        {
            Context context = new Context { Id = _contexts.Count + 1, Name = name, Sources = sources };
            _contexts.Add(context);
            return context.Id;
        }

        /// <summary>Takes the first empty block; sources is a mask of the context's sources, bit n for source n + 1.</summary>
        public void Write(string type, int context, int sources, DateTime begin, DateTime end)
        {
            Block block = Array.Find(_blocks, b => b.Type == "empty");
            block.Type = type;
            block.Write = ++_writeCounter;
            block.Context = context;
            block.Sources = sources;
            block.Begin = begin;
            block.End = end;
        }

        public string FileName => _fileName;

        public void Dump(string sDumpFile)
        {
            using (XmlWriter w = XmlWriter.Create(sDumpFile, new XmlWriterSettings { Indent = true }))
            {
                w.WriteStartElement("dump");
                w.WriteAttributeString("volume", _fileName);
                w.WriteAttributeString("time", XmlConvert.ToString(DateTime.UtcNow, XmlDateTimeSerializationMode.RoundtripKind));
                w.WriteStartElement("info");
                w.WriteAttributeString("nBlockSize", "1048576");
                w.WriteAttributeString("nBlocksCount", _blocks.Length.ToString());
                w.WriteAttributeString("nWriteCounter", _writeCounter.ToString());
                w.WriteAttributeString("tFormatTime", XmlConvert.ToString(_formatTime, XmlDateTimeSerializationMode.RoundtripKind));
                w.WriteEndElement();
                w.WriteStartElement("contexts");
                foreach (Context c in _contexts)
                {
                    w.WriteStartElement("context");
                    w.WriteAttributeString("id", c.Id.ToString());
                    w.WriteAttributeString("uuid", "context-" + c.Id);
                    w.WriteAttributeString("name", c.Name);
                    foreach (string source in c.Sources)
                    {
                        w.WriteStartElement("source");
                        w.WriteAttributeString("uuid", source.GetHashCode().ToString("x8"));
                        w.WriteAttributeString("name", source);
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteStartElement("blocks");
                for (int i = 0; i < _blocks.Length; i++)
                {
                    Block b = _blocks[i];
                    w.WriteStartElement("block");
                    w.WriteAttributeString("id", i.ToString());
                    w.WriteAttributeString("type", b.Type);
                    w.WriteAttributeString("write", b.Write.ToString());
                    w.WriteAttributeString("begin", XmlConvert.ToString(b.Begin, XmlDateTimeSerializationMode.RoundtripKind));
                    w.WriteAttributeString("end", XmlConvert.ToString(b.End, XmlDateTimeSerializationMode.RoundtripKind));
                    w.WriteAttributeString("context", b.Context.ToString());
                    w.WriteAttributeString("sources", b.Sources.ToString());
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
            }
        }

        public int Handle => throw new NotSupportedException();
        public void Reopen() => throw new NotSupportedException();
        public void Mount() => throw new NotSupportedException();
        public void Unmount() => throw new NotSupportedException();
        public void Format(short nBlockSize, bool bWipe) => throw new NotSupportedException();
        public void Resize(long newSize) => throw new NotSupportedException();
        public EVolumeState GetState(out VolumeStatistics stats) => throw new NotSupportedException();
        public void DumpMeta(string sDumpFile) => throw new NotSupportedException();
        public void DumpFullness(string sDumpFile) => throw new NotSupportedException();
    }
}
