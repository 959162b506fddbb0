/*
 * Models a BACnet program object as one ProgramRow held in a table that all instances share,
 * linked to the base object row by ParentObject, and fills that row from device replies.
 * EncodeReadAllProperties and EncodeReadRefreshProperties append property references for a
 * multi-property read. They ask for PROGRAM_SOURCE at array index 0 so the reply gives its element
 * count. DecodeReadAllProperties parses the matching reply, storing that count in Source_Len and
 * emptying Source. The text is then fetched one segment of up to 256 bytes at a time:
 * EncodeReadSource asks for the next segment number and DecodeReadProgramSource appends each reply
 * in order.
 */
using System;

namespace BACnet {
    public class BACnetProgram : BACnetObject {
        /// <summary>
        /// Shared by every program instance and filled by the constructors; Clear empties it for
        /// all of them at once.
        /// </summary>
        public static BACnetDataSet.ProgramDataTable PROGTable;

        /// <summary>
        /// Row of this instance; the constructor that searches for an existing row leaves it null
        /// when no row has a matching ParentObject.
        /// </summary>
        public BACnetDataSet.ProgramRow data;

        static BACnetProgram() {
            PROGTable = new BACnetDataSet.ProgramDataTable();
        }

        public static void Clear() {
            PROGTable.Clear();
        }

        public BACnetProgram(uint inst, BACnetDevice dev)
            : base(BACNET_OBJECT_TYPE.OBJECT_PROGRAM, inst, dev) {
            // The base constructor has already run, so obj_data.ID exists before the new row is
            // linked to it and added to the shared table.
            data = PROGTable.NewProgramRow();
            data.ParentObject = obj_data.ID;
            PROGTable.AddProgramRow(data);
        }

        public BACnetProgram(BACnetDataSet.ObjectRow or, BACnetDevice dev)
            : base(or, dev) {
            // Linear scan of the shared table that takes the first row whose ParentObject equals
            // the object row's ID.
            foreach (BACnetDataSet.ProgramRow r in PROGTable) {
                if (r.ParentObject == or.ID) {
                    data = r;
                    break;
                }
            }
        }

        /// <summary>
        /// Each property reference is a context tag 0 enumeration; the final context tag 1 value 0
        /// attaches array index 0 to PROGRAM_SOURCE, so the reply carries its element count rather
        /// than text.
        /// </summary>
        public override int EncodeReadAllProperties(ref byte[] BIPbuff, int index) {
            index = base.EncodeReadAllProperties(ref BIPbuff, index);

            unsafe {
                fixed (byte* buff = BIPbuff) {
                    index += Bacdcode.encode_context_enumerated(&buff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_PROGRAM_STATE);
                    index += Bacdcode.encode_context_enumerated(&buff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_PROGRAM_CHANGE);
                    index += Bacdcode.encode_context_enumerated(&buff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_STATUS_FLAGS);
                    index += Bacdcode.encode_context_enumerated(&buff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_RELIABILITY);
                    index += Bacdcode.encode_context_enumerated(&buff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_OUT_OF_SERVICE);
                    index += Bacdcode.encode_context_enumerated(&buff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_PROGRAM_SOURCE);

                    index += Bacdcode.encode_context_unsigned(&buff[index], 1, 0);
                }
            }
            return index;
        }

        /// <summary>
        /// Same references as EncodeReadAllProperties except PROGRAM_CHANGE.
        /// </summary>
        public override int EncodeReadRefreshProperties(ref byte[] BIPbuff, int index) {
            index = base.EncodeReadRefreshProperties(ref BIPbuff, index);

            unsafe {
                fixed (byte* buff = BIPbuff) {
                    index += Bacdcode.encode_context_enumerated(&buff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_PROGRAM_STATE);
                    index += Bacdcode.encode_context_enumerated(&buff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_STATUS_FLAGS);
                    index += Bacdcode.encode_context_enumerated(&buff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_RELIABILITY);
                    index += Bacdcode.encode_context_enumerated(&buff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_OUT_OF_SERVICE);
                    index += Bacdcode.encode_context_enumerated(&buff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_PROGRAM_SOURCE);

                    index += Bacdcode.encode_context_unsigned(&buff[index], 1, 0);
                }
            }
            return index;
        }

        /// <summary>
        /// Asks for the next source segment by its 1-based array index, Source.Length / 256 + 1: an
        /// empty Source asks for element 1, and 300 characters ask for element 2.
        /// </summary>
        public int EncodeReadSource(ref byte[] BIPbuff, int index) {
            unsafe {
                fixed (byte* buff = BIPbuff) {
                    index += Bacdcode.encode_context_enumerated(&buff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_PROGRAM_SOURCE);
                    index += Bacdcode.encode_context_unsigned(&buff[index], 1, (uint)(data.Source.Length / 256 + 1));
                }
            }
            return index;
        }

