/*
 * Declares the shared constants of the RcpPlus code. OpCode is a table of 32-bit command numbers,
 * named with Set and Get prefixes. RtpPayloadType holds the RTP payload type numbers. RcpCallback
 * is the shape of a handler that receives an object, a header and a payload input stream. ScanMode
 * holds the scan option bits. Nothing here runs, so all that matters is the values themselves.
 * Several OpCode names share one value, and a Get value cannot always be derived from its Set
 * namesake by one formula, so code should name the member it needs rather than compute it.
 */
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml.XPath;

namespace Britetec.RcpPlus {
	/// <summary>
	/// The base type is uint because ConnectTo (0xFFCC0C31) and similar members exceed int.MaxValue
	/// (0x7FFFFFFF). Converting ConnectTo to int in an unchecked context gives a negative number.
	/// Every member has an explicit value, so reordering or inserting members changes no number.
	/// default(OpCode) is 0, which no member carries, so an unset field prints as "0". Where names
	/// share a value, Enum.GetName returns one of them, and a switch cannot list both as case
	/// labels.
	/// </summary>
	public enum OpCode:uint {
		/// <summary>
		/// SetIp (0x00010831) and GetIp (0x00010830) differ only in the last byte. SetIpStr has
		/// another upper half (0x007c1031), so the Str form is a separate command number, not a
		/// format option of SetIp.
		/// </summary>
		SetIp                                    = 0x00010831,
		SetIpStr                                 = 0x007c1031,

		SetSubnet                                = 0x00020831,
		SetSubnetStr                             = 0x007d1031,

		/// <summary>
		/// The upper halves jump from 0x0002 for the subnet to 0x0004 here, so these numbers cannot
		/// be reached by counting up from SetIp.
		/// </summary>
		SetGatewayIp                             = 0x00040831,
		SetGatewayIpStr                          = 0x007f1031,

		/// <summary>
		/// Here the Str member comes before the numeric one, the reverse of the IP block; with
		/// explicit values the order has no effect.
		/// </summary>
		SetMailserverIpStr                       = 0x00801031,
		SetMailserverIp                          = 0x00050831,
		SetMailreplyto                           = 0x00061031,
		/// <summary>
		/// SetAlarmMailTo (0x00451031) and SetAlarmMailToFlag (0x00450031) share the upper half
		/// 0x0045 and differ only in the third byte, so they are two distinct values.
		/// </summary>
		SetAlarmMailTo                           = 0x00451031,
		SetAlarmMailToFlag                       = 0x00450031,
		SetAlarmEmailLayoutStd                   = 0x02590031,
		SetAlarmEmailLayoutSms                   = 0x025a0031,
		SetAlarmEmailLayoutVal                   = 0x025b0131,
		/// <summary>
		/// On (0x0091), Off (0x0092) and Val (0x009e) are three separate numbers, not one number
		/// plus an argument.
		/// </summary>
		SetAlarmMailOn                           = 0x00910031,
		SetAlarmMailOff                          = 0x00920031,
		SetAlarmMailVal                          = 0x009e0131,

		/// <summary>
		/// The MPEG-2 port uses 0x0285 and its Str form 0x0287, while MPEG-4 uses 0x0286 and
		/// 0x0288, so the numeric and Str entries interleave rather than sitting side by side.
		/// </summary>
		SetMulticastMpeg2Port                    = 0x02850231,
		SetMulticastMpeg2PortStr                 = 0x02871031,

		SetMulticastMpeg4Port                    = 0x02860231,
		SetMulticastMpeg4PortStr                 = 0x02881031,

		SetMulticastAudioPort                    = 0x01b20231,
		SetMulticastAudioPortStr                 = 0x01b51031,

		/// <summary>
		/// SetHardwareVersion is 0x002e0031 but GetHardwareVersion is 0x002e1030. Flipping only the
		/// last byte of the Set value gives 0x002e0030, which no member carries; the software
		/// version pair behaves the same way.
		/// </summary>
		SetHardwareVersion                       = 0x002e0031,
		SetSoftwareVersion                       = 0x002f0031,

		/// <summary>
		/// Every Set entry from GopStructure (0x0500) to IfrmQuality (0x0516) carries 0x08 in the
		/// third byte, and so does each of its Get counterparts.
		/// </summary>
		SetMpeg2GopStructure                     = 0x05000831,
		SetMpeg2GopLength                        = 0x05010831,
		SetMpeg2FrameSkipRatio                   = 0x05020831,
		SetMpeg2StreamFormat                     = 0x05030831,
		SetMpeg2BandwidthKbps                    = 0x05050831,
		SetMpeg2BitrateCtrl                      = 0x050d0831,
		SetMpeg2VbrQmin                          = 0x050e0831,
		SetMpeg2VbrQmax                          = 0x050f0831,
		SetMpeg2Bweight                          = 0x05100831,
		SetMpeg2PreFilter                        = 0x05110831,
		SetMpeg2HorzFilter                       = 0x05120831,
		SetMpeg2NoiseFilterGain                  = 0x05130831,
		SetMpeg2NoiseFilterCritScale             = 0x05140831,
		SetMpeg2VbrMaxbrKbps                     = 0x05150831,
		SetMpeg2IfrmQuality                      = 0x05160831,
		/// <summary>
		/// This entry sits in the MPEG-2 range at 0x05040031, but GetVideoInputFormat is
		/// 0x05040830, so the pair differs in the third byte as well as the last.
		/// </summary>
		SetVideoInputFormat                      = 0x05040031,
		SetMpeg2Mpeg1                            = 0x05060831,
		SetMpeg2Resolution                       = 0x05070831,
		/// <summary>
		/// 0x0982 lies outside the 0x05xx block this entry is listed with; grouping in this list
		/// does not imply a shared number range.
		/// </summary>
		SetVideoCurrentParamsCodnbr              = 0x09820831,
		SetMpeg2CurrentParams                    = 0x050b0831,
		SetMpeg2GetBritetecKfirParams                 = 0x050a0031,
		SetMpeg2Name                             = 0x05081031,
		SetMpeg2Defaults                         = 0x05090031,

