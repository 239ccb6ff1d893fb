namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// Where the link line between an object and its map marker starts: nowhere, at the layout's channel or at the
    /// map's marker.
    /// </summary>
    internal enum LinkLineStartArea
    {
        Undefined,
        Layout,
        Map,
    }
}
