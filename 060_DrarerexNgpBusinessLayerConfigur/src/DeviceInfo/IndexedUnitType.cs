/*
 * Marked obsolete. Copies an existing UnitType and pairs the copy with a fixed index set at
 * construction.
 */
using System;


namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    [Obsolete("Use UnitType class.")]
    public class IndexedUnitType : UnitType
    {
        private int _index;

        public IndexedUnitType(UnitType baseUnitType, int i) : base(baseUnitType)
        {
            _index = i;
        }

        public int Index
        {
            get { return _index; }
        }
    }
}