		/// <summary>
		/// SetMpeg4CurrentParams (0x06000831) and SetMpeg4CurrentParamsFlag (0x06000031) share the
		/// upper half 0x0600 but are distinct values, and both can appear as case labels.
		/// </summary>
		SetMpeg4CurrentParams                    = 0x06000831,
		SetMpeg4CurrentParamsFlag                = 0x06000031,
		/// <summary>
		/// Listed among the MPEG-4 settings, but its value 0x030d0831 lies outside the 0x06xx
		/// range.
		/// </summary>
		SetAutoDisconnectTime                    = 0x030d0831,
		SetMpeg4Name                             = 0x06021031,
		SetMpeg4GetBritetecMpeg4Params                = 0x06030031,
		SetMpeg4IntraFrameDistance               = 0x06040831,
		/// <summary>
		/// GetMpeg4IntraFrameRequest is 0x06050030, so this pair also differs in the third byte.
		/// </summary>
		SetMpeg4IntraFrameRequest                = 0x06050831,
		SetMpeg4FrameSkipRatio                   = 0x06060831,
		SetMpeg4BandwidthKbps                    = 0x06070831,
		SetMpeg4Resolution                       = 0x06080831,
		SetMpeg4IFrameQuant                      = 0x060a0831,
		SetMpeg4PFrameQuant                      = 0x060b0831,
		SetMpeg4ScaleNtsc                        = 0x060d0831,

		SetVideoOutStandard                      = 0x07000131,

		/// <summary>
		/// The App, Mode and HdMode values use scattered upper halves (0x01f1, 0x0208, 0x020b).
		/// Rate, bits, stop bits and parity run consecutively from 0x027e to 0x0281.
		/// </summary>
		SetSerialPortAppVal                      = 0x01f10131,
		SetSerialPortRate                        = 0x027e0831,
		SetSerialPortBits                        = 0x027f0131,
		SetSerialPortStbits                      = 0x02800131,
		SetSerialPortPar                         = 0x02810131,
		SetSerialPortHdModeVal                   = 0x020b0131,
		SetSerialPortModeVal                     = 0x02080131,

		/// <summary>
		/// The counts carry 0x00 in the third byte here but 0x08 on the Get side; for example,
		/// GetNbrOfVideoIn is 0x01d60830.
		/// </summary>
		SetNbrOfVideoIn                          = 0x01d60031,
		SetNbrOfAlarmIn                          = 0x01db0031,
		SetNbrOfAlarmOut                         = 0x01dc0031,

		/// <summary>
		/// Off (0x0099), On (0x0035), Val (0x008c), LhVal (0x008d), Low (0x0036) and High (0x0037)
		/// are six separate numbers. Only Val and LhVal carry 0x01 in the third byte.
		/// </summary>
		SetAlarmInputOff                         = 0x00990031,
		SetAlarmInputOn                          = 0x00350031,
		SetAlarmInputVal                         = 0x008c0131,
		SetAlarmInputLhVal                       = 0x008d0131,
		SetAlarmInputLow                         = 0x00360031,
		SetAlarmInputHigh                        = 0x00370031,

		SetVideoAlarmOn                          = 0x00300031,
		SetVideoAlarmVal                         = 0x008a0131,
		SetContrastAlarmVal                      = 0x09250131,
		SetVideoAlarmOff                         = 0x00980031,

		/// <summary>
		/// These names share 0x14 in the third byte with SetCamname, SetAlarmString, SetUnitName
		/// and SetUnitId, and each Get counterpart keeps 0x14.
		/// </summary>
		SetInputPinName                          = 0x01081431,
		SetRelaisName                            = 0x01091431,
		SetMonitorName                           = 0x028a1431,

		/// <summary>
		/// SetAlarmConnectOnFlag and SetAlarmConnectOffFlag, further down, repeat these two values,
		/// so each pair is one value under two names.
		/// </summary>
		SetAlarmConnectOn                        = 0x003c0031,
		SetAlarmConnectOff                       = 0x003d0031,

		SetRelaisIdleOpen                        = 0x00460031,
		SetRelaisIdleClosed                      = 0x00470031,
		SetRelaisIdleVal                         = 0x00930131,

		/// <summary>
		/// Each fixed mode has its own number: Bistable 0x0049, Monos05 0x0050, Monos1 0x0051,
		/// Monos2 0x00a6, Monos5 0x00a7, Monos10 0x00a8, Monos60 0x024d. Because of the gaps, a
		/// mode's number cannot be computed from its place in the list.
		/// </summary>
		SetRelaisOpMode                          = 0x00480131,
		SetRelaisOpModeBistable                  = 0x00490031,
		SetRelaisOpModeMonos05                   = 0x00500031,
		SetRelaisOpModeMonos1                    = 0x00510031,
		SetRelaisOpModeMonos2                    = 0x00a60031,
		SetRelaisOpModeMonos5                    = 0x00a70031,
		SetRelaisOpModeMonos10                   = 0x00a80031,
		SetRelaisOpModeMonos60                   = 0x024d0031,

		/// <summary>
		/// From here to SetRelaisSwitch, only this entry carries 0x01 in the third byte. The fixed
		/// follow sources use unrelated numbers, from 0x0053 for Motion to 0x0927 for
		/// ContrastAlarm.
		/// </summary>
		SetRelaisFollow                          = 0x00520131,
		SetRelaisFollowNone                      = 0x009f0031,
		SetRelaisFollowRemoteInput               = 0x010b0031,
		SetRelaisFollowConnection                = 0x00540031,
		SetRelaisFollowInput                     = 0x00550031,
		SetRelaisFollowVideoa                    = 0x00560031,
		SetRelaisFollowMotion                    = 0x00530031,
		SetRelaisFollowContrastAlarm             = 0x09270031,
		SetRelaisSwitch                          = 0x00940031,

		/// <summary>
		/// The state entries run 0x01c0 to 0x01c2. SetMotionAlarmState continues the run at 0x01c3
		/// and SetForceHwReset at 0x01c4.
		/// </summary>
		SetInputPinState                         = 0x01c00031,
		SetRelayOutputState                      = 0x01c10031,
		SetVideoAlarmState                       = 0x01c20031,
		/// <summary>
		/// This Get name is listed among the Set names and ends in 0x30. Its value 0x09260030
		/// equals GetContrastAlarmStateFlag, so the two names compare equal.
		/// </summary>
		GetContrastAlarmState                    = 0x09260030,
		SetVideoTerminationResistorOn            = 0x02740031,
		SetVideoTerminationResistorOff           = 0x02750031,
		SetActivexReqBandwidthKb                 = 0x02760831,

		SetMasterSwitchInNbr                     = 0x01dd0031,

		SetAlarmConnectToIp                      = 0x00410831,
		SetAlarmConnectToIpStr                   = 0x00811031,
		/// <summary>
		/// SetRemotePassword (0x010c1031) pairs with GetRemotePassword (0x010c0030), which differs
		/// in the third byte. The Decoded pair, 0x010d0031 and 0x010d0030, differs only in the last
		/// byte.
		/// </summary>
		SetRemotePassword                        = 0x010c1031,
		SetRemotePasswordDecoded                 = 0x010d0031,
		SetAutoConnectOn                         = 0x00a10031,
		SetAutoConnectOff                        = 0x00a20031,
		SetAutoConnectVal                        = 0x00a30131,

