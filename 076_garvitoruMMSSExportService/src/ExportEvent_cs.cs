/*
 * Maps the ExportService module's IDL constants, one sealed class per constant. Each class has a
 * private constructor, so it is never instantiated and only its ConstVal is read. The EF_ group
 * and the ER_ group each start from zero and use distinct powers of two above it. Because of this,
 * values within one group can be OR-ed into a single Int32 without overlap.
 */
using System;
using System.Runtime.Serialization.Formatters;
using Ch.Elca.Iiop.Idl;
using garvito.ru.ORM;
using garvito.ru.MMSS.Export;

namespace garvito.ru.MMSS.ExportService {
/// <summary>
/// NONE shares the value 0 with ER_FULL_SUCCESS: both mean that no bit is set.
/// </summary>
[RepositoryID("IDL:garvito.ru/MMSS/ExportService/NONE:1.0")]
public sealed class NONE : IIdlEntity {
  public const System.Int32 ConstVal = 0;
  private NONE() {}
}
[RepositoryID("IDL:garvito.ru/MMSS/ExportService/EF_LOCAL_EXPORT:1.0")]
public sealed class EF_LOCAL_EXPORT : IIdlEntity {
  public const System.Int32 ConstVal = 1;
  private EF_LOCAL_EXPORT() {}
}
[RepositoryID("IDL:garvito.ru/MMSS/ExportService/EF_CLOUD_EXPORT:1.0")]
public sealed class EF_CLOUD_EXPORT : IIdlEntity {
  public const System.Int32 ConstVal = 2;
  private EF_CLOUD_EXPORT() {}
}
[RepositoryID("IDL:garvito.ru/MMSS/ExportService/EF_DELETE_LOCAL_FILES:1.0")]
public sealed class EF_DELETE_LOCAL_FILES : IIdlEntity {
  public const System.Int32 ConstVal = 4;
  private EF_DELETE_LOCAL_FILES() {}
}
/// <summary>
/// ER_FULL_SUCCESS is 0, so success is the absence of every failure bit rather than a bit of its
/// own.
/// </summary>
[RepositoryID("IDL:garvito.ru/MMSS/ExportService/ER_FULL_SUCCESS:1.0")]
public sealed class ER_FULL_SUCCESS : IIdlEntity {
  public const System.Int32 ConstVal = 0;
  private ER_FULL_SUCCESS() {}
}
[RepositoryID("IDL:garvito.ru/MMSS/ExportService/ER_LOCAL_FAILURE:1.0")]
public sealed class ER_LOCAL_FAILURE : IIdlEntity {
  public const System.Int32 ConstVal = 1;
  private ER_LOCAL_FAILURE() {}
}
[RepositoryID("IDL:garvito.ru/MMSS/ExportService/ER_CLOUD_FAILURE:1.0")]
public sealed class ER_CLOUD_FAILURE : IIdlEntity {
  public const System.Int32 ConstVal = 2;
  private ER_CLOUD_FAILURE() {}
}
[RepositoryID("IDL:garvito.ru/MMSS/ExportService/ER_LIMIT_FAILURE:1.0")]
public sealed class ER_LIMIT_FAILURE : IIdlEntity {
  public const System.Int32 ConstVal = 4;
  private ER_LIMIT_FAILURE() {}
}
/// <summary>
/// ER_OVERLOAD_FAILURE is the highest ER_ bit: OR-ing all four failure codes gives 1 | 2 | 4 | 8 =
/// 15.
/// </summary>
[RepositoryID("IDL:garvito.ru/MMSS/ExportService/ER_OVERLOAD_FAILURE:1.0")]
public sealed class ER_OVERLOAD_FAILURE : IIdlEntity {
  public const System.Int32 ConstVal = 8;
  private ER_OVERLOAD_FAILURE() {}
}
}
