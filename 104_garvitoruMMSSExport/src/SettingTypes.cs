/*
 * Declares CORBA data types, mapped from IDL for the IIOP.NET remoting library, that describe
 * export settings. Integer and string constants are wrapped in classes that cannot be
 * instantiated, and plain structs carry font, file, focus, fisheye, stitching, native BL and
 * timelapse parameters. Each struct's public fields are marshalled in the order given by
 * ExplicitSerializationOrderNr, not by declaration order or memory layout, and each type is
 * identified on the wire by its RepositoryID. None of the types hold logic or shared state:
 * constructors only copy their arguments into fields, and a default-constructed struct leaves
 * strings and arrays null.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Ch.Elca.Iiop.Idl;
using omg.org;
using omg.org.CORBA;
using omg.org.PortableServer;


namespace garvito.ru.MMSS.Export
{
/* Bit flags for FontInfo.Style */
[RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/FS_NORMAL:1.0")]
public sealed class FS_NORMAL : IIdlEntity
{
    /// <summary>
    /// No bits are set. Because it is zero, a bitwise AND cannot detect it; it means plain text
    /// only when Style equals 0 exactly.
    /// </summary>
    public const Int32 ConstVal=0;
    /// <summary>
    /// The private constructor stops the class from being instantiated, so it exists only to carry
    /// the constant and its repository ID.
    /// </summary>
    private FS_NORMAL() { }
}

[RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/FS_BOLD:1.0")]
public sealed class FS_BOLD : IIdlEntity
{
    /// <summary>
    /// Each style constant is a distinct power of two, so they combine with OR: FS_BOLD | FS_ITALIC
    /// gives 3, and adding FS_UNDERLINE gives 7.
    /// </summary>
    public const Int32 ConstVal=1;
    private FS_BOLD() { }
}

[RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/FS_ITALIC:1.0")]
public sealed class FS_ITALIC : IIdlEntity
{
    public const Int32 ConstVal=2;
    private FS_ITALIC() { }
}

[RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/FS_UNDERLINE:1.0")]
public sealed class FS_UNDERLINE : IIdlEntity
{
    public const Int32 ConstVal=4;
    private FS_UNDERLINE() { }
}

[RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/FS_STRIKETHROUGH:1.0")]
public sealed class FS_STRIKETHROUGH : IIdlEntity
{
    /// <summary>
    /// This is the highest flag defined, so any Style value above 15 has bits that none of these
    /// constants name.
    /// </summary>
    public const Int32 ConstVal=8;
    private FS_STRIKETHROUGH() { }
}

/*^#
Стиль шрифта:
Размер значим для рисования текста*/
[Serializable]
[StructLayout(LayoutKind.Auto)]
[ExplicitSerializationOrdered]
[IdlStruct]
[RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/FontInfo:1.0")]
public struct FontInfo : IIdlEntity
{
/// <summary>
/// The parameter names match the field names, so each assignment needs this. to reach the field
/// rather than the argument.
/// </summary>
public FontInfo(
    String Path
    ,String Face
    ,Int32 Index
    ,Single Size
    ,Int32 Style
    )
{
    this.Path = Path;
    this.Face = Face;
    this.Index = Index;
    this.Size = Size;
    // Style is stored as given and is expected to be an OR of the FS_ constants, e.g. FS_ITALIC |
    // FS_STRIKETHROUGH = 10; nothing here rejects other bits.
    this.Style = Style;
}
/*^#
Путь к файлу шрифта в файловом хранилище*/
    [StringValue()][ExplicitSerializationOrderNr(0)][WideChar(true)]public String Path;
    /*^#
Имя шрифта в файле*/
    [StringValue()][ExplicitSerializationOrderNr(1)][WideChar(true)]public String Face;
    /*^#
Номер шрифта в файле*/
    [ExplicitSerializationOrderNr(2)]public Int32 Index;
    /// <summary>
    /// The size is a 32-bit float, and no unit or range is checked here.
    /// </summary>
    [ExplicitSerializationOrderNr(3)]public Single Size;
    /*^#
Битовая маска*/
    [ExplicitSerializationOrderNr(4)]public Int32 Style;
}

/*^#
Файл связанный с записью*/
[Serializable]
[StructLayout(LayoutKind.Auto)]
[ExplicitSerializationOrdered]
[IdlStruct]
[RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/YieldFile:1.0")]
public struct YieldFile : IIdlEntity
{
public YieldFile(
    String Path
    ,String MinTimestamp
    ,String MaxTimestamp
    ,String MimeType
    )
{
    this.Path = Path;
    this.MinTimestamp = MinTimestamp;
    this.MaxTimestamp = MaxTimestamp;
    this.MimeType = MimeType;
}
/*^#
Путь к файлу в файловом хранилище*/
    [StringValue()][ExplicitSerializationOrderNr(0)][WideChar(true)]public String Path;
    /*^#
Минимальное UTC время в строковом представлении. Формат шаблон: YmdH:MSQ200000001.00000000
Ymd (в файловом хранилище будет использоваться данное время, т.е. имя файла данных будет иметь выше указанное имя)
Час:Минута:Секунда.Кадр
Пример: 20150622:121408000.000000000 (UTC Local Time)*/
    [StringValue()][ExplicitSerializationOrderNr(1)][WideChar(false)]public String MinTimestamp;
    /*^#
Максимальное UTC время (не включительно) в строковом представлении. Формат шаблон: YmdH:MSQ200000001.00000000
Ymd (в файловом хранилище будет использоваться данное время, т.е. имя файла данных будет иметь выше указанное имя)
Час:Минута:Секунда.Кадр
Пример: 20150622:121408999.999999999 (UTC Local Time)*/
    [StringValue()][ExplicitSerializationOrderNr(2)][WideChar(false)]public String MaxTimestamp;
    /*^#
Mime сообщения*/
    [StringValue()][ExplicitSerializationOrderNr(3)][WideChar(false)]public String MimeType;
}

/*^#
Структура соответствующая LoadedImage
Обязательные поля:
Item,Image*/
[Serializable]
[StructLayout(LayoutKind.Auto)]
[ExplicitSerializationOrdered]
[IdlStruct]
[RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/FocusObject:1.0")]
public struct FocusObject : IIdlEntity
{
/// <summary>
/// The three values are stored as given, with no check that Item and Image, marked as required
/// above, are actually filled.
/// </summary>
public FocusObject(
    garvito.ru.Notification.Guid Item//ID объекта
    ,garvito.ru.Notification.Guid Image//ID потока
    ,ViewArea Area//позиция, к которой должна переместиться камера (уголки прямоугольника)
    )
{
    this.Item = Item;
    this.Image = Image;
    this.Area = Area;
}
/*^#
ID объекта*/
    [ExplicitSerializationOrderNr(0)]public garvito.ru.Notification.Guid Item;
    /*^#
ID потока*/
    [ExplicitSerializationOrderNr(1)]public garvito.ru.Notification.Guid Image;
    /*^#
позиция, к которой должна переместиться камера (облось интереса)*/
    [ExplicitSerializationOrderNr(2)]public ViewArea Area;
}

/// <summary>
/// The string constants use WideChar(false), so they travel as narrow IDL strings, unlike the wide
/// Path and Face fields of FontInfo.
/// </summary>
[RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/FISHEYE_STANDART:1.0")]
public sealed class FISHEYE_STANDART : IIdlEntity
{
    /// <summary>
    /// The spelling Standart is part of the value, so a comparison against a corrected spelling
    /// would not match.
    /// </summary>
    [WideChar(false)][StringValue]public const String ConstVal="Standart";
    private FISHEYE_STANDART() { }
}

[RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/FISHEYE_AUTO_CALIBRATED:1.0")]
public sealed class FISHEYE_AUTO_CALIBRATED : IIdlEntity
{
    [WideChar(false)][StringValue]public const String ConstVal="AutoCalibrated";
    private FISHEYE_AUTO_CALIBRATED() { }
}

/*^#
Структура соответствующая комплексу ключей для фишай камеры:
"fisheye-left","fisheye-right","fisheye-top","fisheye-bottom","fisheye-fov","fisheye-pan","fisheye-tilt","fisheye-viewAngle","fisheye-destWidth","fisheye-destHeight",fisheye-camera-place","fisheye-camera-lens","fisheye-display"*/
[Serializable]
[StructLayout(LayoutKind.Auto)]
[ExplicitSerializationOrdered]
[IdlStruct]
[RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/FisheyeInfo:1.0")]
public struct FisheyeInfo : IIdlEntity
{
/// <summary>
/// The thirteen arguments come in the same order as serialization numbers 0 to 12, so positional
/// calls line up with the wire layout.
/// </summary>
public FisheyeInfo(
    Single Left
    ,Single Right
    ,Single Top
    ,Single Bottom
    ,Single FOV
    ,Single Pan
    ,Single Tilt
    ,Single ViewAngle
    ,Int32 DestWidth
    ,Int32 DestHeight
    ,ECameraPlace CameraPlace
    ,String CameraLens
    ,EFisheyeDisplay DisplayMode
    )
{
    this.Left = Left;
    this.Right = Right;
    this.Top = Top;
    this.Bottom = Bottom;
    this.FOV = FOV;
    this.Pan = Pan;
    this.Tilt = Tilt;
    this.ViewAngle = ViewAngle;
    this.DestWidth = DestWidth;
    this.DestHeight = DestHeight;
    this.CameraPlace = CameraPlace;
    this.CameraLens = CameraLens;
    this.DisplayMode = DisplayMode;
}
    /// <summary>
    /// Every field from Left to ViewAngle is a 32-bit float; inserting a field or renumbering one
    /// shifts every later field on the wire and breaks peers built from the same IDL.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]public Single Left;
    [ExplicitSerializationOrderNr(1)]public Single Right;
    [ExplicitSerializationOrderNr(2)]public Single Top;
    [ExplicitSerializationOrderNr(3)]public Single Bottom;
    [ExplicitSerializationOrderNr(4)]public Single FOV;
    [ExplicitSerializationOrderNr(5)]public Single Pan;
    [ExplicitSerializationOrderNr(6)]public Single Tilt;
    [ExplicitSerializationOrderNr(7)]public Single ViewAngle;
    [ExplicitSerializationOrderNr(8)]public Int32 DestWidth;
    [ExplicitSerializationOrderNr(9)]public Int32 DestHeight;
    /// <summary>
    /// The enum fields go over IIOP as IDL enums encoded by ordinal, so adding or reordering
    /// members of ECameraPlace or EFisheyeDisplay must be matched on both ends.
    /// </summary>
    [ExplicitSerializationOrderNr(10)]public ECameraPlace CameraPlace;
    /// <summary>
    /// CameraLens is the only string in this struct and is sent as a narrow string.
    /// </summary>
    [StringValue()][ExplicitSerializationOrderNr(11)][WideChar(false)]public String CameraLens;
    [ExplicitSerializationOrderNr(12)]public EFisheyeDisplay DisplayMode;
}

/// <summary>
/// StitchingInfo mixes 64-bit doubles with 32-bit ints and nests Size and ViewArea structs, which
/// are marshalled inline at their order numbers.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Auto)]
[ExplicitSerializationOrdered]
[IdlStruct]
[RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/StitchingInfo:1.0")]
public struct StitchingInfo : IIdlEntity
{
public StitchingInfo(
    Int32 StitchingId
    ,double[] IntrinsicCameraMatrix
    ,double[] RotationMatrix
    ,Size ImageSize
    ,double Brightness
    ,ViewArea CropArea
    ,double Ratio
    ,Int32 WarpType
    )
{
    this.StitchingId = StitchingId;
    // Arrays are reference types, so the struct shares the caller's array, and later changes to
    // that array show through in the struct.
    this.IntrinsicCameraMatrix = IntrinsicCameraMatrix;
    this.RotationMatrix = RotationMatrix;
    this.ImageSize = ImageSize;
    this.Brightness = Brightness;
    this.CropArea = CropArea;
    this.Ratio = Ratio;
    this.WarpType = WarpType;
}
    [ExplicitSerializationOrderNr(0)]public Int32 StitchingId;
    /// <summary>
    /// IdlArray(0,9) declares dimension 0 of a fixed-length IDL array of nine elements, so each
    /// matrix is sent as exactly nine doubles with no length prefix.
    /// </summary>
    [IdlArray(0,9)][ExplicitSerializationOrderNr(1)]public double[] IntrinsicCameraMatrix;
    [IdlArray(0,9)][ExplicitSerializationOrderNr(2)]public double[] RotationMatrix;
    [ExplicitSerializationOrderNr(3)]public Size ImageSize;
    [ExplicitSerializationOrderNr(4)]public double Brightness;
    [ExplicitSerializationOrderNr(5)]public ViewArea CropArea;
    [ExplicitSerializationOrderNr(6)]public double Ratio;
    /// <summary>
    /// WarpType is a plain Int32 rather than an enum, so no set of allowed values is enforced here.
    /// </summary>
    [ExplicitSerializationOrderNr(7)]public Int32 WarpType;
}

/*^#
Информация нативного BL*/
[Serializable]
[StructLayout(LayoutKind.Auto)]
[ExplicitSerializationOrdered]
[IdlStruct]
[RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/SNativeBLInfo:1.0")]
public struct SNativeBLInfo : IIdlEntity
{
public SNativeBLInfo(
    String Endpoints
    ,String AuthToken
    ,String Login
    ,String Password
    )
{
    // The four strings are stored as passed, and none of them is validated or transformed.
    this.Endpoints = Endpoints;
    this.AuthToken = AuthToken;
    this.Login = Login;
    this.Password = Password;
}
    /// <summary>
    /// Endpoints is a single narrow string rather than an IDL sequence.
    /// </summary>
    [StringValue()][ExplicitSerializationOrderNr(0)][WideChar(false)]public String Endpoints;
    [StringValue()][ExplicitSerializationOrderNr(1)][WideChar(false)]public String AuthToken;
    [StringValue()][ExplicitSerializationOrderNr(2)][WideChar(false)]public String Login;
    /// <summary>
    /// Login and Password follow AuthToken in wire order, so a reader must consume all four strings
    /// in sequence even when some are empty.
    /// </summary>
    [StringValue()][ExplicitSerializationOrderNr(3)][WideChar(false)]public String Password;
}

/*^#
Структура соответствующая комплексу ключей для timelapse камеры:
"timelapse-fps","timelapse-speed"*/
[Serializable]
[StructLayout(LayoutKind.Auto)]
[ExplicitSerializationOrdered]
[IdlStruct]
[RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/STimelapseInfo:1.0")]
public struct STimelapseInfo : IIdlEntity
{
public STimelapseInfo(
    Single Fps
    ,Single Speed
    )
{
    // Both arguments are copied unchanged, so a zero or negative Fps or Speed is kept as is.
    this.Fps = Fps;
    this.Speed = Speed;
}
    /// <summary>
    /// Fps and Speed are 32-bit floats at orders 0 and 1, and no range check applies to either.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]public Single Fps;
    [ExplicitSerializationOrderNr(1)]public Single Speed;
}
}