		SetVidEncoderOn                          = 0x02620031,
		SetVidEncoderOff                         = 0x02630031,
		SetVidDecoderOn                          = 0x02640031,
		SetVidDecoderOff                         = 0x02650031,

		/// <summary>
		/// The plain and Kbps transmit bandwidths are separate numbers, 0x01d1 and 0x01ed.
		/// VideoEncBitrate sits elsewhere at 0x0214.
		/// </summary>
		SetMaxVidTxBandwidth                     = 0x01d10831,
		SetVidTxBandwidth                        = 0x01d20831,
		SetReqFastUpdate                         = 0x01d30031,
		SetVideoEncBitrate                       = 0x02140831,
		SetMaxVidTxBandwidthKbps                 = 0x01ed0831,

		SetVideoBandwidth                        = 0x00820831,
		SetVideoBandwidthKbps                    = 0x01ec0831,

		SetCamname                               = 0x00191431,
		SetAlarmString                           = 0x00901431,

		SetUnitName                              = 0x00241431,
		SetUnitId                                = 0x00251431,

		/// <summary>
		/// Languages 1 to 5 run from 0x01e4 to 0x01e8, so language n has value 0x01e40031 + (n - 1)
		/// * 0x10000. For n = 3 this gives 0x01e60031, which matches SetBrowserLanguage3.
		/// </summary>
		SetBrowserLanguageVal                    = 0x01e30131,
		SetBrowserLanguage1                      = 0x01e40031,
		SetBrowserLanguage2                      = 0x01e50031,
		SetBrowserLanguage3                      = 0x01e60031,
		SetBrowserLanguage4                      = 0x01e70031,
		SetBrowserLanguage5                      = 0x01e80031,

		SetBrowserDatetimeFormatVal              = 0x01e90131,
		SetBrowserDatetimeFormat1                = 0x01ea0031,
		SetBrowserDatetimeFormat2                = 0x01eb0031,
		/// <summary>
		/// Formats 1 and 2 use 0x01ea and 0x01eb, but format 3 jumps to 0x0266. Counting on from
		/// 0x01eb would reach 0x01ec, the upper half of SetVideoBandwidthKbps.
		/// </summary>
		SetBrowserDatetimeFormat3                = 0x02660031,

		/// <summary>
		/// The weekday carries 0x00 in the third byte. Day, month, seconds, minutes and hours carry
		/// 0x01, and year carries 0x02. GetDateWday carries 0x10 (0x00271030). Seconds, minutes and
		/// hours run 0x002b, 0x002c, 0x002d.
		/// </summary>
		SetDateWday                              = 0x00270031,
		SetDateDay                               = 0x00280131,
		SetDateMonth                             = 0x00290131,
		SetDateYear                              = 0x002a0231,
		SetTimeSec                               = 0x002b0131,
		SetTimeMin                               = 0x002c0131,
		SetTimeHrs                               = 0x002d0131,

		/// <summary>
		/// GetPasswordSettingsDecoded is 0x028c1030, so the Decoded pair differs in the third byte
		/// while the plain pair differs only in the last.
		/// </summary>
		SetPasswordSettings                      = 0x028b1031,
		SetPasswordSettingsDecoded               = 0x028c0031,
		SetDefaultConnectionMode                 = 0x02890131,
		SetBrowserVideoPresentationVal           = 0x01ee0131,
		/// <summary>
		/// GetMacAddress is 0x00bc0c30, with 0x0c in the third byte where this value has 0x00.
		/// </summary>
		SetMacAddress                            = 0x00bc0031,
		SetMotionAlarmVal                        = 0x008b0131,
		SetMotionAlarmOn                         = 0x00310031,
		SetMotionAlarmOff                        = 0x00970031,
		SetMotionAlarmState                      = 0x01c30031,
		SetMotionDetectMask                      = 0x01e20c31,

		SetConfMotionSetDefaults                 = 0x00000031,
		SetConfMotionCurrentBlocks               = 0x00000031,
		SetConfMotionThreshVectorLength          = 0x00000831,
		SetConfMotionThreshBlocks                = 0x00000831,
		SetConfMotionTemporalWindow              = 0x00000831,
		SetConfMotionSpatialWindow               = 0x00000831,
		SetConfMotionMaxObjects                  = 0x00000831,
		SetMotionObjectDirection                 = 0x02840131,

		/// <summary>
		/// The user task entries run 0x0800 to 0x0804. Param and Data carry 0x0c in the third byte,
		/// and their Get forms keep it.
		/// </summary>
		SetTriUserTaskOnoff                      = 0x08000031,
		SetTriUserTaskVidResolution              = 0x08010831,
		SetTriUserTaskDbgOutput                  = 0x08020031,
		SetTriUserTaskParam                      = 0x08030c31,
		SetTriUserTaskData                       = 0x08040c31,

		SetEnableOsd                             = 0x08100131,
		SetDecoderMode                           = 0x08120131,

		SetForceHwReset                          = 0x01c40031,

		SetConfBoardReset                        = 0x00000031,
		SetConfBootApplicationMarker             = 0x00000831,

		SetStartpageBackgroundUrl                = 0x028d1031,
		SetStartpageLogoUrl                      = 0x028e1031,
		SetStartpagePresentationSwitches         = 0x028f0831,

		SetDynamicHtmlName                       = 0x02981031,
		SetDynamicHtmlData                       = 0x02990c31,

		/// <summary>
		/// These two carry 0x00 in the third byte, while their Get forms carry 0x08 (0x09000830 and
		/// 0x090a0830).
		/// </summary>
		SetHdMaxNumberOfPartitions               = 0x09000031,
		SetHdMaxSlicesPerTrack                   = 0x090a0031,
		SetHdMaxAlarmTracksPerPartition          = 0x09190031,
		/// <summary>
		/// This name repeats 0x09190031 from the line above, so the two names are one value. The
		/// Get side has two distinct values here, 0x09190830 and 0x09190c30.
		/// </summary>
		SetHdMaxAlarmTracksPerPartitionVoid      = 0x09190031,

		SetHdTrackSliceInfo                      = 0x00000031,
		SetHdFileInfo                            = 0x091d0031,
		SetHdReloadPartitionFileInfo             = 0x091e0031,

