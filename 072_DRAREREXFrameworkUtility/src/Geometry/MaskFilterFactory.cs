/*
 * Supplies two IMaskFilter implementations through a factory. In both, Check reports any nonzero
 * mask item as set. Apply yields the value to write: 0 for the erase filter and 1 for the insert
 * filter. The factory methods only construct the filters, so the concrete classes stay internal,
 * and IsInverted is stored exactly as passed.
 */
namespace DRAREREX.Framework.Utility.Geometry
{
    class EraseMaskFilter : IMaskFilter
    {
        public bool Check(uint maskItem)
        {
            return maskItem != 0u;
        }

        public uint Apply()
        {
            return 0u;
        }

        public bool IsInverted
        {
            get;
            private set;
        }

        public EraseMaskFilter(bool isInverted)
        {
            IsInverted = isInverted;
        }
    }

    class InsertMaskFilter : IMaskFilter
    {
        public bool Check(uint maskItem)
        {
            return maskItem != 0u;
        }

        public uint Apply()
        {
            return 1u;
        }

        public bool IsInverted
        {
            get;
            private set;
        }

        public InsertMaskFilter(bool isInverted)
        {
            IsInverted = isInverted;
        }
    }

    static public class MaskFilterFactory
    {
        static public IMaskFilter CreateEraseMaskFilter(bool isInverted)
        {
            return new EraseMaskFilter(isInverted);
        }

        static public IMaskFilter CreateInsertMaskFilter(bool isInverted)
        {
            return new InsertMaskFilter(isInverted);
        }
    }
}
