/*
 * Enumerates three host power states, On, Battery and Ups, which take the default underlying
 * values 0, 1 and 2.
 */
namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board {
    public enum HostPowerStatus {
        On,
        Battery,
        Ups
    }
}
