namespace NotificationManager {
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Builds the SMS-SUBMIT PDUs the GSM module hands to AT+CMGS: hex text without the SMSC field, the
    /// message in UCS2. A text longer than one SMS is cut into parts joined by a concatenation header.
    /// </summary>
    internal static class GsmTools {
        private const int SINGLE_PART_CHARS = 70;
        private const int MULTI_PART_CHARS = 67;
        private static int reference;

        public static IEnumerable<string> MakePDUMessages(string address, string message) {
            List<string> parts = new List<string>();
            int size = message.Length <= SINGLE_PART_CHARS ? SINGLE_PART_CHARS : MULTI_PART_CHARS;
            for (int start = 0; start < message.Length || start == 0; ) {
                int length = Math.Min(size, message.Length - start);
                // A surrogate pair stays in one part.
                if (start + length < message.Length && char.IsHighSurrogate(message[start + length - 1])) {
                    --length;
                }
                parts.Add(message.Substring(start, length));
                start += Math.Max(length, 1);
            }

            byte messageReference = (byte)System.Threading.Interlocked.Increment(ref reference);
            string destination = MakeAddress(address);
            List<string> pdus = new List<string>();
            for (int i = 0; i < parts.Count; ++i) {
                byte[] text = Encoding.BigEndianUnicode.GetBytes(parts[i]);
                StringBuilder pdu = new StringBuilder();
                // SMS-SUBMIT, with the user-data-header flag when the text is cut into parts.
                pdu.Append(parts.Count > 1 ? "41" : "01");
                // Message reference 0: the modem sets it.
                pdu.Append("00");
                pdu.Append(destination);
                // Protocol identifier 0, data coding UCS2.
                pdu.Append("0008");
                if (parts.Count > 1) {
                    pdu.AppendFormat("{0:X2}050003{1:X2}{2:X2}{3:X2}", text.Length + 6, messageReference, parts.Count, i + 1);
                } else {
                    pdu.AppendFormat("{0:X2}", text.Length);
                }
                foreach (byte b in text) {
                    pdu.AppendFormat("{0:X2}", b);
                }
                pdus.Add(pdu.ToString());
            }
            return pdus;
        }

        /// <summary>
        /// Number of digits, type (international for a leading '+'), then the digits as swapped semi-octets,
        /// padded with F: "+79161234567" gives "0B919761214365F7".
        /// </summary>
        private static string MakeAddress(string address) {
            address = address.Trim();
            bool international = address.StartsWith("+");
            StringBuilder digits = new StringBuilder();
            foreach (char c in address) {
                if (char.IsDigit(c)) {
                    digits.Append(c);
                }
            }
            StringBuilder result = new StringBuilder();
            result.AppendFormat("{0:X2}{1}", digits.Length, international ? "91" : "81");
            if (digits.Length % 2 != 0) {
                digits.Append('F');
            }
            for (int i = 0; i < digits.Length; i += 2) {
                result.Append(digits[i + 1]).Append(digits[i]);
            }
            return result.ToString();
        }
    }
}