		/// <summary>
		/// Replay numbers run start 0x0902, stop 0x0903, stop time 0x0904, seek time 0x0905 and
		/// seek I-frame 0x0907. Start and seek I-frame carry 0x04 in the third byte, stop carries
		/// 0x00, and the time and event info entries carry 0x0c.
		/// </summary>
		SetHdReplayStart                         = 0x09020431,
		SetHdReplayStop                          = 0x09030031,
		SetHdReplayStopTime                      = 0x09040c31,
		SetHdReplaySeekTime                      = 0x09050c31,
		SetHdReplaySeekIframe                    = 0x09070431,
		SetHdReplayEventInfo                     = 0x091f0c31,
		SetHdReplayPartitionEventInfo            = 0x091c0c31,

		SetHdMotionSamples                       = 0x00000c31,

		SetHdReplayFastIntraDelay                = 0x095e0831,
		SetHdReplayLive                          = 0x09630831,

		SetHdRecordingActive                     = 0x09080031,
		SetHdPartitionProp                       = 0x090b0c31,
		SetHdPartitionGeo                        = 0x090d0c31,
		SetHdRecorderTimetable                   = 0x090e0c31,
		SetHdRecorderHolidays                    = 0x090f0c31,
		SetHdAlarmTimetable                      = 0x09100c31,
		SetHdAlarmHolidays                       = 0x09110c31,
		/// <summary>
		/// PostSec (0x0912) and PraeSec (0x0918) are not adjacent; motion (0x0916) and input
		/// (0x0917) fall between them.
		/// </summary>
		SetHdAlarmPostSec                        = 0x09120831,
		SetHdAlarmPraeSec                        = 0x09180831,
		SetHdAlarmMotion                         = 0x09160031,
		SetHdAlarmInput                          = 0x09170031,
		SetHdTimeRecordingIntraOnly              = 0x09280131,
		SetHdAlarmRecordingIntraOnly             = 0x09290131,

		/// <summary>
		/// Start, stop and signal alarm run 0x0913 to 0x0915. GetHdMgrSignalAlarm is 0x09150030,
		/// with 0x00 in the third byte where this value has 0x08.
		/// </summary>
		SetHdMgrStart                            = 0x09130031,
		SetHdMgrStop                             = 0x09140031,
		SetHdMgrSignalAlarm                      = 0x09150831,
		/// <summary>
		/// GetHdWriteTransparentData is 0x091b0030, with 0x00 in the third byte where this value
		/// has 0x0c.
		/// </summary>
		SetHdWriteTransparentData                = 0x091b0c31,

		SetConfHdSizeMb                          = 0x00000031,
		SetHdPrintLog                            = 0x09230031,

// Optiline
		SetLedBlinking                           = 0x013d0031,

		/// <summary>
		/// The time zone and the single daylight-saving value carry 0x04 in the third byte, the
		/// daylight-saving table carries 0x0c, and SetSummertime carries 0x00.
		/// </summary>
		SetTimezone                              = 0x024e0431,
		SetDayLightSaveTimeTable                 = 0x09870c31,
		SetDayLightSaveTime                      = 0x09880431,
		SetSummertime                            = 0x094d0031,

		SetNtpServerIp                           = 0x00001031,

		/// <summary>
		/// GetNbrOfAlternativeAlarmIps is 0x03030830, against 0x03030031 here.
		/// GetAlternativeRemotePwd is 0x03040030, against 0x03041031 here.
		/// </summary>
		SetAlternativeAlarmIp                    = 0x03020831,
		SetNbrOfAlternativeAlarmIps              = 0x03030031,
		SetAlternativeRemotePwd                  = 0x03041031,

		SetMailfromIdentifier                    = 0x03081031,

		SetStdMediaEncapsulationProtokol         = 0x03090131,

// G.711 Audio 
		SetAudioG711                             = 0x000c0031,

// OSD
		SetNameStampVal                          = 0x00840131,
		SetTimeStampVal                          = 0x00850131,

		/// <summary>
		/// Name stamp Off, Top and Bot run 0x001a to 0x001c, and time stamp Off, Top and Bot run
		/// 0x001d to 0x001f. A time stamp position is therefore the name stamp position plus
		/// 0x30000: for Top, 0x001b0031 + 0x30000 = 0x001e0031.
		/// </summary>
		SetNameStampOff                          = 0x001a0031,
		SetNameStampTop                          = 0x001b0031,
		SetNameStampBot                          = 0x001c0031,
		SetTimeStampOff                          = 0x001d0031,
		SetTimeStampTop                          = 0x001e0031,
		SetTimeStampBot                          = 0x001f0031,
		SetWatermark                             = 0x09240131,
		SetAlarmDispVal                          = 0x008e0131,

// Videoinput
		SetVidInBrightness                       = 0x092a0131,
		SetVidInContrast                         = 0x092b0131,
		SetVidInSaturation                       = 0x092c0131,

// SNMP
		SetSnmpTrapsHost                         = 0x00b60031,
		/// <summary>
		/// Both SNMP entries carry 0x00 in the third byte, including the Str form, unlike SetIpStr
		/// (0x007c1031).
		/// </summary>
		SetSnmpTrapsHostStr                      = 0x00b70031,

// Alternative Remote Connection Decoded
		SetAlternativeRemoteDecoded              = 0x03050031,

// FTP

		SetFtpServerIp                           = 0x01190831,
		/// <summary>
		/// In this block the numeric IP and the Str form are adjacent (0x0119 and 0x011a), unlike
		/// the network entries above.
		/// </summary>
		SetFtpServerIpStr                        = 0x011a1031,
		SetFtpServerLogin                        = 0x011b1031,
		SetFtpServerPassword                     = 0x011c1031,
		SetFtpServerPath                         = 0x011d1031,
		SetFtpServerUploadTime                   = 0x011e0831,

// JPEG Postaction
		SetJpegpostFormatVal                     = 0x026d0131,
		/// <summary>
		/// The post modes run 0x0248 to 0x024c, while the format Val sits apart at 0x026d.
		/// </summary>
		SetJpegPostModeSingle                    = 0x02480031,
		SetJpegPostModeSeries                    = 0x02490031,
		SetJpegPostModeStamped                   = 0x024a0031,
		SetJpegPostModeVal                       = 0x024b0131,
		SetJpegPostNbr                           = 0x024c0131,

		SetJoinStreamNow                         = 0x01d40031,

		SetEthLink                               = 0x092d0131,

		SetDecShowFreeze                         = 0x092e0131,
		SetStampDecFreezeString                  = 0x092f1031,
		SetStampEncNoVideoString                 = 0x09301031,
		SetStampNoLinkString                     = 0x09311031,

		SetMpegAudioSamplingFreq                 = 0x09320831,
		/// <summary>
		/// The six stamp attribute entries run 0x0933 to 0x0938 and all carry 0x0c in the third
		/// byte; SetLogo continues at 0x0939.
		/// </summary>
		SetStampAttrDecFreeze                     = 0x09330c31,
		SetStampAttrEncNoVideo                   = 0x09340c31,
		SetStampAttrNoLink                       = 0x09350c31,
		SetStampAttrName                         = 0x09360c31,
		SetStampAttrTime                         = 0x09370c31,
		SetStampAttrAlarm                        = 0x09380c31,
		SetLogo                                  = 0x09390131,

