/*
 * Two plain records of string properties. SourceWithRegion repeats Source's four fields and adds
 * RegionId, but it does not derive from Source, so neither converts to the other.
 */
namespace DRAREREX.Intellect.DataTypes
{
    public class Source
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public string DetectorId { get; set; }
    }

    public class SourceWithRegion
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public string DetectorId { get; set; }
        public string RegionId { get; set; }
    }
}
