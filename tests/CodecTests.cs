/*
 * Checks the encoders and decoders byte for byte against hand-written frames: extended length
 * headers, minimal integer widths, IEEE reals, bit-string flag order and the guard in
 * decode_context_enumerated. Encode runs one encoder into a scratch buffer and keeps only the
 * bytes the encoder reports. Each expectation therefore fails on a wrong returned count as well as
 * on wrong bytes.
 */
using System;
using System.Linq;
using Xunit;

namespace BACnet.Tests
{
    public unsafe class CodecTests
    {
        private delegate int Encoder(byte* apdu);

        private static byte[] Encode(Encoder encoder)
        {
            // 512 bytes hold the 265-byte string, the longest frame here.
            byte[] buff = new byte[512];
            int len;
            fixed (byte* b = buff)
                len = encoder(b);
            return buff.Take(len).ToArray();
        }

        [Fact]
        public void Long_values_take_extended_length_headers()
        {
            byte tag;
            uint len_value;
            byte[] name = Encode(p => Bacdcode.encode_application_character_string(p, "Boiler room"));
            // 11 chars plus the character-set byte make 12, too big for the header's three bits.
            // So 0x75 (tag 7, marker 5) is followed by 12.
            Assert.Equal(new byte[] { 0x75, 12, 0x00, (byte)'B' }, name.Take(4));
            char[] chars = new char[11];
            fixed (byte* b = name)
            fixed (char* c = chars)
            {
                Assert.Equal(2, Bacdcode.decode_tag_number_and_value(b, &tag, &len_value));
                Assert.Equal(((byte)7, 12u), (tag, len_value));
                // 12 bytes are consumed but only 11 chars written, since the first content byte is
                // the character set.
                Assert.Equal(12, Bacdcode.decode_character_string(&b[2], len_value, c));
            }
            Assert.Equal("Boiler room", new string(chars));

            byte[] text = Encode(p => Bacdcode.encode_application_character_string(p, new string('x', 260)));
            // 261 content bytes exceed 253, so the marker 254 and 0x0105 follow; 4 header bytes
            // plus 261 make 265.
            Assert.Equal(new byte[] { 0x75, 254, 0x01, 0x05, 0x00 }, text.Take(5));
            Assert.Equal(265, text.Length);

            byte[] octets = { 0x65, 254, 0x01, 0x00 };
            fixed (byte* b = octets)
            {
                Assert.Equal(4, Bacdcode.decode_tag_number_and_value(b, &tag, &len_value));
                Assert.Equal(((byte)6, 256u), (tag, len_value));
            }
        }

        [Fact]
        public void Integers_take_the_fewest_bytes_and_reals_four()
        {
            // Each frame is a tag byte (application tag 2, length n) followed by the value in n
            // bytes; 300 needs two.
            foreach ((uint value, byte[] bytes) in new[] { (200u, new byte[] { 0x21, 0xC8 }), (300u, new byte[] { 0x22, 0x01, 0x2C }),
                (70000u, new byte[] { 0x23, 0x01, 0x11, 0x70 }), (0x89ABCDEFu, new byte[] { 0x24, 0x89, 0xAB, 0xCD, 0xEF }) })
            {
                Assert.Equal(bytes, Encode(p => Bacdcode.encode_application_unsigned(p, value)));
                uint decoded;
                fixed (byte* b = bytes)
                    Assert.Equal(bytes.Length - 1, Bacdcode.decode_unsigned(&b[1], (uint)bytes.Length - 1, &decoded));
                Assert.Equal(value, decoded);
            }
            // 40000 takes three bytes because 0x9C40 would have its top bit set and read back
            // negative. -8388609 needs four because it lies just below the three-byte range.
            foreach ((int value, byte[] bytes) in new[] { (-1, new byte[] { 0x31, 0xFF }), (127, new byte[] { 0x31, 0x7F }),
                (-129, new byte[] { 0x32, 0xFF, 0x7F }), (40000, new byte[] { 0x33, 0x00, 0x9C, 0x40 }),
                (-8388609, new byte[] { 0x34, 0xFF, 0x7F, 0xFF, 0xFF }) })
            {
                Assert.Equal(bytes, Encode(p => Bacdcode.encode_application_signed(p, value)));
                int decoded;
                fixed (byte* b = bytes)
                    Bacdcode.decode_signed(&b[1], (uint)bytes.Length - 1, &decoded);
                Assert.Equal(value, decoded);
            }
            byte[] real = Encode(p => Bacdcode.encode_application_real(p, 21.5f));
            Assert.Equal(new byte[] { 0x44, 0x41, 0xAC, 0x00, 0x00 }, real);
            float f;
            fixed (byte* b = real)
                Assert.Equal(4, Bacreal.decode_real(&b[1], &f));
            Assert.Equal(21.5f, f);
        }

        [Fact]
        public void Bit_strings_give_status_flags_in_table_order()
        {
            // Wire bit 0x80 must become flag 0x01, 0x40 must become 0x02, and so on; 0x04 in front
            // is the unused-bit count.
            foreach ((byte encoded, byte flag) in new[] { ((byte)0x80, (byte)0x01), ((byte)0x40, (byte)0x02), ((byte)0x20, (byte)0x04), ((byte)0x10, (byte)0x08) })
            {
                byte[] bytes = { 0x04, encoded };
                BACNET_BIT_STRING bits = new BACNET_BIT_STRING();
                fixed (byte* b = bytes)
                    Assert.Equal(2, Bacdcode.decode_bitstring(b, 2, ref bits));
                Assert.Equal(flag, bits.val[0]);
            }
        }

        [Fact]
        public void Context_enumerated_is_read_only_under_its_own_tag()
        {
            // 0x29 is context tag 2 with length 1 and value 0x55 (85). 0x2E opens tag 2, and 0x21
            // is application tag 2.
            byte[] bytes = { 0x29, 0x55, 0x2E, 0x21, 0x05 };
            uint value;
            fixed (byte* b = bytes)
            {
                Assert.Equal(2, Bacdcode.decode_context_enumerated(b, 2, &value));
                Assert.Equal(85u, value);
                Assert.Equal(-1, Bacdcode.decode_context_enumerated(b, 3, &value));     // another tag number
                Assert.Equal(-1, Bacdcode.decode_context_enumerated(&b[2], 2, &value)); // an opening tag
                Assert.Equal(-1, Bacdcode.decode_context_enumerated(&b[3], 2, &value)); // an application tag
            }
        }
    }
}