        /// <summary>
        /// Walks one reply entry per property: context tag 2 holds the property ID, an optional
        /// context tag 3 an array index, then opening tag 4, one application-tagged value and
        /// closing tag 4. Returns the index reached. An unexpected tag or type returns early and
        /// leaves UpdateAllNeeded unchanged; it is cleared only when the loop ends.
        /// </summary>
        public override int DecodeReadAllProperties(byte[] BIPbuff, int index) {
            unsafe {
                fixed (byte* buff = BIPbuff) {
                    uint propertyIdentifier;
                    int len;

                    // Marks the start of the current entry so that properties not handled here can
                    // be decoded again by the base class from their property ID.
                    int subIndex = index;
                    byte tag_number;
                    uint enum_value;
                    uint count;
                    // Holds the last array index read; uint.MaxValue means none has been seen.
                    uint arrayIndex = uint.MaxValue;
                    uint len_value_type;

                    // The loop stops as soon as the next bytes do not decode as context tag 2.
                    while (((len = Bacdcode.decode_context_enumerated(&buff[index], 2, &propertyIdentifier)) >= 0)) {
                        index += len;

                        if (!Bacdcode.decode_is_opening_tag_number(&buff[index], 4)) {
                            int tag_len = Bacdcode.decode_tag_number_and_value(&buff[index], &tag_number, &len_value_type);
                            if (tag_number == 3) {
                                tag_len += Bacdcode.decode_unsigned(&buff[index + tag_len], len_value_type, &count);
                                arrayIndex = count;
                                index += tag_len;
                            }
                            else {
                                // With neither an array index nor a value, only an opening tag 5
                                // is accepted: index has already moved past that tag, five more
                                // bytes are skipped and the next entry is tried. Anything else
                                // ends the loop.
                                if (!Bacdcode.decode_is_opening_tag_number(&buff[index++], 5))
                                    break;
                                else {
                                    index += 5;
                                    continue;
                                }
                            }
                        }

                        // a tag number of 4 is not extended so only one octet 
                        index++;
                        // Reads the value's application tag; tag_number drives the type check in
                        // each case below.
                        index += Bacdcode.decode_tag_number_and_value(&buff[index], &tag_number, &len_value_type);

                        switch ((BACNET_PROPERTY_ID)propertyIdentifier) {
                            case BACNET_PROPERTY_ID.PROP_PROGRAM_STATE:
                                if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                    return index;
                                index += Bacdcode.decode_enumerated(&buff[index], len_value_type, &enum_value);
                                data.Program_State = (byte)enum_value;
                                break;
                            case BACNET_PROPERTY_ID.PROP_PROGRAM_CHANGE:
                                if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                    return index;
                                index += Bacdcode.decode_enumerated(&buff[index], len_value_type, &enum_value);
                                data.Program_Change = (byte)enum_value;
                                break;
                            case BACNET_PROPERTY_ID.PROP_STATUS_FLAGS:
                                if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_BIT_STRING)
                                    return index;
                                // Only the first byte of the decoded bit string is kept in
                                // Status_Flags.
                                BACNET_BIT_STRING bit_string = new BACNET_BIT_STRING();
                                index += Bacdcode.decode_bitstring(&buff[index], len_value_type, ref bit_string);
                                data.Status_Flags = bit_string.val[0];
                                break;
                            case BACNET_PROPERTY_ID.PROP_RELIABILITY:
                                if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                    return index;
                                index += Bacdcode.decode_enumerated(&buff[index], len_value_type, &enum_value);
                                data.Reliability = (byte)enum_value;
                                break;
                            case BACNET_PROPERTY_ID.PROP_OUT_OF_SERVICE:
                                if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_BOOLEAN)
                                    return index;
                                // A boolean's value sits in the tag's length field, so no content
                                // bytes follow and index does not advance.
                                data.Out_Of_Service = Bacdcode.decode_boolean(len_value_type);
                                break;
                            case BACNET_PROPERTY_ID.PROP_PROGRAM_SOURCE:
                                // Only the element count at array index 0 is accepted; Source is
                                // emptied so the segment reads that follow rebuild it from the
                                // start.
                                if (arrayIndex == 0 && tag_number == (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT) {
                                    index += Bacdcode.decode_unsigned(&buff[index], len_value_type, &count);
                                    data.Source_Len = count;
                                    data.Source = "";
                                }
                                else
                                    return index;
                                break;
                            default:
                                // The base class decodes the whole entry from subIndex and returns
                                // where it stopped, replacing the index reached here.
                                index = base.DecodeReadAllProperties(BIPbuff, subIndex);
                                break;
                        }

                        // Every entry must end with closing tag 4; its single byte is skipped and
                        // the next entry starts right after it.
                        if (!Bacdcode.decode_is_closing_tag_number(&buff[index], 4))
                            return index;
                        index++;
                        subIndex = index;
                    }

                }
            }