		SetHdSupportMpeg2IfrmRecording           = 0x093a0031,
		SetHdMpeg2Active                         = 0x093b0031,
		SetHdMpeg4Active                         = 0x093c0031,

		SetUdpRxReorderDepth                     = 0x09510831,
		SetUdpTxBurst                            = 0x09520831,
		SetUdpTxTos                              = 0x09530131,

		/// <summary>
		/// SetSyslogHostStr (0x0950) numerically precedes the UDP entries above (0x0951 to 0x0953).
		/// </summary>
		SetSyslogHostStr                         = 0x09501031,
		SetDecDisplaySource                      = 0x09580831,
		SetDecRecordingPartition                 = 0x09590831,

		SetIgmpReportDistance                    = 0x09600831,
		SetSendMotionInfo                        = 0x09620831,

		SetRamRecording                          = 0x09650831,
		SetVideoinStd                            = 0x09640131,

		/// <summary>
		/// The Get names from here on end in 0x30. They sit alongside two Set-named aliases ending
		/// in 0x31, so a name's prefix is not enough to know which byte its value ends in.
		/// </summary>
		GetIp                                    = 0x00010830,
		GetIpStr                                 = 0x007c1030,

		GetSubnet                                = 0x00020830,
		GetSubnetStr                             = 0x007d1030,

		GetGatewayIp                             = 0x00040830,
		GetGatewayIpStr                          = 0x007f1030,

		GetMailserverIp                          = 0x00050830,
		GetMailserverIpStr                       = 0x00801030,
		GetMailreplyto                           = 0x00061030,

		GetAlarmMailTo                           = 0x00451030,
		GetAlarmMailToFlag                       = 0x00450030,
		GetAlarmEmailLayoutStd                   = 0x02590030,
		GetAlarmEmailLayoutSms                   = 0x025a0030,
		GetAlarmEmailLayoutVal                   = 0x025b0130,
		GetAlarmMailOn                           = 0x00910030,
		GetAlarmMailOff                          = 0x00920030,
		GetAlarmMailVal                          = 0x009e0130,

		GetMulticastMpeg2Port                    = 0x02850230,
		GetMulticastMpeg2PortStr                 = 0x02871030,

		GetMulticastMpeg4Port                    = 0x02860230,
		GetMulticastMpeg4PortStr                 = 0x02881030,

		GetMulticastAudioPort                    = 0x01b20230,
		GetMulticastAudioPortStr                 = 0x01b51030,

		/// <summary>
		/// Both version Get values carry 0x10 in the third byte, where their Set names carry 0x00.
		/// </summary>
		GetHardwareVersion                       = 0x002e1030,
		GetSoftwareVersion                       = 0x002f1030,

		GetMpeg2GopStructure                     = 0x05000830,
		GetMpeg2GopLength                        = 0x05010830,
		GetMpeg2FrameSkipRatio                   = 0x05020830,
		GetMpeg2StreamFormat                     = 0x05030830,
		GetMpeg2BandwidthKbps                    = 0x05050830,
		GetMpeg2BitrateCtrl                      = 0x050d0830,
		GetMpeg2VbrQmin                          = 0x050e0830,
		GetMpeg2VbrQmax                          = 0x050f0830,
		GetMpeg2Bweight                          = 0x05100830,
		GetMpeg2PreFilter                        = 0x05110830,
		GetMpeg2HorzFilter                       = 0x05120830,
		GetMpeg2NoiseFilterGain                  = 0x05130830,
		GetMpeg2NoiseFilterCritScale             = 0x05140830,
		GetMpeg2VbrMaxbrKbps                     = 0x05150830,
		GetMpeg2IfrmQuality                      = 0x05160830,
		GetVideoInputFormat                      = 0x05040830,
		GetMpeg2Mpeg1                            = 0x05060830,
		GetMpeg2Resolution                       = 0x05070830,

		GetVideoCurrentParamsCodnbr              = 0x09820830,
		GetMpeg2CurrentParams                    = 0x050b0830,
		/// <summary>
		/// GetConfMpeg2GetBritetecKfirParams has setting field 0x0000, unlike
		/// SetMpeg2GetBritetecKfirParams 0x050a0031. The two are not a Get/Set pair by value.
		/// </summary>
		GetConfMpeg2GetBritetecKfirParams             = 0x00000c30,
		GetMpeg2Name                             = 0x05081030,
		GetMpeg2Defaults                         = 0x05090030,

		GetMpeg4CurrentParams                    = 0x06000830,
		/// <summary>
		/// This value differs from GetMpeg4CurrentParams (0x06000830) only in the third byte, as
		/// the Set-side Flag entry does.
		/// </summary>
		GetMpeg4CurrentParamsVoid                = 0x06000030,
		GetAutoDisconnectTime                    = 0x030d0830,
		GetMpeg4Name                             = 0x06021030,
		/// <summary>
		/// This value carries 0x0c in the third byte, while SetMpeg4GetBritetecMpeg4Params is
		/// 0x06030031.
		/// </summary>
		GetMpeg4GetBritetecMpeg4Params                = 0x06030c30,
		GetMpeg4IntraFrameDistance               = 0x06040830,
		GetMpeg4IntraFrameRequest                = 0x06050030,
		/// <summary>
		/// Declared among the Get names, but it equals SetMpeg4FrameSkipRatio (0x06060831), so it
		/// is a second name for that value.
		/// </summary>
		SetMpeg4FrameSkipRatioULong              = 0x06060831,
		GetMpeg4BandwidthKbps                    = 0x06070830,
		GetMpeg4Resolution                       = 0x06080830,
		GetMpeg4IFrameQuant                      = 0x060a0830,
		GetMpeg4PFrameQuant                      = 0x060b0830,
		GetMpeg4ScaleNtsc                        = 0x060d0830,

		GetVideoOutStandard                      = 0x07000130,

		GetSerialPortAppVal                      = 0x01f10130,
		GetSerialPortRate                        = 0x027e0830,
		GetSerialPortBits                        = 0x027f0130,
		GetSerialPortStbits                      = 0x02800130,
		GetSerialPortPar                         = 0x02810130,
		GetSerialPortHdModeVal                   = 0x020b0130,
		GetSerialPortModeVal                     = 0x02080130,

		GetNbrOfVideoIn                          = 0x01d60830,
		GetNbrOfAlarmIn                          = 0x01db0830,
		GetNbrOfAlarmOut                         = 0x01dc0830,

