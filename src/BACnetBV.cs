/*
 * Wraps a BACnet binary value object whose property values live in one row of the shared static
 * BVTable, linked to the base object's row by storing that row's ID in ParentObject. The encode
 * methods extend the base class's request buffers with this type's property identifiers, and
 * DecodeReadAllProperties parses the matching response into the row, handing any property it does
 * not know back to the base class. EncodeWriteProperty builds the value part of a write request.
 * GetObjectData and PresentValueFormat turn the row into display values.
 */
using System;

namespace BACnet
{
    ///
    /// class to represent a binary value object
    ///
    public class BACnetBV : BACnetObject
    {
        ///
        /// Binary Value Object Table
        ///
        public static BACnetDataSet.BVDataTable BVTable = new BACnetDataSet.BVDataTable();

        ///
        /// the row reference in the BV table
        ///
        public BACnetDataSet.BVRow data;

        ///
        /// Clears the BV table out
        ///
        public static void Clear()
        {
            // Empties the table shared by every instance, so the row held in data by any existing
            // instance is no longer part of BVTable.
            BVTable.Clear();
        }

        ///
        /// Create a new instance
        ///
        public BACnetBV(UInt32 inst, BACnetDevice dev) :
            base(BACNET_OBJECT_TYPE.OBJECT_BINARY_VALUE, inst, dev)
        {
            // The base constructor has already run at this point, so obj_data.ID is available for
            // the parent link that later lookups by ParentObject rely on.
            data = BVTable.NewBVRow();
            data.ParentObject = obj_data.ID;
            BVTable.AddBVRow(data);
        }

        ///
        /// Create a new instance from existing data
        ///
        public BACnetBV(BACnetDataSet.ObjectRow or, BACnetDevice dev) :
            base(or, dev)
        {
            // Linear scan for the row whose ParentObject matches this object's ID; if no row
            // matches, data is left null.
            foreach (BACnetDataSet.BVRow row in BVTable)
            {
                if (row.ParentObject == or.ID)
                {
                    // Takes the first match; any later row with the same ParentObject is ignored.
                    data = row;

                    return;
                }
            }
        }

        ///
        /// encode all properties from our base object
        ///
        public override unsafe int EncodeReadAllProperties(ref byte[] BIPbuff, int index)
        {
            // The base class writes its identifiers first and returns the offset just past them,
            // where this type's identifiers are appended.
            index = base.EncodeReadAllProperties(ref BIPbuff, index);

            // protect identifier space for encoding from defined methods
            fixed (byte* b = BIPbuff)
            {
                // Each call writes one property identifier as a context-tagged enumerated value
                // with tag number 0 and returns its encoded length, which moves index forward.
                index += Bacdcode.encode_context_enumerated(&b[index], 0,
                    (uint)BACNET_PROPERTY_ID.PROP_PRESENT_VALUE);

                index += Bacdcode.encode_context_enumerated(&b[index], 0,
                    (uint)BACNET_PROPERTY_ID.PROP_STATUS_FLAGS);

                index += Bacdcode.encode_context_enumerated(&b[index], 0,
                    (uint)BACNET_PROPERTY_ID.PROP_EVENT_STATE);

                index += Bacdcode.encode_context_enumerated(&b[index], 0,
                    (uint)BACNET_PROPERTY_ID.PROP_RELIABILITY);

                index += Bacdcode.encode_context_enumerated(&b[index], 0,
                    (uint)BACNET_PROPERTY_ID.PROP_OUT_OF_SERVICE);

                index += Bacdcode.encode_context_enumerated(&b[index], 0,
                    (uint)BACNET_PROPERTY_ID.PROP_INACTIVE_TEXT);

                index += Bacdcode.encode_context_enumerated(&b[index], 0,
                    (uint)BACNET_PROPERTY_ID.PROP_ACTIVE_TEXT);

                index += Bacdcode.encode_context_enumerated(&b[index], 0,
                    (uint)BACNET_PROPERTY_ID.PROP_PRIORITY_ARRAY);

                index += Bacdcode.encode_context_enumerated(&b[index], 0,
                    (uint)BACNET_PROPERTY_ID.PROP_RELINQUISH_DEFAULT);
            }

            return index;
        }

