/*
 * Describes an IP network as a base address and a prefix length, and works out the block's first
 * and last addresses whenever an instance is built by a constructor, by TryParse or by binary
 * deserialization. Equality and hashing use only those derived bounds, so two base addresses
 * inside the same block compare equal, and the Id is ignored. GetObjectData writes the Id, the
 * base address text and the mask length. The deserializing constructor reads these back and
 * recomputes the bounds. The nested Bits helpers do the byte-wise mask arithmetic, and
 * MaskLengthConverter controls how the mask length is shown as text.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;

using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    [Serializable]
    public class IpAddressRange : ISerializable, IEquatable<IpAddressRange>
    {
        #region Ctor

        /// <summary>
        /// The public constructors give each instance a new Guid, and deserialization restores the
        /// stored one; it plays no part in equality.
        /// </summary>
        [Browsable(false)]
        public Guid Id;


        public IPAddress BaseAddress { get; private set; }
        [TypeConverter(typeof(MaskLengthConverter))]
        public Int32 MaskLength { get; private set; }

        public string DisplayText => Equals(Begin, End) ? Begin.ToString() : string.Format("{0} - {1}", Begin, End);

        /// <summary>
        /// Builds a 32-bit mask. For MaskLength 24, 0xffffffffUL shifted left by 8 is 0xffffffff00,
        /// and the cast to UInt32 keeps 0xffffff00. For 0, the shift by 32 leaves only high bits,
        /// so the cast yields 0.
        /// </summary>
        [Browsable(false)]
        public Int64 Mask => unchecked((UInt32)(0xffffffffUL << (32 - MaskLength)));

        [Browsable(false)]
        public IPAddress Begin { get; private set; }
        [Browsable(false)]
        public IPAddress End { get; private set; }

        /// <summary>
        /// Copies only the base address and mask length, so the copy gets a new Id but still equals
        /// the source.
        /// </summary>
        public IpAddressRange(IpAddressRange other)
            : this(other.BaseAddress, other.MaskLength)
        {
        }

        public IpAddressRange(IPAddress baseAddress, Int32 maskLength)
        {
            Id = Guid.NewGuid();
            BaseAddress = baseAddress;
            MaskLength = MathHelper.FitToInterval(maskLength, 0, 32);

            // Runs last because it needs both the base address and the fitted mask length.
            setRangeBounds(BaseAddress, MaskLength);
        }

        protected IpAddressRange(SerializationInfo info, StreamingContext context)
        {
            Id = info.TryGetValue<Guid>(ENTRY_ID);
            var baseAddress = info.TryGetValue<string>(ENTRY_BASE_ADDRESS);
            // IPAddress.Parse throws FormatException if the stored text is not a valid address.
            BaseAddress = IPAddress.Parse(baseAddress);
            MaskLength = info.TryGetValue<int>(ENTRY_MASK_LENGTH);

            // Begin and End are not serialized, so they are rebuilt from the restored fields.
            setRangeBounds(BaseAddress, MaskLength);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            info.AddValue(ENTRY_ID, Id);
            info.AddValue(ENTRY_BASE_ADDRESS, BaseAddress.ToString());
            info.AddValue(ENTRY_MASK_LENGTH, MaskLength);
        }
        #endregion

        /// <summary>
        /// Reports failure instead of throwing: range is null when the text does not parse or the
        /// mask is outside 0..32, and this bound also applies to IPv6 addresses.
        /// </summary>
        public static bool TryParse(string ipAddress, Int32 maskLength, out IpAddressRange range)
        {
            range = null;

            IPAddress address;
            if (!IPAddress.TryParse(ipAddress, out address))
                return false;

            if (maskLength < 0 || maskLength > 32)
                return false;

            range = new IpAddressRange(address, maskLength);
            return true;
        }

        public override bool Equals(object comparand)
        {
            return Equals(comparand as IpAddressRange);
        }

        public override string ToString()
        {
            return DisplayText;
        }

        public string ToCidrString()
        {
            return string.Format("{0}/{1}", BaseAddress, MaskLength);
        }

        private void setRangeBounds(IPAddress baseAddress, int maskLength)
        {
            var addressBytes = baseAddress.GetAddressBytes();
            // A prefix longer than the address has bits is rejected here, which also keeps
            // GetBitMask from writing past its buffer.
            if (addressBytes.Length * 8 < maskLength)
                throw new FormatException();

            byte[] mask = Bits.GetBitMask(addressBytes.Length, maskLength);
            // Clearing the host bits gives the network address; OR-ing that with the inverted mask
            // then sets every host bit to give the last address.
            addressBytes = Bits.And(addressBytes, mask);

            Begin = new IPAddress(addressBytes);
            End = new IPAddress(Bits.Or(addressBytes, Bits.Not(mask)));
        }

        #region IEquatable<IpAddressRange> Members

        public bool Equals(IpAddressRange other)
        {
            if (ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Begin.Equals(other.Begin) && End.Equals(other.End);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(Begin, End);
        }

        public static bool operator ==(IpAddressRange left, IpAddressRange right)
        {
            // The static object.Equals handles null on either side and otherwise calls the Equals
            // override, so two nulls compare equal.
            return Equals(left, right);
        }

        public static bool operator !=(IpAddressRange left, IpAddressRange right)
        {
            return !Equals(left, right);
        }

        #endregion

        #region private

        public static class Bits
        {
            public static byte[] Not(byte[] bytes)
            {
                // Works on a clone so the caller's array is left unchanged; And and Or do the
                // same.
                var res = (byte[])bytes.Clone();

                for (var i = 0; i < res.Length; i++)
                {
                    res[i] = (byte)~res[i];
                }

                return res;
            }

            public static byte[] And(byte[] A, byte[] B)
            {
                // The equal-length requirement is checked only in debug builds.
                System.Diagnostics.Debug.Assert(A.Length == B.Length);

                var res = (byte[])A.Clone();

                for (var i = 0; i < A.Length; i++)
                {
                    res[i] &= B[i];
                }

                return res;
            }

            public static byte[] Or(byte[] A, byte[] B)
            {
                System.Diagnostics.Debug.Assert(A.Length == B.Length);

                var res = (byte[])A.Clone();

                for (var i = 0; i < A.Length; i++)
                {
                    res[i] |= B[i];
                }

                return res;
            }

            public static bool IsEqual(byte[] A, byte[] B)
            {
                // Null on either side or a length mismatch counts as unequal; otherwise the arrays
                // are compared element by element.
                if (A == null || B == null) return false;
                if (A.Length != B.Length) return false;

                return A.Zip(B, (a, b) => a == b).All(x => x);
            }

            /// <summary>
            /// Sets the top bitLen bits of a zeroed buffer, most significant first; bitLen must not
            /// exceed sizeOfBuff * 8.
            /// </summary>
            public static byte[] GetBitMask(int sizeOfBuff, int bitLen)
            {
                var res = new byte[sizeOfBuff];

                var numOfFilledBytes = bitLen / 8;
                var numOfBitsInTheLastByte = bitLen % 8;

                for (var i = 0; i < numOfFilledBytes; i++)
                {
                    res[i] = 0xFF;
                }

                if (numOfBitsInTheLastByte > 0)
                {
                    // For a partial byte, ORs the low (8 - remainder) bits and inverts them. For
                    // bitLen 20: two bytes become FF, the low four bits OR to 0x0F, and the third
                    // byte becomes 0xF0.
                    res[numOfFilledBytes] = (byte)~Enumerable.Range(1, 8 - numOfBitsInTheLastByte).Select(n => 1 << (n - 1)).Aggregate((a, b) => a | b);
                }

                return res;
            }
        }

        /// <summary>
        /// Shows a mask length of zero as empty text; all other values and target types go through
        /// StringConverter.
        /// </summary>
        public class MaskLengthConverter : StringConverter
        {
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string) && value is int)
                    return (int)value == 0 ? String.Empty : value.ToString();

                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

        /// <summary>
        /// These keys are shared by GetObjectData and the deserializing constructor; renaming one
        /// stops existing serialized data from being read.
        /// </summary>
        private const string ENTRY_ID = "Id";
        private const string ENTRY_BASE_ADDRESS = "BaseAddress";
        private const string ENTRY_MASK_LENGTH = "MaskLength";

        #endregion private
    }
}