		GetAlarmInputOff                         = 0x00990030,
		GetAlarmInputOn                          = 0x00350030,
		GetAlarmInputVal                         = 0x008c0130,
		GetAlarmInputLhVal                       = 0x008d0130,
		GetAlarmInputLow                         = 0x00360030,
		GetAlarmInputHigh                        = 0x00370030,

		GetVideoAlarmOn                          = 0x00300030,
		GetVideoAlarmOff                         = 0x00980030,
		GetVideoAlarmVal                         = 0x008a0130,
		GetContrastAlarmVal                      = 0x09250130,

		GetInputPinName                          = 0x01081430,
		GetRelaisName                            = 0x01091430,
		GetMonitorName                           = 0x028a1430,

		GetAlarmConnectOn                        = 0x003c0030,
		GetAlarmConnectOff                       = 0x003d0030,

		GetRelaisIdleOpen                        = 0x00460030,
		GetRelaisIdleClosed                      = 0x00470030,
		GetRelaisIdleVal                         = 0x00930130,

		GetRelaisOpMode                          = 0x00480130,
		GetRelaisOpModeBistable                  = 0x00490030,
		GetRelaisOpModeMonos05                   = 0x00500030,
		GetRelaisOpModeMonos1                    = 0x00510030,
		GetRelaisOpModeMonos2                    = 0x00a60030,
		GetRelaisOpModeMonos5                    = 0x00a70030,
		GetRelaisOpModeMonos10                   = 0x00a80030,
		GetRelaisOpModeMonos60                   = 0x024d0030,

		GetRelaisFollow                          = 0x00520130,
		GetRelaisFollowNone                      = 0x009f0030,
		GetRelaisFollowRemoteInput               = 0x010b0030,
		GetRelaisFollowConnection                = 0x00540030,
		GetRelaisFollowInput                     = 0x00550030,
		GetRelaisFollowVideoa                    = 0x00560030,
		GetRelaisFollowMotion                    = 0x00530030,
		GetRelaisFollowContrastAlarm             = 0x09270030,
		GetRelaisSwitch                          = 0x00940030,

		GetInputPinState                         = 0x01c00030,
		GetRelayOutputState                      = 0x01c10030,
		GetVideoAlarmState                       = 0x01c20030,
		GetContrastAlarmStateFlag                = 0x09260030,
		GetVideoTerminationResistorOn            = 0x02740030,
		GetVideoTerminationResistorOff           = 0x02750030,
		GetActivexReqBandwidthKb                 = 0x02760830,

		GetMasterSwitchInNbr                     = 0x01dd0830,

		GetAlarmConnectToIp                      = 0x00410830,
		GetAlarmConnectToIpStr                   = 0x00811030,
		GetRemotePassword                        = 0x010c0030,
		GetRemotePasswordDecoded                 = 0x010d0030,
		GetAutoConnectOn                         = 0x00a10030,
		GetAutoConnectOff                        = 0x00a20030,
		GetAutoConnectVal                        = 0x00a30130,

		GetVidEncoderOn                          = 0x02620030,
		GetVidEncoderOff                         = 0x02630030,
		GetVidDecoderOn                          = 0x02640030,
		GetVidDecoderOff                         = 0x02650030,

		GetMaxVidTxBandwidth                     = 0x01d10830,
		GetVidTxBandwidth                        = 0x01d20830,
		GetReqFastUpdate                         = 0x01d30030,
		GetVideoEncBitrate                       = 0x02140830,
		GetMaxVidTxBandwidthKbps                 = 0x01ed0830,

		GetVideoBandwidth                        = 0x00820830,
		GetVideoBandwidthKbps                    = 0x01ec0830,

		GetCamname                               = 0x00191430,
		GetAlarmString                           = 0x00901430,

		GetUnitName                              = 0x00241430,
		GetUnitId                                = 0x00251430,

		GetBrowserLanguageVal                    = 0x01e30130,
		GetBrowserLanguage1                      = 0x01e40030,
		GetBrowserLanguage2                      = 0x01e50030,
		GetBrowserLanguage3                      = 0x01e60030,
		GetBrowserLanguage4                      = 0x01e70030,
		GetBrowserLanguage5                      = 0x01e80030,

		GetBrowserDatetimeFormatVal              = 0x01e90130,
		GetBrowserDatetimeFormat1                = 0x01ea0030,
		GetBrowserDatetimeFormat2                = 0x01eb0030,
		/// <summary>
		/// This name repeats 0x01eb0030 of GetBrowserDatetimeFormat2, so the two names are one
		/// value.
		/// </summary>
		GetBrowserDatetimeFormat2Flag            = 0x01eb0030,

		GetDateWday                              = 0x00271030,
		GetDateDay                               = 0x00280130,
		GetDateMonth                             = 0x00290130,
		GetDateYear                              = 0x002a0230,
		GetTimeSec                               = 0x002b0130,
		GetTimeMin                               = 0x002c0130,
		GetTimeHrs                               = 0x002d0130,

		GetPasswordSettings                      = 0x028b1030,
		GetPasswordSettingsDecoded               = 0x028c1030,
		/// <summary>
		/// Declared in the Get section, but it holds 0x02890131, the same value as
		/// SetDefaultConnectionMode.
		/// </summary>
		SetDefaultConnectionModeOctet            = 0x02890131,
		GetBrowserVideoPresentationVal           = 0x01ee0130,
		GetMacAddress                            = 0x00bc0c30,

		GetMotionAlarmVal                        = 0x008b0130,
		GetMotionAlarmOn                         = 0x00310030,
		GetMotionAlarmOff                        = 0x00970030,
		GetMotionAlarmState                      = 0x01c30030,
		GetMotionDetectMask                      = 0x01e20c30,

		GetConfMotionSetDefaults                 = 0x00000030,
		GetMotionFlags                           = 0x02110c30,
		GetConfMotionCurrentBlocks               = 0x00000830,
		GetConfMotionThreshVectorLength          = 0x00000830,
		GetConfMotionThreshBlocks                = 0x00000830,
		GetConfMotionTemporalWindow              = 0x00000830,
		GetConfMotionSpatialWindow               = 0x00000830,
		GetConfMotionMaxObjects                  = 0x00000830,
		GetMotionObjectDirection                 = 0x02840130,

		GetTriUserTaskOnoff                      = 0x08000030,
		GetTriUserTaskVidResolution              = 0x08010830,
		GetTriUserTaskDbgOutput                  = 0x08020030,
		GetTriUserTaskParam                      = 0x08030c30,
		GetTriUserTaskData                       = 0x08040c30,

