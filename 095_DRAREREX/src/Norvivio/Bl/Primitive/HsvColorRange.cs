namespace Norvivio.Bl.Primitive
{
    /// <summary>
    /// The range's two ends as colours, as the colour-range pickers read and set them: Min holds each of hue,
    /// saturation and value at its lower end, Max at its upper end.
    /// </summary>
    public sealed partial class HsvColorRange
    {
        public HsvColor Min
        {
            get { return new HsvColor { Hue = Hue?.Min ?? 0, Saturation = Saturation?.Min ?? 0, Value = Value?.Min ?? 0 }; }
            set
            {
                (Hue ??= new Types.ValueRange()).Min = value.Hue;
                (Saturation ??= new Types.ValueRange()).Min = value.Saturation;
                (Value ??= new Types.ValueRange()).Min = value.Value;
            }
        }

        public HsvColor Max
        {
            get { return new HsvColor { Hue = Hue?.Max ?? 0, Saturation = Saturation?.Max ?? 0, Value = Value?.Max ?? 0 }; }
            set
            {
                (Hue ??= new Types.ValueRange()).Max = value.Hue;
                (Saturation ??= new Types.ValueRange()).Max = value.Saturation;
                (Value ??= new Types.ValueRange()).Max = value.Value;
            }
        }
    }
}
