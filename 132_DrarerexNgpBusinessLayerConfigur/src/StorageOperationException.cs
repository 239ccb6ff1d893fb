using System;
using System.Runtime.Serialization;

namespace Drarerex.Ngp.BusinessLayer.Configuration
{
  /// <summary>
  /// Операция с хранилищем настроек не удалась
  /// </summary>
  [Serializable]
  public class StorageOperationException : InvalidOperationException
  {
    #region ctors
    /// <summary>
    /// Public constructor. 
    /// </summary>
    public StorageOperationException()
    {
    }

    /// <summary>
    /// Public constructor.
    /// </summary>
    /// <param name="message">Exception message.</param>
    public StorageOperationException(String message)
      : base(message)
    {
    }

    /// <summary>
    /// Public constructor.
    /// </summary>
    /// <param name="message">Exception message.</param>
    /// <param name="innerException">Exception inner exception.</param>
    public StorageOperationException(String message, System.Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// Public constructor.
    /// </summary>
    /// <param name="info">Serialization Info.</param>
    /// <param name="context">Serialization Context.</param>
    public StorageOperationException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
    #endregion
  }
}
