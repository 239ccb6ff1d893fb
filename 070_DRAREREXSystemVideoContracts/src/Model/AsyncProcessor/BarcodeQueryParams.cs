/*
 * Holds barcode search parameters as a value type with value equality, so two parameter sets with
 * the same Barcode text compare equal and hash alike.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    /// <summary>
    /// Структура содержающая параметры поиска трека штрих-кода.
    /// </summary>
    public struct BarcodeQueryParams
    {
        /// <summary>
        /// Штрих-код.
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// Преобразует в строку с параметрами запроса.
        /// </summary>
        public override string ToString()
        {
            // A null Barcode concatenates as empty, which gives "Barcode - ".
            return @"Barcode - " + Barcode;
        }


        public static bool operator ==(BarcodeQueryParams left, BarcodeQueryParams right)
        {
            // Ordinal, case-sensitive string comparison; two null barcodes are equal, so default
            // instances match each other.
            return left.Barcode == right.Barcode;
        }

        public static bool operator !=(BarcodeQueryParams left, BarcodeQueryParams right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            if (obj is BarcodeQueryParams)
            {
                var other = (BarcodeQueryParams)obj;
                return this == other;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Hashes only Barcode, the single field that equality reads.
            return HashCodeUtility.GetHashForObjects(Barcode);
        }
    }
}
