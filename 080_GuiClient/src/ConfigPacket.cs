/*
 * Builds and converts configuration packets. Empty gives a packet in which every field holds an
 * empty, non-null value. ToMain reads an iterator's whole content in one GetContent call, while
 * ToBlobIterator serves an in-memory main part through the nested remotable iterator.
 */
using System;
using garvito.ru.InfraServer._New;
using omg.org.CosNaming;
using BlobIterator = garvito.ru.InfraServer.BlobIterator;


namespace GuiClient
{
    public class ConfigPacket
    {
        public static SConfigPacket Empty()
        {
            // Mask 0 sets no MABIT bit, so no part is flagged as carrying data.
            return new SConfigPacket
                   {
                       Main = EmptyMain(),
                       Mask = 0,
                       Meta = EmptyMeta(),
                       Offers = new SOffer[] {},
                       MetaOffers = new SOffer[] {},
                       Version = new SPacketVersion("")
                   };
        }

        private static SMetaConfig EmptyMeta()
        {
            return new SMetaConfig
                   {
                       Dependencies = new NameComponent[][] {},
                       FriendlyName = new SFriendlyName("", ""),
                       LauncherId = "",
                       LogInheritance = 0,
                       LogStreams = new SLogStream[]{},
                       StartupType = EStartupType.START_MANUAL,
                       LicensedFeatures = new SLicensedFeature[]{},
                       AccessControlList = new SPermission[]{},
                       GroupMembershipList = new string[]{},
                       Template =  new STemplateInfo(new STemplateAssignedInfo(new string[]{},""),new STemplateAppliedInfo(new SVersionedTemplate[]{},""))
                   };
        }

        private static SMainConfig EmptyMain()
        {
           // Arguments are content type, charset and data, in the order ToMain passes them.
           return new SMainConfig("","",new byte[] {});
        }

        /// <summary>
        /// Mask bits of a packet: which of its parts carry data.
        /// </summary>
        public const int MABIT_MAIN = 1;
        public const int MABIT_META = 2;
        public const int MABIT_OFFERS = 4;
        public const int MABIT_META_OFFERS = 8;

        /// <summary>
        /// The main part of a packet holding the whole document of the iterator, with its content type and
        /// charset.
        /// </summary>
        public static SMainConfig ToMain(BlobIterator iterator)
        {
            long length;
            string contentType, charset;
            iterator.GetInfo(out length, out contentType, out charset);
            // The length from GetInfo is passed unchanged, so a MainConfigIterator over null data
            // yields an empty array.
            return new SMainConfig(contentType, charset, iterator.GetContent(0, length));
        }

        /// <summary>
        /// An iterator over the document of a packet's main part.
        /// </summary>
        public static BlobIterator ToBlobIterator(SMainConfig main)
        {
            return new MainConfigIterator(main);
        }

        /// <summary>
        /// Serves the document of a main part as a BlobIterator; Destroy ends its service to other processes.
        /// </summary>
        private class MainConfigIterator : MarshalByRefObject, BlobIterator
        {
            private readonly SMainConfig _main;

            public MainConfigIterator(SMainConfig main)
            {
                _main = main;
            }

            public void Destroy()
            {
                System.Runtime.Remoting.RemotingServices.Disconnect(this);
            }

            public void GetInfo(out long a_nContentLength, out string a_sContentType, out string a_sContentCharset)
            {
                // Null data reports length 0, matching GetContent, which reads it as an empty
                // array.
                a_nContentLength = _main.Data == null ? 0 : _main.Data.Length;
                a_sContentType = _main.ContentType;
                a_sContentCharset = _main.Charset;
            }

            public byte[] GetContent(long a_nOffset, long a_nLength)
            {
                byte[] data = _main.Data ?? new byte[0];
                // The check is written as offset > data length - count so offset and count are
                // never added and cannot overflow; with 10 bytes, offset 7 and length 3 pass,
                // while offset 8 and length 3 throw InvalidParameter.
                if (a_nOffset < 0 || a_nLength < 0 || a_nOffset > data.Length - a_nLength)
                    throw new garvito.ru.InfraServer.BlobIterator_package.InvalidParameter();
                byte[] result = new byte[a_nLength];
                // Copies exactly a_nLength bytes; a zero length at an offset equal to the data
                // length returns an empty array.
                Array.Copy(data, a_nOffset, result, 0, a_nLength);
                return result;
            }
        }
    }
}
