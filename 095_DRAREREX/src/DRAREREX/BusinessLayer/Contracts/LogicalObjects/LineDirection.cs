namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    /// <summary>
    /// Crossing direction of a line.
    /// </summary>
    public enum LineDirection
    {
        /// <summary>
        /// Left vs Right
        /// </summary>
        Bidirectional,
        /// <summary>
        /// Counted one way only.
        /// </summary>
        Left,
        /// <summary>
        /// Counted the other way only.
        /// </summary>
        Right,
        /// <summary>
        /// Top vs Bottom
        /// </summary>
        Vertical,
        /// <summary>
        /// Used only by web cells.
        /// </summary>
        Segment,    //for web cell
        /// <summary>
        /// Used only by web cells.
        /// </summary>
        Vector,     //for web cell

        // Names other callers use for the first three.
        Both = Bidirectional,
        OneWay = Left,
        ReverseWay = Right,

        // older contract's name, for its callers (073 VelocityPrimitiveController): a line with no direction
        None = 6,

        // older contract's name, for its callers (133 LinePrimitive): a horizontal line, the counterpart of Vertical
        Horizontal = 7,

        // Names the line renderer (003 LinePrimitiveRenderer) uses for the first three.
        Forward = Left,
        Reverse = Right,
        Any = Bidirectional,

        // older contract's names, for its callers (003 LinePrimitiveRenderer): an end-of-line mark, and two
        // passage kinds drawn without the second, faded arrow
        End = 8,
        LegacyPassageRestrictionPermitted = 9,
        ExitTurnstile = 10,

        // The metadata drawer's names (003 DetectorMetadataDrawer) for the first two directions, and, older
        // contract's name, for its caller: a two-way stroke drawn with its forward arrow only
        LeftToRight = Left,
        RightToLeft = Right,
        Bilateral = 11,

        // older contract's names, for their callers (111 LineCreator, DetectorLineSegmentPrimitiveBuilder): a line
        // string left undirected, and a segment counted on each pass
        Undefined = None,
        Cycled = 12,

        // older contract's name, for its caller (111 DetectorPrimitiveController): a vertical segment, drawn on the 3D
        // view; the vertical-segment builder (111 DetectorVerticalLineSegmentPrimitiveBuilder) sets it as DoubleSide
        Z = 13,
        DoubleSide = Z
    }
}
