/*
 * Simulates reading one device's objects without a network. Main builds a device with three
 * objects, and for each object it encodes a read request into the shared buff and prints it as
 * hex. It then overwrites buff with a hand-built answer and hands that answer to the object's
 * decoder. Put, PutObject and PutResult all append tagged items at len in buff, so PutObject must
 * run first to reset both. After two polls Main prints each object's row from GetObjectData and
 * finally encodes one WriteProperty value.
 */
using System;
using System.Linq;
using BACnet;

namespace ReadObjects
{
    /// <summary>
    /// Reads, shows and writes the objects of one device. The example plays the device's part
    /// itself, so it needs no device and no network.
    /// </summary>
    unsafe class Program
    {
        /// <summary>
        /// Writes one encoded item at the given pointer and returns how many bytes it wrote; Put
        /// adds that count to len.
        /// </summary>
        private delegate int Encoder(byte* apdu);

        /// <summary>
        /// Shared output buffer and fill level: PutObject replaces buff and zeroes len, Put writes
        /// at buff[len] and advances len, and Main passes both to the objects' encoders.
        /// </summary>
        private static byte[] buff;
        private static int len;

        private static void Put(Encoder encoder)
        {
            // fixed pins buff so the pointer handed to the encoder stays valid while it writes;
            // &b[len] is the first free byte.
            fixed (byte* b = buff)
                len += encoder(&b[len]);
        }

        private static string Hex(byte[] bytes, int length)
        {
            // BitConverter gives pairs like 0A-1B; replacing the dashes yields space-separated hex
            // of the first length bytes only.
            return BitConverter.ToString(bytes, 0, length).Replace("-", " ");
        }

        // [0] object identifier, opening [1]; the caller adds the list and closing [1]
        private static void PutObject(BACnetObject obj)
        {
            // Each request and each answer starts in a fresh 1476-byte array, so bytes from the
            // previous message never show through.
            buff = new byte[1476];
            len = 0;
            Put(p => Bacdcode.encode_context_object_id(p, 0, (BACNET_OBJECT_TYPE)obj.obj_data.Type, obj.obj_data.Instance));
            Put(p => Bacdcode.encode_opening_tag(p, 1));
        }

        private static void PutResult(BACNET_PROPERTY_ID prop, Encoder value)
        {
            // Builds the shape DecodeReadAllProperties expects: a [2] property identifier, no [3]
            // array index, then the value between opening and closing [4].
            Put(p => Bacdcode.encode_context_enumerated(p, 2, (uint)prop));
            Put(p => Bacdcode.encode_opening_tag(p, 4));
            Put(value);
            Put(p => Bacdcode.encode_closing_tag(p, 4));
        }

        // The device's part: its answer to a read of the object
        private static int PutAnswer(BACnetObject obj, byte status_flags)
        {
            PutObject(obj);
            int start = len;
            // The type's short label followed directly by the instance number, with no separator.
            string name = Name.BACNET_OBJECT_TYPE[obj.obj_data.Type] + obj.obj_data.Instance;
            PutResult(BACNET_PROPERTY_ID.PROP_OBJECT_NAME, p => Bacdcode.encode_application_character_string(p, name));
            PutResult(BACNET_PROPERTY_ID.PROP_DESCRIPTION, p => Bacdcode.encode_application_character_string(p, "Plant room"));
            // a bit string of four bits: the unused-bit count, then IN ALARM, FAULT, OVERRIDDEN, OUT OF SERVICE from the top bit
            PutResult(BACNET_PROPERTY_ID.PROP_STATUS_FLAGS, p => { p[0] = 0x82; p[1] = 0x04; p[2] = status_flags; return 3; });
            PutResult(BACNET_PROPERTY_ID.PROP_RELIABILITY, p => Bacdcode.encode_application_enumerated(p, 0));
            // Only these three types get type-specific properties; any other type answers with the
            // four common properties alone.
            switch ((BACNET_OBJECT_TYPE)obj.obj_data.Type)
            {
                case BACNET_OBJECT_TYPE.OBJECT_ANALOG_INPUT:
                    PutResult(BACNET_PROPERTY_ID.PROP_PRESENT_VALUE, p => Bacdcode.encode_application_real(p, 21.5f));
                    PutResult(BACNET_PROPERTY_ID.PROP_UNITS, p => Bacdcode.encode_application_enumerated(p, 62));
                    break;
                case BACNET_OBJECT_TYPE.OBJECT_BINARY_OUTPUT:
                    PutResult(BACNET_PROPERTY_ID.PROP_PRESENT_VALUE, p => Bacdcode.encode_application_enumerated(p, 1));
                    PutResult(BACNET_PROPERTY_ID.PROP_ACTIVE_TEXT, p => Bacdcode.encode_application_character_string(p, "Running"));
                    break;
                case BACNET_OBJECT_TYPE.OBJECT_MULTI_STATE_VALUE:
                    PutResult(BACNET_PROPERTY_ID.PROP_PRESENT_VALUE, p => Bacdcode.encode_application_unsigned(p, 2));
                    PutResult(BACNET_PROPERTY_ID.PROP_NUMBER_OF_STATES, p => Bacdcode.encode_application_unsigned(p, 3));
                    PutResult(BACNET_PROPERTY_ID.PROP_STATE_TEXT, p =>
                    {
                        // Three strings back to back: n holds the bytes written so far, so each
                        // next string starts at &p[n] and the lambda returns the total.
                        int n = Bacdcode.encode_application_character_string(p, "Off");
                        n += Bacdcode.encode_application_character_string(&p[n], "Low");
                        return n + Bacdcode.encode_application_character_string(&p[n], "High");
                    });
                    break;
            }
            // Closes the [1] list that PutObject opened.
            Put(p => Bacdcode.encode_closing_tag(p, 1));
            // start is the offset just past the object identifier and opening [1], which is where
            // the first result (the object name) begins.
            return start;
        }

