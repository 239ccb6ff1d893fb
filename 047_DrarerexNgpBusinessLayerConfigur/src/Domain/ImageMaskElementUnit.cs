/*
 * Boolean grid mask for a visual element. The grid is sized from the unit type's "width" and
 * "height" properties and persisted as a string through RLE.Encode and RLE.Decode. SetState loads
 * the grid from a state string, or builds an all-true grid when the string is empty; State
 * serializes it back; SetToDefault builds an all-false grid of the same size. Every change goes
 * through the Data property, which copies arrays in both directions and raises PropertyChanged and
 * marks the unit dirty only on a real content change.
 */
using System.ComponentModel;

using Drarerex.Ngp.BusinessLayer.Configuration.DetectorPrimitives;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;


namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Domain
{
    internal class ImageMaskElementUnit : VisualElementBaseUnit, IImageMask
    {
        /// <summary>
        /// Indexed [row, column], that is [height, width]; assigned only through the Data setter.
        /// </summary>
        private bool[,] _data;

        /// <summary>
        /// Passes a null state, so construction ends with SetState building the all-true grid.
        /// </summary>
        public ImageMaskElementUnit(NgpApplicationUnit p, VisualElementType unitType)
            : this(p, unitType, null)
        {
        }
       
        public ImageMaskElementUnit(NgpApplicationUnit p, VisualElementType unitType, string state)
            : base(p, unitType, state)
        {
        }

        // Инициализирует состояние объекта на основе переданного значения. Если строка пустая, то состояние
        // объекта устанавливается в значение по умолчанию. Внимание! Вызов данного метода менят состояние
        // объекта (Dirty), поэтому использовать следует только при инициализации объекта.
        protected override void SetState(string state)
        {
            // An empty or null state yields a grid with every cell true, whereas SetToDefault
            // fills it with false; e.g. width 4 and height 3 give a 3x4 array of true.
            if (string.IsNullOrEmpty(state))
                Data = createAndInitializeArray(width, height, true);
            else
                Data = RLE.Decode(state);
        }  
     
        [Browsable(false)]
        private int width
        {
            get
            {
                // Unboxes the property's default value as int, so it must be stored as an int;
                // with no "width" property the width is 0 and the grid has no columns.
                if (_unitType.Properties.ContainsKey("width"))
                    return (int)_unitType.Properties["width"].DefaultValue;
                return 0;
            }
        }

        [Browsable(false)]
        private int height
        {
            get
            {
                // Same rule as width: a missing "height" property gives 0 rows.
                if (_unitType.Properties.ContainsKey("height"))
                    return (int)_unitType.Properties["height"].DefaultValue;
                return 0;
            }
        }

        [Browsable(false)]
        public bool[,] Data
        {
            // Returns a copy, so edits to the returned array do not reach the mask until the array
            // is assigned back through the setter.
            get { return clone(_data); }
            set 
            { 
                // Comparing contents stops an equal grid from raising PropertyChanged or dirtying
                // the unit when it is reassigned.
                if(!dataEqual(_data, value))
                {
                    // Stores a copy, so the caller can keep modifying its own array without
                    // changing the mask.
                    _data = clone(value);
                    OnPropertyChanged("Data");
                    SetDirty();
                }
            }
        }
        public override string State
        {
            get
            {
                if (_data == null)
                    return string.Empty;

                // Encodes the current grid with the same RLE helper whose Decode reads it in
                // SetState.
                return RLE.Encode(_data);
            }
        }
        //
        // Методы
        //
        private static bool dataEqual(bool[,] _firstData, bool[,] _secondData)
        {
            // The same reference, including both null, counts as equal without scanning.
            if (object.ReferenceEquals(_firstData, _secondData))
                return true;

            // Grids with different row or column counts are unequal.
            if (_firstData == null || _firstData.GetLength(0) != _secondData.GetLength(0) || _firstData.GetLength(1) != _secondData.GetLength(1))
                return false;

            // Cell-by-cell comparison stops at the first differing value.
            for (int h = 0; h < _firstData.GetLength(0); h++)
                for (int w = 0; w < _firstData.GetLength(1); w++)
                    if (_firstData[h, w] != _secondData[h, w])
                        return false;

            return true;
        }
        public override void SetToDefault()
        {
            // The default mask clears every cell and is sized from the current width and height
            // properties.
            Data = createAndInitializeArray(width, height, false);
        }

        private static bool[,] createAndInitializeArray(int width, int height, bool value)
        {
            // Allocated as [height, width], matching the [row, column] indexing used by dataEqual
            // and clone.
            bool[,] res = new bool[height, width];
            if (res != null)
            {
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        res[i, j] = value;
                    }
                }
            }
            return res;
        }

        private static bool[,] clone(bool[,] value)
        {
            // Copies each dimension's length, so the clone keeps the source's shape.
            bool[,] res = new bool[value.GetLength(0), value.GetLength(1)];
            for (int i = 0; i < value.GetLength(0); i++)
            {
                for (int j = 0; j < value.GetLength(1); j++)
                {
                    res[i, j] = value[i, j];
                }
            }
            return res;
        }
    }
}