            UpdateAllNeeded = false;
            return index;
        }

        /// <summary>
        /// Decodes one segment reply: a context tag 1 property ID, an unsigned segment number,
        /// opening tag 3, then an octet string. Returns the index reached; any mismatch stops
        /// decoding there without changing Source.
        /// </summary>
        public unsafe int DecodeReadProgramSource(byte[] BIPbuff, int index) {
            fixed (byte* buff = BIPbuff) {
                uint len_value_type;    // Len part of tag.
                byte tag_number;        // Just need to double check
                uint seg_len;           // Length of this segment
                uint propid;

                int len = Bacdcode.decode_context_enumerated(&buff[index], 1, &propid);
                if (len >= 0 && propid == (uint)BACNET_PROPERTY_ID.PROP_PROGRAM_SOURCE) {
                    index += len;
                    index += Bacdcode.decode_tag_number_and_value(&buff[index], &tag_number, &len_value_type);    // Is type unsigned?
                    if (tag_number == (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT) {
                        uint seg;
                        index += Bacdcode.decode_unsigned(&buff[index], len_value_type, &seg);
                        if (Bacdcode.decode_is_opening_tag_number(&buff[index++], 3)) {                  // Is tag 3?
                            index += Bacdcode.decode_tag_number_and_value(&buff[index], &tag_number, &seg_len);    // Is string
                            if (seg != uint.MaxValue && tag_number == (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_OCTET_STRING)
                            {
                                byte[] octets = new byte[256];

                                // At most 256 bytes are kept per segment, matching the octets
                                // buffer and the 256-character step that EncodeReadSource uses.
                                if (seg_len > 256)
                                    seg_len = 256;
                                // The clipped length is checked against the buffer before
                                // decoding, and the sum is taken as long so a large index cannot
                                // wrap.
                                if (index < 0 || (long)index + seg_len > BIPbuff.Length)
                                    return index;
                                index += Bacdcode.decode_octet_string(&buff[index], seg_len, octets);
                                // A segment is appended only when it is the next one expected.
                                // With 256 characters held, segment 2 passes both tests (256 <=
                                // 256, 256 > 0), segment 1 fails the first as a repeat, and
                                // segment 3 fails the second (256 > 256 is false). Segment 0 makes
                                // seg - 1 wrap in uint arithmetic and is never appended.
                                if (data.Source.Length <= ((seg - 1) * 256)) // Don't want repeat segment
                                {
                                    if ((seg == 1) || ((seg > 1) && (data.Source.Length > ((seg - 2) * 256))))  // Don't have missing segment
                                        data.Source += System.Text.Encoding.UTF8.GetString(octets, 0, (int)seg_len);
                                }
                            }
                        }
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Only PROGRAM_CHANGE is encoded here, as an application enumeration. val must be a boxed
        /// byte, since unboxing any other boxed type to byte throws InvalidCastException. Other
        /// properties go to the base class.
        /// </summary>
        public override int EncodeWriteProperty(ref byte[] BIPbuff, int index, BACNET_PROPERTY_ID prop_id, object val) {
            unsafe {
                fixed (byte* buff = BIPbuff) {
                    switch (prop_id) {
                        case BACNET_PROPERTY_ID.PROP_PROGRAM_CHANGE:
                            index += Bacdcode.encode_application_enumerated(&buff[index], (byte)val);
                            break;
                        default:
                            index = base.EncodeWriteProperty(ref BIPbuff, index, prop_id, val);
                            break;
                    }
                }
            }
            return index;
        }

        public override object[] GetObjectData() {
            // Values come in a fixed order: type, instance, name, program state, description,
            // status flags, reliability, out of service.
            return new object[] {
                obj_data.Type, obj_data.Instance, obj_data.Name,
                data.Program_State, obj_data.Description,
                data.Status_Flags, data.Reliability, data.Out_Of_Service
            };
        }

        public override object PresentValueFormat(object val) {
            // val must be a boxed byte; it indexes the BACNET_PROGRAM_STATE name table.
            return BACnet.Name.BACNET_PROGRAM_STATE[(byte)val];
        }
    }
}