		GetEnableOsd                             = 0x08100130,
		GetDecoderMode                           = 0x08120130,

		GetForceHwReset                          = 0x01c40030,

		GetConfBoardReset                        = 0x00000030,
		GetConfBootApplicationMarker             = 0x00000830,

		GetStartpageBackgroundUrl                = 0x028d1030,
		GetStartpageLogoUrl                      = 0x028e1030,
		GetStartpagePresentationSwitches         = 0x028f0830,

		GetDynamicHtmlName                       = 0x02981030,
		GetDynamicHtmlData                       = 0x02990c30,

		GetHdMaxNumberOfPartitions               = 0x09000830,
		GetHdMaxSlicesPerTrack                   = 0x090a0830,
		GetHdMaxAlarmTracksPerPartition          = 0x09190830,
		/// <summary>
		/// This shares the upper half 0x0919 with the line above but differs in the third byte, so
		/// unlike the Set-side Void alias it is a distinct value.
		/// </summary>
		GetHdMaxAlarmTracksPerPartitionOctets    = 0x09190c30,

		GetHdPartitionFileInfo                   = 0x09010c30,
		GetHdFileInfo                            = 0x091d0030,
		GetHdReloadPartitionFileInfo             = 0x091e0c30,

		GetHdReplayStart                         = 0x09020430,
		GetHdReplayStop                          = 0x09030030,
		GetHdReplayStopTime                      = 0x09040c30,
		GetHdReplaySeekTime                      = 0x09050c30,
		GetHdReplaySeekIframe                    = 0x09070430,
		GetHdReplayEventInfo                     = 0x091f0c30,
		GetHdReplayPartitionEventInfo            = 0x091c0c30,

		GetHdMotionSamples                       = 0x00000c30,

		GetHdReplayFastIntraDelay                = 0x095e0830,
		GetHdReplayLive                          = 0x09630830,

		GetHdRecordingActive                     = 0x09080030,
		GetHdPartitionProp                       = 0x090b0c30,
		GetHdPartitionGeo                        = 0x090d0c30,
		GetHdRecorderTimetable                   = 0x090e0c30,
		GetHdRecorderHolidays                    = 0x090f0c30,
		GetHdAlarmTimetable                      = 0x09100c30,
		GetHdAlarmHolidays                       = 0x09110c30,
		GetHdAlarmPostSec                        = 0x09120830,
		GetHdAlarmPraeSec                        = 0x09180830,
		GetHdAlarmMotion                         = 0x09160030,
		GetHdAlarmInput                          = 0x09170030,
		GetHdTimeRecordingIntraOnly              = 0x09280130,
		GetHdAlarmRecordingIntraOnly             = 0x09290130,

		GetHdMgrStart                            = 0x09130030,
		GetHdMgrStop                             = 0x09140030,
		GetHdMgrSignalAlarm                      = 0x09150030,
		GetHdWriteTransparentData                = 0x091b0030,

		GetConfHdSizeMb                          = 0x00000830,
		GetHdPrintLog                            = 0x09230030,

// Optiline
		GetLedBlinking                           = 0x013d0030,

		GetTimezone                              = 0x024e0430,
		GetDayLightSaveTimeTable                 = 0x09870c30,
		GetDayLightSaveTime                      = 0x09880430,
		GetSummertime                            = 0x094d0030,

		GetNtpServerIp                           = 0x00001030,

		GetAlternativeAlarmIp                    = 0x03020830,
		GetNbrOfAlternativeAlarmIps              = 0x03030830,
		GetAlternativeRemotePwd                  = 0x03040030,
		GetConfAlternativeRemoteDecoded          = 0x00000030,

		GetMailfromIdentifier                    = 0x03081030,

		GetStdMediaEncapsulationProtokol         = 0x03090130,

// G.711 Audio 
		GetAudioG711                             = 0x000c0030,

// OSD
		GetNameStampVal                          = 0x00840130,
		/// <summary>
		/// This name repeats 0x00840130 of GetNameStampVal, so Enum.GetName returns only one of the
		/// two names for that value.
		/// </summary>
		GetNameStampValOctet                     = 0x00840130,
		GetNameStampOff                          = 0x001a0030,
		GetNameStampTop                          = 0x001b0030,
		GetNameStampBot                          = 0x001c0030,
		GetTimeStampOff                          = 0x001d0030,
		GetTimeStampTop                          = 0x001e0030,
		GetTimeStampBot                          = 0x001f0030,
		GetWatermark                             = 0x09240130,
		GetAlarmDispVal                          = 0x008e0130,

		GetVidInBrightness                       = 0x092a0130,
		GetVidInContrast                         = 0x092b0130,
		GetVidInSaturation                       = 0x092c0130,

// SNMP
		GetSnmpTrapsHost                         = 0x00b60030,
		GetSnmpTrapsHostStr                      = 0x00b70030,

// FTP

		GetFtpServerIp                           = 0x01191030,
		GetFtpServerIpStr                        = 0x011a1030,
		GetFtpServerLogin                        = 0x011b1030,
		GetFtpServerPassword                     = 0x011c1030,
		GetFtpServerPath                         = 0x011d1030,
		/// <summary>
		/// SetFtpServerUploadTime is 0x011e0831, so this pair differs in the third byte. The same
		/// holds for GetFtpServerIp (0x01191030) against SetFtpServerIp (0x01190831).
		/// </summary>
		GetFtpServerUploadTime                   = 0x011e1030,

// JPEG Postaction
		GetJpegpostFormatVal                     = 0x026d0130,
		GetJpegPostModeSingle                    = 0x02480030,
		GetJpegPostModeSeries                    = 0x02490030,
		GetJpegPostModeStamped                   = 0x024a0030,
		GetJpegPostModeVal                       = 0x024b0130,
		GetJpegPostNbr                           = 0x024c0130,

		GetJoinStreamNow                         = 0x01d40030,

		GetEthLink                               = 0x092d0130,
		GetDecShowFreeze                         = 0x092e0130,
		GetStampDecFreezeString                  = 0x092f1030,
		GetStampEncNoVideoString                 = 0x09301030,
		GetStampNoLinkString                     = 0x09311030,

		GetMpegAudioSamplingFreq                 = 0x09320830,
		GetStampAttrDecFreeze                     = 0x09330c30,
		GetStampAttrEncNoVideo                   = 0x09340c30,
		GetStampAttrNoLink                       = 0x09350c30,
		GetStampAttrName                         = 0x09360c30,
		GetStampAttrTime                         = 0x09370c30,
		GetStampAttrAlarm                        = 0x09380c30,
		GetLogo                                  = 0x09390130,

