using System;
using System.Runtime.Serialization;

namespace Drarerex.Ngp.BusinessLayer.Configuration
{
  /// <summary>
  /// Настройка попыталась сохраниться, но они уже устарели, или их значение изменилось
  /// </summary>
  [Serializable]
  public class SettingsExpiredException : ApplicationException
  {
    #region ctors
    /// <summary>
    /// Public constructor. 
    /// </summary>
    public SettingsExpiredException()
    {
    }

    /// <summary>
    /// Public constructor.
    /// </summary>
    /// <param name="message">Exception message.</param>
    public SettingsExpiredException(String message)
      : base(message)
    {
    }

    /// <summary>
    /// Public constructor.
    /// </summary>
    /// <param name="message">Exception message.</param>
    /// <param name="innerException">Exception inner exception.</param>
    public SettingsExpiredException(String message, System.Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// Public constructor.
    /// </summary>
    /// <param name="info">Serialization Info.</param>
    /// <param name="context">Serialization Context.</param>
    public SettingsExpiredException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
    #endregion
  }
}
