/*
 * Defines the IDL enums of the export interface, each bound to its repository ID for IIOP.NET.
 * CORBA sends an enum as the zero-based position of its member, so the member order here is the
 * wire contract. Inserting, removing or reordering a member silently shifts every later value the
 * peer sees. ESourceUsage is the type of MMSource.Usage, and EState, in the Session_package
 * namespace, is the type of Session.State.
 */
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop.MessageHandling;
using System;

namespace garvito.ru.MMSS.Export {
  [Serializable]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/ECameraPlace:1.0")]
  [Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
  public enum ECameraPlace {
    CEILING, WALL, GROUND
  }
}

namespace garvito.ru.MMSS.Export {
  [Serializable]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/EFisheyeDisplay:1.0")]
  [Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
  public enum EFisheyeDisplay {
    PTZ, PERIMETER
  }
}

namespace garvito.ru.MMSS.Export {
  [Serializable]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/EFrameFrequency:1.0")]
  [Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
  public enum EFrameFrequency {
    FF_ORIGINAL, FF_HALF, FF_QUARTER, FF_OCTANT
  }
}

namespace garvito.ru.MMSS.Export {
  [Serializable]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/EOutputFormat:1.0")]
  [Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
  public enum EOutputFormat {
    /// <summary>
    /// OF_MP4 is last, so it travels as 5. A new format has to go after it to keep existing values.
    /// </summary>
    OF_JPG, OF_PDF, OF_MKV, OF_AVI, OF_EXE, OF_MP4
  }
}

namespace garvito.ru.MMSS.Export {
  [Serializable]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/EPdfLayout:1.0")]
  [Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
  public enum EPdfLayout {
    PL_PORTRAIT, PL_LANDSCAPE
  }
}

namespace garvito.ru.MMSS.Export {
  [Serializable]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/ESettingKey:1.0")]
  [Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
  public enum ESettingKey {
    /// <summary>
    /// There are 48 keys, numbered 0 to 47. For example, MAX_FILE_SIZE is sent as 4 and CLIENT_OS
    /// as 47, so new keys belong at the end.
    /// </summary>
    FILE_NAME, FILE_FORMAT, USER_NAME, USER_PASSWORD, MAX_FILE_SIZE, START_TIME, END_TIME, DATA_WAIT_TIME, VIDEO_CODEC, VIDEO_QUALITY, AUDIO_CODEC, AUDIO_QUALITY, FRAME_FREQUENCY, CROP_AREA, MASK_SPACE, COMMENTARY, TIMESTAMP_FORMAT, BACKGROUND_IMAGE, SNAPSHOT_PLACE, COMMENT_PLACE, TIMESTAMP_PLACE, FONT_INFO, TEXT_COLOR, PDF_LAYOUT, BURN_SUBTITLE, PASSWORD_HASH, WATERMARK_IMAGE, WATERMARK_PLACE, WATERMARK_OPACITY, FACE_INFO, PLATE_INFO, APPLY_MASK, FISHEYE_INFO, TIME_COMMENTS, TIME_MASKS, STITCHING_INFO, TEXT_PLACE, NATIVE_BL_INFO, TIMELINE_MASK, TIMELAPSE_INFO, TIMEZONE_OFFSET, MASK_DETECTOR, HOME_CONTAINER, INVERT_MASK, TRACK_COLOR, MAKE_SIGNATURE, CLIENT_LANGUAGE, CLIENT_OS
  }
}

namespace garvito.ru.MMSS.Export {
  [Serializable]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/ESourceUsage:1.0")]
  [Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
  public enum ESourceUsage {
    USUAL, MASK, TRACK
  }
}

namespace garvito.ru.MMSS.Export.Session_package {
  [Serializable]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/Session/EState:1.0")]
  [Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
  public enum EState {
    /// <summary>
    /// EC_NONE is position 0, and the other states follow in order up to EC_NODATA at 6.
    /// </summary>
    EC_NONE, EC_STARTED, EC_STOPPED, EC_CORRUPTED, EC_NOSPACE, EC_EXISTS, EC_NODATA
  }
}
