using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Mmexport {

	#region Enums
    /// <summary>
    /// Качество экспортируемого видео
    /// </summary>
    public enum EQuality {
      /// <summary>
      /// Zero is the proto3 default, so export settings without a quality read as CBestQuality. The
      /// order of the numbers is not a strict quality scale: CMedium is 7.
      /// </summary>
      [pbr::OriginalName("C_BEST_QUALITY")] CBestQuality = 0,
      [pbr::OriginalName("C_FINE_QUALITY")] CFineQuality = 1,
      [pbr::OriginalName("C_GOOD_QUALITY")] CGoodQuality = 2,
      [pbr::OriginalName("C_NORMAL")] CNormal = 3,
      [pbr::OriginalName("C_SMALL_SIZE")] CSmallSize = 4,
      [pbr::OriginalName("C_TINY_SIZE")] CTinySize = 5,
      [pbr::OriginalName("C_BEST_SIZE")] CBestSize = 6,
      [pbr::OriginalName("C_MEDIUM")] CMedium = 7,
    }

    /// <summary>
    /// Разрешение
    /// </summary>
    public enum EResolution {
      /// <summary>
      /// R0X0 is zero and so the default when no resolution is sent. Values are indexes and not
      /// pixel counts: R1920X1080 is 8.
      /// </summary>
      [pbr::OriginalName("R_0x0")] R0X0 = 0,
      [pbr::OriginalName("R_320x240")] R320X240 = 1,
      [pbr::OriginalName("R_426x240")] R426X240 = 2,
      [pbr::OriginalName("R_640x360")] R640X360 = 3,
      [pbr::OriginalName("R_640x480")] R640X480 = 4,
      [pbr::OriginalName("R_854x480")] R854X480 = 5,
      [pbr::OriginalName("R_1024x768")] R1024X768 = 6,
      [pbr::OriginalName("R_1280x720")] R1280X720 = 7,
      [pbr::OriginalName("R_1920x1080")] R1920X1080 = 8,
      [pbr::OriginalName("R_2560x1440")] R2560X1440 = 9,
      [pbr::OriginalName("R_3840x2160")] R3840X2160 = 10,
    }

    /// <summary>
    /// Частота кадров
    /// </summary>
    public enum EFrameFrequency {
      /// <summary>
      /// Оригинальная
      /// </summary>
      [pbr::OriginalName("FF_ORIGINAL")] FfOriginal = 0,
      /// <summary>
      /// Половина
      /// </summary>
      [pbr::OriginalName("FF_HALF")] FfHalf = 1,
      /// <summary>
      /// Четверть
      /// </summary>
      [pbr::OriginalName("FF_QUARTER")] FfQuarter = 2,
      /// <summary>
      /// Восьмая
      /// </summary>
      [pbr::OriginalName("FF_OCTANT")] FfOctant = 3,
    }

    /// <summary>
    /// Область обработки FisheyeDewarping
    /// </summary>
    public enum EFisheyeDisplay {
      /// <summary>
      /// Центр
      /// </summary>
      [pbr::OriginalName("FD_PTZ")] FdPtz = 0,
      /// <summary>
      /// Периметр
      /// </summary>
      [pbr::OriginalName("FD_PERIMETER")] FdPerimeter = 1,
    }

    /// <summary>
    /// Место расположения камеры для FisheyeDewarping
    /// </summary>
    public enum ECameraPlace {
      /// <summary>
      /// На потолке
      /// </summary>
      [pbr::OriginalName("CP_CEILING")] CpCeiling = 0,
      /// <summary>
      /// На стене
      /// </summary>
      [pbr::OriginalName("CP_WALL")] CpWall = 1,
      /// <summary>
      /// На полу
      /// </summary>
      [pbr::OriginalName("CP_GROUND")] CpGround = 2,
    }

    /// <summary>
    /// Выравнивание текста
    /// </summary>
    public enum ETextAlignH {
      /// <summary>
      /// Zero is the proto3 default, so text with no alignment set is centred horizontally.
      /// </summary>
      [pbr::OriginalName("H_CENTER")] HCenter = 0,
      [pbr::OriginalName("H_LEFT")] HLeft = 1,
      [pbr::OriginalName("H_RIGHT")] HRight = 2,
    }

    /// <summary>
    /// Вертикальное выравнивание текста
    /// </summary>
    public enum ETextAlignV {
      /// <summary>
      /// The vertical default is the bottom (zero), not the centre, unlike the horizontal
      /// alignment.
      /// </summary>
      [pbr::OriginalName("V_BOTTOM")] VBottom = 0,
      [pbr::OriginalName("V_CENTER")] VCenter = 1,
      [pbr::OriginalName("V_TOP")] VTop = 2,
    }

    /// <summary>
    /// Состояние процесса экспорта
    /// </summary>
    public enum EState {
      /// <summary>
      /// SNone is zero and so what an unset state reads as. The numbers follow the order a job
      /// passes through, from running to completed to removed.
      /// </summary>
      [pbr::OriginalName("S_NONE")] SNone = 0,
      [pbr::OriginalName("S_RUNNING")] SRunning = 1,
      [pbr::OriginalName("S_COMPLETED")] SCompleted = 2,
      [pbr::OriginalName("S_REMOVED")] SRemoved = 3,
      // Names the client's export sessions use: a snapshot being written is running, a written one completed.
      [pbr::OriginalName("S_RUNNING", PreferredAlias = false)] Downloading = 1,
      [pbr::OriginalName("S_COMPLETED", PreferredAlias = false)] Completed = 2,
      // older contract's name, for its callers (038 SystemEvents/ExportEvent.cs)
      [pbr::OriginalName("S_INVALID")] Invalid = 4,
    }

    /// <summary>
    /// Способ печати PDF
    /// </summary>
    public enum EPdfLayout {
      /// <summary>
      /// В портретном режиме
      /// </summary>
      [pbr::OriginalName("PL_PORTRAIT")] PlPortrait = 0,
      /// <summary>
      /// В альбомном режиме
      /// </summary>
      [pbr::OriginalName("PL_LANDSCAPE")] PlLandscape = 1,
    }

	#endregion

}
