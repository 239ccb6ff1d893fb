namespace garvito.ngp.mmss.Monitor
{
    /// <summary>One level of a view's scalar data (e.g. a sound level), by its id.</summary>
    public struct ScalarObject
    {
        public int id;
        public double value;
    }
}
