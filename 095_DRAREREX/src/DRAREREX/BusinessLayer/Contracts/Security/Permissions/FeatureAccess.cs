/*
 * Feature permission set as a 32-bit flag field. Each named member other than None and AllAccess
 * is one distinct power of two, so features combine with | and are tested with &. Most members
 * carry an AccessEnum pointing at an EFeatureAccess value, plus display-name and description text
 * keys. A new feature needs an unused single bit; reusing a bit, or using a value that is not a
 * power of two, would make the test for one feature succeed for another.
 */
using System;
using System.ComponentModel;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using Norvivio.Bl.Security;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  [Serializable]
  [Flags]
  public enum FeatureAccess : uint
  {
    /// <summary>
    /// Zero means no feature bit is set. HasFlag(None) is true for every value, so test for it with
    /// x == None.
    /// </summary>
    [AccessEnum(EFeatureAccess.FeatureAccessForbidAll)]
    None = 0,

    /// <summary>
    /// Bit values begin at 2; value 1 has no member.
    /// </summary>
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameDevicesSetup")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionDevicesSetup")]
    [AccessEnum(EFeatureAccess.FeatureAccessDevicesSetup)]
    DevicesSetup = 2,
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameArchivesSetup")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionArchivesSetup")]
    [AccessEnum(EFeatureAccess.FeatureAccessArchivesSetup)]
    ArchivesSetup = 4,
    [Browsable(true)]
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameDetectorsSetup")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionDetectorsSetup")]
    [AccessEnum(EFeatureAccess.FeatureAccessDetectorsSetup)]
    DetectorsSetup = 8,
    /// <summary>
    /// 32 is 2^5; 16 (2^4) has no member.
    /// </summary>
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameChangingLayoutsSetup")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionChangingLayoutsSetup")]
    [AccessEnum(EFeatureAccess.FeatureAccessChangingLayouts)]
    ChangingLayouts = 32,
    /// <summary>
    /// Worked example: DevicesSetup | Export is 2 + 64 = 66. (66 &amp; Export) == Export shows
    /// Export is granted, while (66 &amp; ArchivesSetup) is 0.
    /// </summary>
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameExport")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionExport")]
    [AccessEnum(EFeatureAccess.FeatureAccessExport)]
    Export = 64,
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameLayoutsTab")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionLayoutsTab")]
    [AccessEnum(EFeatureAccess.FeatureAccessLayoutsTab)]
    LayoutsTab = 128,
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameSpecialFeaturesSetup")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionSpecialFeaturesSetup")]
    SpecialFeaturesSetup = 256,
    /// <summary>
    /// 1024 follows SpecialFeaturesSetup 256, and 512 has no member. A value with such an unnamed
    /// bit set prints as a plain number in ToString rather than as member names.
    /// </summary>
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameSettingsSetup")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionSettingsSetup")]
    [AccessEnum(EFeatureAccess.FeatureAccessSettingsSetup)]
    DomainSettingsSetup = 1024,
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameMinimizeMaximizeAllowed")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionMinimizeMaximizeAllowed")]
    [AccessEnum(EFeatureAccess.FeatureAccessMinmaxButtonAllowed)]
    MinimizeMaximizeButtonAllowed = 2048,
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameSystemJournal")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionSystemJournal")]
    [AccessEnum(EFeatureAccess.FeatureAccessSystemJournal)]
    SystemJournal = 4096,
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameDomainManagingOperations")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionDomainManagingOperations")]
    [AccessEnum(EFeatureAccess.FeatureAccessDomainManagingOps)]
    DomainManagingOperations = 8192,
    /// <summary>
    /// 32768 is 2^15; 16384 (2^14) has no member.
    /// </summary>
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameAddCameraToLayoutInMoitoringMode")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionAddCameraToLayoutInMoitoringMode")]
    [AccessEnum(EFeatureAccess.FeatureAccessAddCameraToLayoutInMonitoring)]
    AddCameraToLayoutInMoitoringMode = 32768,
    [Browsable(true)]
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DescriptionSearchAccess")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionSearchAccess")]
    [AccessEnum(EFeatureAccess.FeatureAccessSearch)]
    SearchAccess = 65536,
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameEditPtzPresetsAccess")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DesciptionEditPtzPresetsAccess")]
    [AccessEnum(EFeatureAccess.FeatureAccessEditPtzPresets)]
    EditPtzPresetsAccess = 131072,
    [Browsable(true)]
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameProgrammingSetup")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionProgrammingSetup")]
    [AccessEnum(EFeatureAccess.FeatureAccessProgrammingSetup)]
    ProgrammingSetup = 262144,
    [Browsable(true)]
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameWebUILogin")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionNameWebUILogin")]
    [AccessEnum(EFeatureAccess.FeatureAccessWebUiLogin)]
    WebUILogin = 524288,
    /// <summary>
    /// 2097152 is 2^21, following WebUILogin at 2^19; 2^20 (1048576) has no member.
    /// </summary>
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameBlockButtonMenuCamera")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionBlockButtonMenuCamera")]
    [AccessEnum(EFeatureAccess.FeatureAccessAllowButtonMenuCamera)]
    AllowButtonMenuCamera = 2097152,
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameAllowShowTitles")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionAllowShowTitles")]
    [AccessEnum(EFeatureAccess.FeatureAccessAllowShowTitles)]
    AllowShowTitles = 4194304,
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameShowErrorMessages")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionShowErrorMessages")]
    [AccessEnum(EFeatureAccess.FeatureAccessShowErrorMessages)]
    ShowErrorMessages = 8388608,
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameShowPrivacyVideoInArchive")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionShowPrivacyVideoInArchive")]
    [AccessEnum(EFeatureAccess.FeatureAccessAllowShowPrivacyVideoInArchive)]
    AllowShowPrivacyVideoInArchive = 16777216,
    /// <summary>
    /// The Obsolete attribute does not change the bit: 33554432 (2^25) still combines, tests and
    /// serializes like the other flags.
    /// </summary>
    [Obsolete("This setting is deprecated. Use GlobalRestrictions.PersonalData.ProhibitFaceRecognition instead. This flag is automatically synchronized for backward compatibility.")]
    [Browsable(true)]
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameShowFacesInLive")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionShowFacesInLive")]
    [AccessEnum(EFeatureAccess.FeatureAccessAllowShowFacesInLive)]
    AllowShowFacesInLive = 33554432,
    [Browsable(true)]
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameAllowUnprotectedExport")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionAllowUnprotectedExport")]
    [AccessEnum(EFeatureAccess.FeatureAccessAllowUnprotectedExport)]
    AllowUnprotectedExport = 67108864,
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameAllowDeleteRecords")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionAllowDeleteRecords")]
    [AccessEnum(EFeatureAccess.FeatureAccessAllowDeleteRecords)]
    AllowDeleteRecords = 134217728,
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameIsGuardRole")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionIsGuardRole")]
    [AccessEnum(EFeatureAccess.FeatureAccessIsGuardRole)]
    IsGuardRole = 268435456,
    /// <summary>
    /// 1073741824 is 2^30; 2^29 (536870912) has no member.
    /// </summary>
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameGroupPanel")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionGroupPanel")]
    [AccessEnum(EFeatureAccess.FeatureAccessGroupPanel)]
    AllowGroupPanel = 1073741824,
    /// <summary>
    /// The top bit. As a uint it stays positive, whereas an unchecked cast to int reads it as
    /// int.MinValue.
    /// </summary>
    [LocalizableDisplayName("FeatureAccessPropertyDescriptor_DisplayNameConfidentialBookmarks")]
    [LocalizableDescription("FeatureAccessPropertyDescriptor_DescriptionConfidentialBookmarks")]
    [AccessEnum(EFeatureAccess.FeatureAccessConfidentialBookmarks)]
    ConfidentialBookmarks = 2147483648,
    /// <summary>
    /// All 32 bits are set, including the unnamed ones, so it is not equal to the OR of the named
    /// members. AllAccess &amp; ~Export clears just Export and keeps every other bit.
    /// </summary>
    AllAccess = uint.MaxValue
  }
}