		GetHdSupportMpeg2IfrmRecording           = 0x093a0030,
		GetHdMpeg2Active                         = 0x093b0030,
		GetHdMpeg4Active                         = 0x093c0030,

		GetUdpRxReorderDepth                     = 0x09510830,
		GetUdpTxBurst                            = 0x09520830,
		GetUdpTxTos                              = 0x09530130,

		GetSyslogHostStr                         = 0x09501030,
		GetDecDisplaySource                      = 0x09580830,
		GetDecRecordingPartition                 = 0x09590830,

		GetIgmpReportDistance                    = 0x09600830,
		GetSendMotionInfo                        = 0x09620830,

		GetRamRecording                          = 0x09650830,
		GetVideoinStd                            = 0x09640130,

		GetHdLowLevelAccess                      = 0x09780c30,
		
		/// <summary>
		/// From here Set and Get names are mixed. Since every value is explicit, the order still
		/// changes nothing.
		/// </summary>
		SetMulticastGroupIp                      = 0x01b10831,
		/// <summary>
		/// This Str form carries 0x00 in the third byte, unlike SetIpStr (0x007c1031), and its Get
		/// form 0x01b40030 keeps it.
		/// </summary>
		SetMulticastGroupIpStr                   = 0x01b40031,
		SetMulticastTtl                          = 0x02670131,
		/// <summary>
		/// Val (0x009d) is a new number, while the two Flag lines below repeat the values of
		/// SetAlarmConnectOn and SetAlarmConnectOff.
		/// </summary>
		SetAlarmConnectVal                        = 0x009d0131,
		SetAlarmConnectOnFlag                     = 0x003c0031,	 
		SetAlarmConnectOffFlag                    = 0x003d0031,	 
		SetAlarmConnectFollowInp1                  = 0x03060031,
		SetAlarmConnectAssignToAlIp                = 0x030e0031,
		
		SetStreamingVal                            = 0x01b90131,

		SetStdMediaConnectionDirection             = 0x030c0131,
		SetMasterpwdChallenge                      = 0x013f0031,
		SetDyndnsServer                            = 0x030f0831,
		SetDyndnsTimeout                           = 0x03100831,
		SetDyndnsServerReply                       = 0x03111031,
		/// <summary>
		/// The port entries here, SetConfAlarmIpPort and SetDiscoverPort carry 0x02 in the third
		/// byte, as the multicast port entries do.
		/// </summary>
		SetLocalHttpPort                           = 0x09540231,
		SetConfAlarmIpPort                         = 0x00000231,
		SetAutodetectReplyGroup                    = 0x09560831,
		SetUnsolicitedAutodetectReplyTime          = 0x09570831,
		// OEM Parameter
		GetOemDeviceName                           = 0x097c1030,
		GetOemExtId                                = 0x097d0130,
		
		SetDiscoverPort                            = 0x09760231,
		SetDebugPrintId                            = 0x09790031,
		SetDebugPrintStr                           = 0x097a0031,
		GetMulticastGroupIp                      = 0x01b10830,
		GetMulticastGroupIpStr                   = 0x01b40030,
		GetMulticastTtl                          = 0x02670130,
		GetAlarmConnectVal                        = 0x009d0130,
		GetAlarmConnectOnFlag                     = 0x003c0030,	 
		GetAlarmConnectOffFlag                    = 0x003d0030,	 
		GetAlarmConnectFollowInp1                  = 0x03060030,
		/// <summary>
		/// This name repeats 0x03060030, the value of the line above.
		/// </summary>
		GetAlarmConnectFollowInp1Flag              = 0x03060030,
		
		GetStreamingVal                            = 0x01b90130,

		GetStdMediaConnectionDirection             = 0x030c0130,
		GetMasterpwdChallenge                      = 0x013f0030,
		GetDyndnsServer                            = 0x030f0830,
		GetDyndnsTimeout                           = 0x03100830,
		GetDyndnsServerReply                       = 0x03111030,
		GetLocalHttpPort                           = 0x09540230,
		GetConfAlarmIpPort                         = 0x00000230,
		GetAutodetectReplyGroup                    = 0x09560830,
		GetUnsolicitedAutodetectReplyTime          = 0x09570830,
		GetOemDeviceNameString                     = 0x097c1030,
		GetOemExtIdOctet                           = 0x097d0130,
		GetDiscoverPort                            = 0x09760230,
		GetDebugPrintId                            = 0x09790030,
		GetDebugPrintStr                           = 0x097a0030,


		/// <summary>
		/// Only this group of three has upper halves beginning 0xFF. ConnectTo and DisconnectFrom
		/// exceed int.MaxValue and are among the values that need the uint base type.
		/// </summary>
		ConnectTo = 0xFFCC0C31,
		DisconnectFrom = 0xFF0D0C31,

		/// <summary>
		/// Ends in 0x30 like the other Get names and carries 0x0c in the third byte, as its Connect
		/// and Disconnect neighbours do.
		/// </summary>
		GetActiveConnectionList = 0xFFC10C30,
	}

	/// <summary>
	/// Based on int so a value can be cast from an int directly. A number with no member here casts
	/// without error, but Enum.IsDefined returns false for it.
	/// </summary>
	public enum RtpPayloadType:int {
		/// <summary>
		/// 0 and 8 are the static RTP payload numbers for G.711 mu-law and A-law audio.
		/// </summary>
		RtpPayload_PCMU = 0,
		RtpPayload_PCMA = 8,
		/// <summary>
		/// 31, 32 and 33 are the static RTP numbers for H.261 video, MPEG-1/2 video and MPEG-2
		/// transport streams.
		/// </summary>
		RtpPayload_H261 = 31,
		RtpPayload_Mpeg2Video = 32,
		RtpPayload_Mpeg2Transport = 33,
		RtpPayload_Mpeg4Video = 34,
		/// <summary>
		/// 97 lies in the dynamic RTP range 96 to 127, which carries no fixed meaning in the
		/// standard.
		/// </summary>
		RtpPayload_Aux = 97,
		/// <summary>
		/// 255 is above 127, the largest value the 7-bit payload type field of an RTP header can
		/// hold.
		/// </summary>
		RtpPayload_RAW = 255,
	}

	public delegate void RcpCallback(object @object, RcpHeader hdr, RcpInputStream payload);

	/// <summary>
	/// Members are distinct powers of two, so options combine with | and are tested with &amp;:
	/// ReportDetails | UseMulticast = 9. Without a Flags attribute, ToString on 9 prints "9" rather
	/// than member names, and 0, meaning no option set, has no name.
	/// </summary>
	public enum ScanMode:int {
		ReportDetails	= 1,

		KeepDetails		= 2,

		KeepXmlDetails	= 4,

		UseMulticast	= 8,
	}
}
