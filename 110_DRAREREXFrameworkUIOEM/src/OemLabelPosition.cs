namespace DRAREREX.Framework.UI.OEM
{
    public static class OemLabelPosition
    {
        // vertical offset from top border for version label
        public static OemValue<int> VersionVerticalShift => OemValue<int>.UseDefaultValue;
    }
}