        ///
        /// encode properties to be read on a refresh
        ///
        public override unsafe int EncodeReadRefreshProperties(ref byte[] BIPbuff, int index)
        {
            // The refresh list is the same as the read-all list minus the priority array and
            // relinquish default.
            index = base.EncodeReadRefreshProperties(ref BIPbuff, index);

            // protect identifier space for encoding from defined methods
            fixed (byte* b = BIPbuff)
            {
                index += Bacdcode.encode_context_enumerated(&b[index], 0,
                    (uint)BACNET_PROPERTY_ID.PROP_PRESENT_VALUE);

                index += Bacdcode.encode_context_enumerated(&b[index], 0,
                    (uint)BACNET_PROPERTY_ID.PROP_STATUS_FLAGS);

                index += Bacdcode.encode_context_enumerated(&b[index], 0,
                    (uint)BACNET_PROPERTY_ID.PROP_EVENT_STATE);

                index += Bacdcode.encode_context_enumerated(&b[index], 0,
                    (uint)BACNET_PROPERTY_ID.PROP_RELIABILITY);

                index += Bacdcode.encode_context_enumerated(&b[index], 0,
                    (uint)BACNET_PROPERTY_ID.PROP_OUT_OF_SERVICE);

                index += Bacdcode.encode_context_enumerated(&b[index], 0,
                    (uint)BACNET_PROPERTY_ID.PROP_INACTIVE_TEXT);

                index += Bacdcode.encode_context_enumerated(&b[index], 0,
                    (uint)BACNET_PROPERTY_ID.PROP_ACTIVE_TEXT);
            }

            return index;
        }