        static void Main()
        {
            // No local keeps the objects; the BACnetObject constructors add each one to
            // dev.Objects in creation order, so Objects[0] is the analog input.
            BACnetDevice dev = new BACnetDevice(1001);
            new BACnetAI(1, dev);
            new BACnetBO(2, dev);
            new BACnetMSV(3, dev);

            // poll twice: the first poll reads all properties, the second only those that change
            for (int poll = 1; poll <= 2; poll++)
            {
                foreach (BACnetObject obj in dev.Objects)
                {
                    PutObject(obj);
                    // The object appends its property list at len and returns the new end;
                    // UpdateAllNeeded picks which list is written.
                    len = obj.UpdateAllNeeded ? obj.EncodeReadAllProperties(ref buff, len) : obj.EncodeReadRefreshProperties(ref buff, len);
                    Put(p => Bacdcode.encode_closing_tag(p, 1));
                    Console.WriteLine("Poll {0}, request for {1} {2}: {3}", poll, Name.BACNET_OBJECT_TYPE[obj.obj_data.Type],
                        obj.obj_data.Instance, Hex(buff, len));

                    // PutAnswer rebuilds buff and replaces the printed request. Only the binary
                    // output reports a flag: 0x20 sets the third bit from the top, OVERRIDDEN in
                    // the order given at PROP_STATUS_FLAGS.
                    int start = PutAnswer(obj, obj is BACnetBO ? (byte)0x20 : (byte)0x00);
                    // Decoding starts at the first result rather than at the object identifier.
                    obj.DecodeReadAllProperties(buff, start);
                }
            }

            Console.WriteLine();
            // Left-aligned columns of fixed width; the header widths match the row format below.
            Console.WriteLine("{0,-5}{1,-9}{2,-8}{3,-14}{4,-12}{5,-16}{6,-12}{7}", "Type", "Instance", "Name", "Present value",
                "Description", "Status flags", "Reliability", "Out of service");
            foreach (BACnetObject obj in dev.Objects)
            {
                object[] row = obj.GetObjectData();
                // Unboxing needs exact types: element 5 must be a boxed byte, element 0 a ushort
                // and element 6 a byte, or the casts throw InvalidCastException.
                byte flags = (byte)row[5];
                // Names the low four bits that are set. For flags 0x05 the entries at 0 and 2 are
                // joined with a comma, and for 0 the string is empty.
                string status = string.Join(", ", Enumerable.Range(0, 4).Where(i => (flags & (1 << i)) != 0).Select(i => Name.BACNET_STATUS_FLAGS[i]));
                Console.WriteLine("{0,-5}{1,-9}{2,-8}{3,-14}{4,-12}{5,-16}{6,-12}{7}", Name.BACNET_OBJECT_TYPE[(ushort)row[0]], row[1], row[2],
                    obj.PresentValueFormat(row[3]), row[4], status, Name.BACNET_RELIABILITY[(byte)row[6]], row[7]);
            }

            byte[] write = new byte[16];
            // 19.0f is a float, so EncodeWriteProperty takes its real branch; it returns the end
            // index, which, starting from 0, is also the byte count.
            int write_len = dev.Objects[0].EncodeWriteProperty(ref write, 0, BACNET_PROPERTY_ID.PROP_PRESENT_VALUE, 19.0f);
            Console.WriteLine();
            Console.WriteLine("WriteProperty value for AI 1 present value 19.0: " + Hex(write, write_len));
        }
    }
}
