/*
 * Processing category of a device node segment style, with the explicit values Alarm 0, Warning 1
 * and Normal 2.
 */
namespace DRAREREX.System.Map.Contracts
{
    public enum ProcessingType { Alarm = 0, Warning = 1, Normal = 2 };
}
