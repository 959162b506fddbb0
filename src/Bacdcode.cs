/*
 * Builds and parses BACnet tag headers and the primitive values behind them through raw byte
 * pointers. Nothing checks a buffer's size, so each caller must size it for what is written or
 * read. Every encoder writes its header with encode_tag and its content with encode_big_endian,
 * and the unsigned, enumerated and context forms share encode_unsigned_tag. Decoding takes two
 * steps: decode_tag_number_and_value reads a header and yields the content length, and the caller
 * passes that length to the matching decode method at the position just after the header. Each
 * method returns a byte count that the caller adds to its running offset.
 */
using System;

namespace BACnet
{
    /// <summary>
    /// Encodes and decodes BACnet tags and primitive values (ASHRAE 135, clause 20.2).
    /// Every method returns the number of bytes that it wrote or read.
    /// </summary>
    public static unsafe class Bacdcode
    {
        // Tag header: tag number, class, then the length/value/type in the fewest bytes
        private static int encode_tag(byte* apdu, byte tag_number, bool context_specific, uint len_value_type)
        {
            // The first byte always exists. An extended tag number or length only appends bytes
            // after it, and len tracks where the next one goes.
            int len = 1;
            // Bit 3 (0x08) marks the context class; application tags leave it clear.
            apdu[0] = context_specific ? (byte)0x08 : (byte)0x00;
            if (tag_number <= 14)
                apdu[0] |= (byte)(tag_number << 4);
            else
            {
                // Tag numbers 15 and up fill the whole high nibble and move the number into the
                // following byte. For example, tag 20 gives 0xF0 plus the class bit, then 0x14.
                apdu[0] |= 0xF0;
                apdu[len++] = tag_number;
            }

            // The low three bits hold 0 to 4 directly; 5 says that the length follows the header.
            if (len_value_type <= 4)
                apdu[0] |= (byte)len_value_type;
            else
            {
                apdu[0] |= 5;
                // Up to 253 the length takes one byte. 254 and 255 are markers for a two- or
                // four-byte length, so they cannot stand for themselves. For example, 12 gives 5
                // in the header and then 12, while 261 gives 254, 0x01, 0x05.
                if (len_value_type <= 253)
                    apdu[len++] = (byte)len_value_type;
                else if (len_value_type <= 65535)
                {
                    apdu[len++] = 254;
                    encode_big_endian(&apdu[len], len_value_type, 2);
                    len += 2;
                }
                else
                {
                    apdu[len++] = 255;
                    encode_big_endian(&apdu[len], len_value_type, 4);
                    len += 4;
                }
            }
            return len;
        }

        /// <summary>
        /// Writes the low len bytes of value, most significant first. For 0x012C and len 2, the
        /// loop puts 0x2C at apdu[1], shifts, then puts 0x01 at apdu[0]. Bytes above len are
        /// dropped.
        /// </summary>
        private static void encode_big_endian(byte* apdu, uint value, int len)
        {
            for (int i = len - 1; i >= 0; i--)
            {
                apdu[i] = (byte)value;
                value >>= 8;
            }
        }

        private static int encode_unsigned_tag(byte* apdu, byte tag_number, bool context_specific, uint value)
        {
            // Picks 1 to 4 content bytes from the value's size. 200 takes one byte, 300 (0x012C)
            // takes two, 70000 (0x011170) takes three, and anything from 0x1000000 takes four.
            int len = value < 0x100 ? 1 : value < 0x10000 ? 2 : value < 0x1000000 ? 3 : 4;
            // The header carries the content length, so the value is written at the offset where
            // the header ended.
            int tag_len = encode_tag(apdu, tag_number, context_specific, (uint)len);
            encode_big_endian(&apdu[tag_len], value, len);
            return tag_len + len;
        }

        /// <summary>
        /// Enumerated and unsigned values share one wire form; only the tag number that the caller
        /// gives tells them apart.
        /// </summary>
        public static int encode_context_enumerated(byte* apdu, byte tag_number, uint value)
        {
            return encode_unsigned_tag(apdu, tag_number, true, value);
        }

        public static int encode_context_unsigned(byte* apdu, byte tag_number, uint value)
        {
            return encode_unsigned_tag(apdu, tag_number, true, value);
        }

        public static int encode_context_object_id(byte* apdu, byte tag_number, BACNET_OBJECT_TYPE object_type, uint instance)
        {
            int len = encode_tag(apdu, tag_number, true, 4);
            // Object type takes the upper 10 bits and the instance the lower 22. Instance bits
            // above 22 are masked off rather than spilling into the type.
            encode_big_endian(&apdu[len], ((uint)object_type << 22) | (instance & 0x3FFFFF), 4);
            return len + 4;
        }