        ///
        /// Decode a 'read all properties' response
        ///
        public override unsafe int DecodeReadAllProperties(byte[] BIPbuff, int index)
        {
            // Each step reads a property identifier, then either a value enclosed in opening and
            // closing tag 4 or an error enclosed in tag 5. Parsing stops at the first identifier
            // that does not decode or at any unexpected tag.
            fixed (byte* b = BIPbuff)
            {
                int prev_index, size;
                uint prop_id;
                uint enum_val;

                // prev_index marks the start of the current property's identifier, so the default
                // case can hand the base class the whole entry.
                prev_index = index;
                // A negative size means no context-tag-2 identifier was found at index, which ends
                // the loop.
                while ((size = Bacdcode.decode_context_enumerated(&b[index],
                    2, &prop_id)) >= 0)
                {
                    index += size;

                    if (Bacdcode.decode_is_opening_tag_number(&b[index],
                        4))
                    {
                        // Skips the one-byte opening tag 4 so index points at the value's
                        // application tag.
                        ++index;

                        byte App_tag;
                        uint len_value;

                        // Holds decoded character strings; its 512-char length is the upper bound
                        // checked against len_value below.
                        char[] str_buff = new char[512];

                        // get next application tag

                        int bytes_read = Bacdcode.decode_tag_number_and_value(&b[index],
                            &App_tag, &len_value);

                        // index now points at the value's content bytes, and len_value holds the
                        // length or, for booleans, the value itself.
                        index += bytes_read;

                        switch ((BACNET_PROPERTY_ID)prop_id)
                        {
                            case BACNET_PROPERTY_ID.PROP_PRESENT_VALUE:
                                // On a type mismatch the method returns at once, so
                                // UpdateAllNeeded stays unchanged and the next refresh still asks
                                // for all properties.
                                if (App_tag != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                    return index;
                                index += Bacdcode.decode_enumerated(&b[index],
                                    len_value, &enum_val);
                                data.Present_Value = enum_val != 0;
                                break;

                            case BACNET_PROPERTY_ID.PROP_STATUS_FLAGS:
                                if (App_tag != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_BIT_STRING)
                                    return index;

                                BACNET_BIT_STRING bit_string = new BACNET_BIT_STRING();

                                index += Bacdcode.decode_bitstring(&b[index],
                                    len_value, ref bit_string);

                                // Only the first byte of the decoded bit string is stored in
                                // Status_Flags.
                                data.Status_Flags = bit_string.val[0];
                                break;

                            case BACNET_PROPERTY_ID.PROP_EVENT_STATE:
                                if (App_tag != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                    return index;
                                index += Bacdcode.decode_enumerated(&b[index],
                                    len_value, &enum_val);
                                data.Event_State = (byte)enum_val;
                                break;

                            case BACNET_PROPERTY_ID.PROP_RELIABILITY:
                                if (App_tag != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                    return index;
                                index += Bacdcode.decode_enumerated(&b[index],
                                    len_value, &enum_val);
                                data.Reliability = (byte)enum_val;
                                break;

                            case BACNET_PROPERTY_ID.PROP_OUT_OF_SERVICE:
                                if (App_tag != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_BOOLEAN)
                                    return index;
                                // An application-tagged boolean carries its value in the tag's
                                // length field, so no content bytes are consumed and index does
                                // not move.
                                data.Out_Of_Service = Bacdcode.decode_boolean(len_value);
                                break;

                            case BACNET_PROPERTY_ID.PROP_INACTIVE_TEXT:
                                if (App_tag != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_CHARACTER_STRING)
                                    return index;
                                // A zero length, or one longer than the 512-char buffer, ends
                                // decoding before the string is read.
                                if (len_value == 0 || len_value > str_buff.Length)
                                    return index;
                                fixed (char* str_ptr = str_buff)
                                {
                                    index += Bacdcode.decode_character_string(&b[index],
                                        len_value, str_ptr);
                                }
                                // The encoded length counts the character-set byte, so the text is
                                // len_value - 1 characters long; for example len_value 7 gives a
                                // 6-character string.
                                data.Inactive_Text = new string(str_buff, 0, (int)len_value - 1);
                                break;

                            case BACNET_PROPERTY_ID.PROP_ACTIVE_TEXT:
                                if (App_tag != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_CHARACTER_STRING)
                                    return index;
                                if (len_value == 0 || len_value > str_buff.Length)
                                    return index;
                                fixed (char* str_ptr = str_buff)
                                {
                                    index += Bacdcode.decode_character_string(&b[index],
                                        len_value, str_ptr);
                                }
                                data.Active_Text = new string(str_buff, 0, (int)len_value - 1);
                                break;

                            case BACNET_PROPERTY_ID.PROP_PRIORITY_ARRAY:
                                data.Priority_Array = new BoolArray();
                                data.Priority_Array_Null = 0;
                                int i = 0;

                                // Steps back over the tag just read so that the loop, which adds
                                // bytes_read at the top, handles the first element in the same way
                                // as the rest.
                                index -= bytes_read;

                                // Each pass consumes one element and reads the next tag, stopping
                                // at closing tag 4. For example NULL, ENUMERATED 1 then the
                                // closing tag gives Priority_Array_Null 0b01, Value[1] true and i
                                // = 2.
                                while (!Bacdcode.decode_is_closing_tag_number(&b[index], 4))
                                {
                                    index += bytes_read;

                                    if (App_tag == (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                    {
                                        index += Bacdcode.decode_enumerated(&b[index], len_value, &enum_val);
                                        ((BoolArray)data.Priority_Array).Value[i] = enum_val != 0;
                                    }
                                    else if (App_tag == (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_NULL)
                                    {
                                        // Bit i of the 16-bit mask records a NULL at priority slot
                                        // i, so only the first 16 slots can be marked this way.
                                        data.Priority_Array_Null |= (UInt16)(1 << i);
                                    }

                                    bytes_read = Bacdcode.decode_tag_number_and_value(&b[index],
                                        &App_tag, &len_value);

                                    ++i;
                                }

                                break;

                            case BACNET_PROPERTY_ID.PROP_RELINQUISH_DEFAULT:
                                if (App_tag != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                    return index;
                                index += Bacdcode.decode_enumerated(&b[index],
                                    len_value, &enum_val);
                                data.Relinquish_Default = enum_val != 0;
                                break;

                            default:
                                // The base class re-parses from prev_index, that is from the
                                // property identifier, and returns the offset after its own value.
                                index = base.DecodeReadAllProperties(BIPbuff, prev_index);
                                break;
                        }

                        // Every value must be followed by closing tag 4; otherwise parsing stops
                        // at the current offset.
                        if (!Bacdcode.decode_is_closing_tag_number(&b[index], 4))
                            return index;

                        // Skips the one-byte closing tag, and prev_index moves to the start of the
                        // next property entry.
                        ++index;

                        prev_index = index;
                    }
                    else
                    {
                        // The post-increment consumes the tag byte even when the check fails; an
                        // opening tag 5 entry is skipped by a fixed five bytes after it.
                        if (!Bacdcode.decode_is_opening_tag_number(&b[index++], 5))
                            break;

                        index += 5;
                    }
                }
            }

            // mark that we do not need an 'all properties' next time
            UpdateAllNeeded = false;

            // The offset returned is where parsing stopped, whether at the end of the list or at
            // an unexpected tag.
            return index;
        }

        ///
        /// Encode an object write property request
        ///
        public override unsafe int EncodeWriteProperty(ref byte[] BIPbuff,
            int index, BACNET_PROPERTY_ID prop_id, Object val)
        {
            // Starting at 0 means a false value, or a null write, encodes as enumerated 0.
            uint enum_val = 0;

            fixed (byte* b = BIPbuff)
            {
                switch (prop_id)
                {
                    case BACNET_PROPERTY_ID.PROP_PRESENT_VALUE:
                        // A null val is written as an application NULL instead of a value; any
                        // other val must be a boxed bool or the cast throws.
                        if (val != null)
                        {
                            if ((bool)val)
                                enum_val = 1;

                            index += Bacdcode.encode_application_enumerated(&b[index], enum_val);
                        }
                        else
                        {
                            index += Bacdcode.encode_application_null(&b[index]);
                        }
                        break;

                    case BACNET_PROPERTY_ID.PROP_ACTIVE_TEXT:
                    case BACNET_PROPERTY_ID.PROP_INACTIVE_TEXT:
                        // Both text properties take val as a string and share one encoder.
                        index += Bacdcode.encode_application_character_string(&b[index], (String)val);
                        break;

                    case BACNET_PROPERTY_ID.PROP_RELINQUISH_DEFAULT:
                        // Unlike present value there is no null path here, so val must be a boxed
                        // bool.
                        enum_val = 0;
                        if ((bool)val)
                            enum_val = 1;
                        index += Bacdcode.encode_application_enumerated(&b[index], enum_val);
                        break;

                    default:
                        // The base class encodes any other property at the same offset and returns
                        // the next index.
                        index = base.EncodeWriteProperty(ref BIPbuff, index, prop_id, val);
                        break;
                }
            }

            // return 'next' index
            return index;
        }

        ///
        /// get an object array
        ///
        public override object[] GetObjectData()
        {
            // Consumers read this array by position, so the order of type, instance, name, present
            // value, description, status flags, reliability and out of service must be kept.
            return new object[]{
                obj_data.Type,
                obj_data.Instance,
                obj_data.Name,
                data.Present_Value,
                obj_data.Description,
                data.Status_Flags,
                data.Reliability,
                data.Out_Of_Service
                };
        }

        /// <summary>
        /// Maps a boolean present value to the object's own active or inactive text, for example
        /// true gives Active_Text or "ACTIVE" when that text is null or empty.
        /// </summary>
        public override object PresentValueFormat(object val)
        {
            String inactive_text, active_text;

            inactive_text = "INACTIVE";
            active_text = "ACTIVE";

            // A null or empty text from the device falls back to the default label.
            if (data.Inactive_Text != null && data.Inactive_Text != "")
                inactive_text = data.Inactive_Text;
            if (data.Active_Text != null && data.Active_Text != "")
                active_text = data.Active_Text;

            // val must be a boxed bool; the cast throws for null or for any other type.
            if ((bool)val)
                return active_text;
            else
                return inactive_text;
        }
    }
}
