/*
 * Describes one detector lane by number and direction, and lets code in this assembly fill the
 * enum direction from a raw integer.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Contract
{
    /// <summary>
    /// Полоса движения детектора.
    /// </summary>
    public class Lane
    {
        public int Id { get; set; }
        public TrafficDirection TrafficDirection { get; set; }
        internal int TrafficDirectionValue
        {
            set
            {
                // Inverts the raw value: 0 stores enum value 1 and any other number stores 0, so
                // writing 0 and reading back gives 1.
                this.TrafficDirection = (TrafficDirection)(value == 0 ? 1 : 0);
            }
            get
            {
                return (int)this.TrafficDirection;
            }
        }
    }
}
