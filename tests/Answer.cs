using System;
using System.Collections.Generic;
using Xunit;

// the object classes share static tables, so the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BACnet.Tests
{
    /// <summary>
    /// Plays the device: builds one object's ReadPropertyMultiple answer with the library's encoders
    /// ([0] object identifier, opening [1], the results, closing [1]) and decodes it with the object
    /// </summary>
    internal unsafe class Answer
    {
        public byte[] Buffer = new byte[2048];
        public int Length;
        private readonly int start;

        private delegate int Encoder(byte* apdu);

        public Answer(BACnetObject obj)
        {
            Add(p => Bacdcode.encode_context_object_id(p, 0, (BACNET_OBJECT_TYPE)obj.obj_data.Type, obj.obj_data.Instance));
            Add(p => Bacdcode.encode_opening_tag(p, 1));
            start = Length;
        }

        private Answer Add(Encoder encoder)
        {
            fixed (byte* b = Buffer)
                Length += encoder(&b[Length]);
            return this;
        }

        public Answer Property(BACNET_PROPERTY_ID prop)
        {
            return Add(p => Bacdcode.encode_context_enumerated(p, 2, (uint)prop)).Add(p => Bacdcode.encode_opening_tag(p, 4));
        }

        public Answer End() { return Add(p => Bacdcode.encode_closing_tag(p, 4)); }

        /// <summary>a property-access error: unknown property (class PROPERTY, code 32)</summary>
        public Answer Error(BACNET_PROPERTY_ID prop)
        {
            return Add(p => Bacdcode.encode_context_enumerated(p, 2, (uint)prop)).Add(p => Bacdcode.encode_opening_tag(p, 5))
                .Add(p => Bacdcode.encode_application_enumerated(p, 2)).Add(p => Bacdcode.encode_application_enumerated(p, 32))
                .Add(p => Bacdcode.encode_closing_tag(p, 5));
        }

        public Answer Context(byte tag, uint value) { return Add(p => Bacdcode.encode_context_unsigned(p, tag, value)); }
        public Answer Null() { return Add(p => Bacdcode.encode_application_null(p)); }
        public Answer Bool(bool v) { return Add(p => Bacdcode.encode_application_boolean(p, v)); }
        public Answer Unsigned(uint v) { return Add(p => Bacdcode.encode_application_unsigned(p, v)); }
        public Answer Enumerated(uint v) { return Add(p => Bacdcode.encode_application_enumerated(p, v)); }
        public Answer Signed(int v) { return Add(p => Bacdcode.encode_application_signed(p, v)); }
        public Answer Real(float v) { return Add(p => Bacdcode.encode_application_real(p, v)); }
        public Answer String(string v) { return Add(p => Bacdcode.encode_application_character_string(p, v)); }

        /// <summary>bytes that the library has no encoder for: bit strings, dates, times</summary>
        public Answer Raw(params byte[] bytes)
        {
            Array.Copy(bytes, 0, Buffer, Length, bytes.Length);
            Length += bytes.Length;
            return this;
        }

        public Answer Name(string name, string description)
        {
            return Property(BACNET_PROPERTY_ID.PROP_OBJECT_NAME).String(name).End()
                .Property(BACNET_PROPERTY_ID.PROP_DESCRIPTION).String(description).End();
        }

        /// <summary>closes the list and decodes it with the object; gives the index where the decoding stopped</summary>
        public int Decode(BACnetObject obj)
        {
            Add(p => Bacdcode.encode_closing_tag(p, 1));
            return obj.DecodeReadAllProperties(Buffer, start);
        }

        /// <summary>closes the list, decodes it with the object and checks that all of it was read</summary>
        public void DecodeInto(BACnetObject obj)
        {
            int end = Length;    // the closing [1]
            Assert.Equal(end, Decode(obj));
        }

        /// <summary>the property identifiers of the object's read-all or refresh list, in order</summary>
        public static List<BACNET_PROPERTY_ID> Properties(BACnetObject obj, bool refresh = false)
        {
            byte[] request = new byte[256];
            int length = refresh ? obj.EncodeReadRefreshProperties(ref request, 0) : obj.EncodeReadAllProperties(ref request, 0);
            List<BACNET_PROPERTY_ID> props = new List<BACNET_PROPERTY_ID>();
            uint id;
            fixed (byte* b = request)
                for (int i = 0; i < length; props.Add((BACNET_PROPERTY_ID)id))
                    i += Bacdcode.decode_context_enumerated(&b[i], 0, &id);
            return props;
        }
    }
}