        public static int encode_opening_tag(byte* apdu, byte tag_number)
        {
            // Encoded with length 0, the low nibble is the context bit 0x08 alone. OR-ing in 6
            // turns it into 0xE, the pattern that decode_is_opening_tag tests for.
            int len = encode_tag(apdu, tag_number, true, 0);
            apdu[0] |= 6;
            return len;
        }

        public static int encode_closing_tag(byte* apdu, byte tag_number)
        {
            int len = encode_tag(apdu, tag_number, true, 0);
            // 7 makes the low nibble 0xF, which decode_is_closing_tag recognises.
            apdu[0] |= 7;
            return len;
        }

        public static int encode_application_null(byte* apdu)
        {
            // Null has no content: a single header byte 0x00.
            return encode_tag(apdu, (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_NULL, false, 0);
        }

        public static int encode_application_boolean(byte* apdu, bool value)
        {
            // The boolean lives in the header's length field, so true is the single byte 0x11 and
            // no content follows. decode_boolean reads it back from the decoded value.
            return encode_tag(apdu, (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_BOOLEAN, false, value ? 1u : 0u);
        }

        public static int encode_application_unsigned(byte* apdu, uint value)
        {
            return encode_unsigned_tag(apdu, (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT, false, value);
        }

        public static int encode_application_enumerated(byte* apdu, uint value)
        {
            return encode_unsigned_tag(apdu, (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED, false, value);
        }

        public static int encode_application_signed(byte* apdu, int value)
        {
            // Example: for -129 (0xFFFFFF7F), shifting by 23 and by 15 still gives -1 like the
            // sign, so len drops to 2. Shifting by 7 gives -2, so the loop stops and 0xFF 0x7F is
            // written. 40000 keeps three bytes, because 0x9C40 alone would read back negative.
            int len = 4;
            // two's complement in the fewest bytes that keep the sign
            while (len > 1 && (value >> (8 * (len - 1) - 1)) == (value >> 31))
                len--;
            int tag_len = encode_tag(apdu, (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_SIGNED_INT, false, (uint)len);
            encode_big_endian(&apdu[tag_len], (uint)value, len);
            return tag_len + len;
        }

        public static int encode_application_real(byte* apdu, float value)
        {
            int tag_len = encode_tag(apdu, (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_REAL, false, 4);
            // The float's raw IEEE-754 bits are written big-endian; 21.5f is 0x41AC0000.
            encode_big_endian(&apdu[tag_len], (uint)BitConverter.SingleToInt32Bits(value), 4);
            return tag_len + 4;
        }

        public static int encode_application_character_string(byte* apdu, string value)
        {
            // The length counts the character-set byte plus one byte per char, so "Hall" gives 5
            // and already needs the extended form.
            int tag_len = encode_tag(apdu, (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_CHARACTER_STRING, false, (uint)value.Length + 1);
            apdu[tag_len] = 0;      // character set: ANSI X3.4
            // Each char is cut to its low byte, so chars above U+00FF lose their upper bits.
            for (int i = 0; i < value.Length; i++)
                apdu[tag_len + 1 + i] = (byte)value[i];
            return tag_len + 1 + value.Length;
        }

        private static byte decode_tag_number(byte* apdu)
        {
            // An extended tag number sits in the byte after the header.
            return (apdu[0] >> 4) == 15 ? apdu[1] : (byte)(apdu[0] >> 4);
        }

        internal static bool decode_is_opening_tag(byte* apdu)
        {
            // The low nibble 0x0E is the context bit plus 6, so an application tag can never
            // match.
            return (apdu[0] & 0x0F) == 0x0E;
        }

        internal static bool decode_is_closing_tag(byte* apdu)
        {
            return (apdu[0] & 0x0F) == 0x0F;
        }

        public static bool decode_is_opening_tag_number(byte* apdu, byte tag_number)
        {
            return decode_is_opening_tag(apdu) && decode_tag_number(apdu) == tag_number;
        }

        public static bool decode_is_closing_tag_number(byte* apdu, byte tag_number)
        {
            return decode_is_closing_tag(apdu) && decode_tag_number(apdu) == tag_number;
        }

        /// <summary>
        /// Decodes a tag header. value is the length of the data that follows, or for an
        /// application boolean the boolean itself (6 or 7 for an opening or closing tag).
        /// </summary>
        public static int decode_tag_number_and_value(byte* apdu, byte* tag_number, uint* value)
        {
            // This is the header size before any extended length: 2 when the tag number takes the
            // next byte, so the length marker is read after it.
            int len = (apdu[0] >> 4) == 15 ? 2 : 1;
            *tag_number = decode_tag_number(apdu);
            // Only the low three bits carry the length and the context bit is masked off, which is
            // why an opening tag yields 6 and a closing tag 7.
            uint len_value_type = (uint)(apdu[0] & 0x07);
            // For 5, the next byte is either the length itself or 254/255 announcing 2 or 4 length
            // bytes. For example, 0x65, 254, 0x01, 0x00 returns 4 with value 256.
            if (len_value_type != 5)
                *value = len_value_type;
            else if (apdu[len] == 254)
                len += 1 + decode_unsigned(&apdu[len + 1], 2, value);
            else if (apdu[len] == 255)
                len += 1 + decode_unsigned(&apdu[len + 1], 4, value);
            else
                *value = apdu[len++];
            return len;
        }

        /// <summary>
        /// Decodes a context-tagged enumeration with the given tag number; -1 when apdu holds another tag
        /// </summary>
        public static int decode_context_enumerated(byte* apdu, byte tag_number, uint* value)
        {
            // Rejects an application tag, an opening or closing tag, or another tag number before
            // reading further, so a caller can probe for a field and act on -1.
            if ((apdu[0] & 0x08) == 0 || decode_is_opening_tag(apdu) || decode_is_closing_tag(apdu)
                || decode_tag_number(apdu) != tag_number)
                return -1;
            byte tag;
            uint len_value;
            int len = decode_tag_number_and_value(apdu, &tag, &len_value);
            // The total counts the header and the content.
            return len + decode_enumerated(&apdu[len], len_value, value);
        }

        public static int decode_unsigned(byte* apdu, uint len_value, uint* value)
        {
            // Bytes are shifted in most significant first; len_value 0 gives 0 and consumes
            // nothing.
            uint result = 0;
            for (int i = 0; i < len_value; i++)
                result = (result << 8) | apdu[i];
            *value = result;
            return (int)len_value;
        }

        public static int decode_enumerated(byte* apdu, uint len_value, uint* value)
        {
            return decode_unsigned(apdu, len_value, value);
        }

        public static int decode_signed(byte* apdu, uint len_value, int* value)
        {
            // Starts from all ones when the first byte's top bit is set, so shifting the bytes in
            // sign-extends. 0xFF 0x7F becomes -129, and 0x9C 0x40 alone would become -25536.
            int result = (apdu[0] & 0x80) != 0 ? -1 : 0;
            for (int i = 0; i < len_value; i++)
                result = (result << 8) | apdu[i];
            *value = result;
            return (int)len_value;
        }

        public static bool decode_boolean(uint len_value)
        {
            // Any nonzero header value counts as true.
            return len_value != 0;
        }

        /// <summary>
        /// Decodes a bit string: the first byte counts the unused bits, then the bits follow
        /// from the most significant bit of each byte on
        /// </summary>
        public static int decode_bitstring(byte* apdu, uint len_value, ref BACNET_BIT_STRING bit_string)
        {
            // one byte more than the bits take, so that val[0] reads 0 for an empty bit string
            bit_string.val = new byte[len_value];
            // Byte 0, the unused-bit count, is skipped. Each wire byte's bits are reversed into
            // val[i - 1], with the wire's top bit landing on bit 0. So 0x50 (0x40 and 0x10 set)
            // becomes 0x0A.
            for (int i = 1; i < len_value; i++)
                for (int bit = 0; bit < 8; bit++)
                    if ((apdu[i] & (0x80 >> bit)) != 0)
                        bit_string.val[i - 1] |= (byte)(1 << bit);
            return (int)len_value;
        }

        /// <summary>
        /// Skips the character-set byte and writes one char per byte: len_value - 1 chars
        /// </summary>
        public static int decode_character_string(byte* apdu, uint len_value, char* char_string)
        {
            // The caller's buffer must hold len_value - 1 chars. The return includes the
            // character-set byte, so the offset moves past the whole content.
            for (int i = 1; i < len_value; i++)
                char_string[i - 1] = (char)apdu[i];
            return (int)len_value;
        }

        public static int decode_octet_string(byte* apdu, uint len_value, byte[] octet_string)
        {
            // octet_string must be at least len_value long.
            for (int i = 0; i < len_value; i++)
                octet_string[i] = apdu[i];
            return (int)len_value;
        }

        public static int decode_date(byte* apdu, ref BACNET_DATE date)
        {
            // The raw bytes are kept: year stays an offset from 1900, which Convert_to_datetime
            // adds.
            date.year = apdu[0];
            date.month = apdu[1];
            date.day = apdu[2];
            date.wday = apdu[3];
            return 4;
        }

        public static int decode_time(byte* apdu, ref BACNET_TIME time)
        {
            // hundredths stays in hundredths; Convert_to_datetime turns it into milliseconds.
            time.hour = apdu[0];
            time.min = apdu[1];
            time.sec = apdu[2];
            time.hundredths = apdu[3];
            return 4;
        }
    }
}
