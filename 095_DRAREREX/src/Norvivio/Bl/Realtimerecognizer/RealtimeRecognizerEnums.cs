using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Realtimerecognizer
{
    /// <summary>
    ///Тип данных, который задан в дескрипторе
    /// </summary>
    public enum DataType {
      /// <summary>
      /// Values are the protobuf wire numbers, so an existing member must keep its number; a new
      /// kind takes an unused one.
      /// </summary>
      [pbr::OriginalName("DT_ImageFace")] DtImageFace = 0,
      [pbr::OriginalName("DT_ImagesFood")] DtImagesFood = 1,
      [pbr::OriginalName("DT_Plate")] DtPlate = 2,
      [pbr::OriginalName("DT_Vector")] DtVector = 3,
    }

    /// <summary>
    ///Какому списку принадлежит объект
    /// </summary>
    public enum EListType {
      /// <summary>
      /// Zero is the proto3 default, so a list type that is never set reads as EltAny.
      /// </summary>
      [pbr::OriginalName("ELT_Any")] EltAny = 0,
      [pbr::OriginalName("ELT_Face")] EltFace = 1,
      [pbr::OriginalName("ELT_LPR")] EltLpr = 2,
      [pbr::OriginalName("ELT_Food")] EltFood = 3,
      /// <summary>
      /// EltUnknown sits at 1000, well apart from the real list kinds, so new kinds can take
      /// numbers after 3.
      /// </summary>
      [pbr::OriginalName("ELT_Unknown")] EltUnknown = 1000,
      // The alert thumbnail's names (034 AlertThumbnail) for the face and plate recognizers' lists
      [pbr::OriginalName("ELT_Face", PreferredAlias = false)] FaceRecognizerList = 1,
      [pbr::OriginalName("ELT_LPR", PreferredAlias = false)] LicensePlateRecognizerList = 2,
      /// <summary>
      /// The name 017's recognizer proxy gives the face lists.
      /// </summary>
      [pbr::OriginalName("ELT_Face", PreferredAlias = false)] Faces = 1,
    }

    /// <summary>
    ///Тип распознавания 
    /// </summary>
    public enum EPacketStatus {
      /// <summary>
      ///Передается серия, то есть последовательная отправка нескольких пакетов для обработки.
      ///Подразумевается, что клиент в последнем обработанном пакете получит EPS_LAST
      /// </summary>
      [pbr::OriginalName("EPS_SEQUENTIAL")] EpsSequential = 0,
      /// <summary>
      ///Последняя отправка 
      /// </summary>
      [pbr::OriginalName("EPS_LAST")] EpsLast = 1,
    }
}
