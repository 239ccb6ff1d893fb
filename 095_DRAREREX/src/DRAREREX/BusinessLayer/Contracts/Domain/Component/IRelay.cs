using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component;

/// <summary>
/// A relay component that can be switched and tested.
/// </summary>
public interface IRelay : IEquipmentComponent, IState
{
  /// <summary>
  /// Get current switch of relay
  /// </summary>
  bool GetCurrentSwitch();

  /// <summary>
  /// Switch on/off state of relay
  /// </summary>
  Task SwitchStateAsync();

  /// <summary>
  /// Test relay
  /// </summary>
  Task TestAsync();
}
