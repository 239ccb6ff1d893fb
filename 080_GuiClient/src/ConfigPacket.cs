using garvito.ru.InfraServer._New;
using omg.org.CosNaming;


namespace GuiClient
{
    /// <summary>
    /// Builds packets with every field filled with empty values, so none is left null when the
    /// packet is sent over the wire.
    /// </summary>
    public class ConfigPacket
    {
        /// <summary>
        /// The result has mask 0, no offers and an empty version string; callers set only the
        /// fields they need.
        /// </summary>
        public static SConfigPacket Empty()
        {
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

        /// <summary>
        /// Defaults to manual startup with empty dependency, log, license, permission, group and
        /// template lists.
        /// </summary>
        private static SMetaConfig EmptyMeta()
        {
            return new SMetaConfig
                   {
                       Dependencies = new NameComponent[][] {},
                       FriendlyName = new SFriendlyName("", ""),
                       LauncherId = "",
                       LogInheritance = 0,
                       LogStreams = new SLogStream[]{},
                       StartupType = EStartupType.MANUAL,
                       LicensedFeatures = new SLicensedFeature[]{},
                       AccessControlList = new SPermission[]{},
                       GroupMembershipList = new string[]{},
                       Template =  new STemplateInfo(new STemplateAssignedInfo(new string[]{},""),new STemplateAppliedInfo(new SVersionedTemplate[]{},""))
                   };
        }

        private static SMainConfig EmptyMain()
        {
           return new SMainConfig("","",new byte[] {});
        }
    }
}
