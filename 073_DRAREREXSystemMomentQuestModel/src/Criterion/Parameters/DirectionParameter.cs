/*
 * Stores a direction as a collection of angular sectors for a serializable criterion parameter,
 * each sector a pair of start and end angles in degrees. A new instance starts with eight
 * 45-degree sectors centred on 0, 45, 90 and so on up to 315. The first runs from -22.5 to 22.5 so
 * that it spans zero. The sectors are written and read as one array entry, and equality and
 * hashing ignore sector order.
 */
namespace DRAREREX.System.MomentQuest.Model.Criterion.Parameters
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using global::System.Linq;
    using global::System.Runtime.Serialization;
    using Framework.Utility;
    using Framework.UI.Utility;

    [Serializable]
    public class DirectionParameter : SerializableParameter
    {
        private const string ENTRY_DIRECTION = "Direction";

        /// <summary>
        /// Typed as a sequence so the setter accepts any enumerable, and ToArray at save time takes
        /// a snapshot of it. Equals and GetHashCode enumerate it more than once.
        /// </summary>
        private IEnumerable<Pair<float, float>> _sectors;

        public DirectionParameter()
        {
            _sectors = new List<Pair<float, float>>
            {
                new Pair<float, float>(-22.5f, 22.5f),
                new Pair<float, float>(22.5f, 67.5f),
                new Pair<float, float>(67.5f, 112.5f),
                new Pair<float, float>(112.5f, 157.5f),
                new Pair<float, float>(157.5f, 202.5f),
                new Pair<float, float>(202.5f, 247.5f),
                new Pair<float, float>(247.5f, 292.5f),
                new Pair<float, float>(292.5f, 337.5f)
            };
        }

        public DirectionParameter(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            _sectors = info.GetValue<Pair<float, float>[]>(ENTRY_DIRECTION);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue<Pair<float, float>[]>(ENTRY_DIRECTION, _sectors.ToArray());
        }

        /// <summary>
        /// Not written by GetObjectData and not part of Equals, so after deserialization it holds
        /// its default of false.
        /// </summary>
        public bool Advanced { get; set; }

        public IEnumerable<Pair<float, float>> Sectors
        {
            get => _sectors;
            set
            {
                // Uses reference comparison. A new sequence holding the same sectors still raises
                // a notification, while changing the current list in place raises none.
                if (!ReferenceEquals(_sectors, value))
                {
                    _sectors = value;

                    OnPropertyChanged(() => Sectors);
                }
            }
        }

        public override string ToString()
        {
            List<string> sectionTexts = Sectors.Select(
                pair => "(" + pair.First.ToString(CultureInfo.InvariantCulture) + "," + pair.Second.ToString(CultureInfo.InvariantCulture) + ")")
                .ToList();
            return string.Format("Enabled - {0}, Direction - {1}", Enabled, string.Join(" + ", sectionTexts.ToArray()));
        }

        public override bool Equals(object obj)
        {
            DirectionParameter other = obj as DirectionParameter;
            // Counts must match and each sector must appear somewhere in the other's sectors, so
            // the same sectors listed in another order still compare equal.
            return base.Equals(obj) &&
                   Sectors.Count() == other.Sectors.Count() &&
                   Sectors.All(sector => other.Sectors.Any(otherSector => otherSector.Equals(sector)));
        }

        public override int GetHashCode()
        {
            // Distinct followed by XOR gives an order-independent value, which keeps the hash in
            // step with the order-insensitive Equals.
            int sectorsHash = Sectors.Distinct().Aggregate(0, (hash, sector) => hash ^ sector.GetHashCode());
            return HashCodeUtility.GetHashForObjects(base.GetHashCode(), sectorsHash);
        }
    }
}
