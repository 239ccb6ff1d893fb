namespace DRAREREX.Framework.Contracts
{
  /// <summary>
  /// Represents controller component in MVC architecture.
  /// </summary>
  public interface IController
  {
    /// <summary>
    /// Returnes the state of the controller.
    /// </summary>
    bool IsStarted { get; }

    /// <summary>
    /// Initialize the controller.
    /// </summary>
    void Start();

    /// <summary>
    /// Stop the controller.
    /// </summary>
    void Stop();

    /// <summary>
    /// Suspend working the controller.
    /// </summary>
    void Suspend();

    /// <summary>
    /// Resume working the controller.
    /// </summary>
    void Resume();

    /// <summary>
    /// Binds controller to views and starts processing.
    /// </summary>
    void Bind();
    
  }
}
