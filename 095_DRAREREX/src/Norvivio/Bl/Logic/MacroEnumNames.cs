using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Logic
{
  // Enums moved out of Macro.g.cs so that the older contract's values can stand beside the current ones.
  public sealed partial class RecognitionMacroCondition
  {
    public static partial class Types
    {
      public enum DetectionType {
        [pbr::OriginalName("DT_Face")] DtFace = 0,
        [pbr::OriginalName("DT_Plate")] DtPlate = 1,
        // older contract's name, for its callers (133 EventFilterPropertyView)
        [pbr::OriginalName("DT_Attribute")] Attribute = 2,
      }
    }
  }

  public sealed partial class StatisticsCondition
  {
    public static partial class Types
    {
      public enum Trend {
        [pbr::OriginalName("ET_NONE")] EtNone = 0,
        [pbr::OriginalName("ET_RISING")] EtRising = 1,
        [pbr::OriginalName("ET_FALLING")] EtFalling = 2,
        [pbr::OriginalName("ET_LEAVING")] EtLeaving = 3,
        // older contract's name, for its callers (133 EventSourceTreeBuilder)
        [pbr::OriginalName("ET_HIGH")] High = 4,
      }
    }
  }
}
